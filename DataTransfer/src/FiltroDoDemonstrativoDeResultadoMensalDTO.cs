/*
 * Filter for the monthly result statement by agricultural year, companies and business units, with
 * two inclusion switches; its properties match FiltroDoDemonstrativoDeResultadoPorUnidadeDTO one
 * for one.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoDemonstrativoDeResultadoMensalDTO
    {
        public int IdAnoAgricola { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsUnidadesDeNegocio { get; set; }
        public bool IncluirLancamentosSemUnidadeDefinida { get; set; }
        public bool IncluirLancamentosDeFechamento { get; set; }
    }
}
