/*
 * Groups the inputs of a data export: type, file name, business unit id and period.
 */
using System;

namespace DataTransfer.DTO {
  public class ParametrosDeExportacaoDeDadosDTO {
    public String Tipo { get; set; }
    public String NomeDoArquivo { get; set; }
    public Int32 IdUnidadeDeNegocio { get; set; }
    public BasicPeriodoDTO Periodo { get; set; }
  }
}
