/*
 * Balances of client advances per company and client. Both dates pass through `ToUtc` when set,
 * and `ChaveEmpresaCliente` joins the two ids into a single text key.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class AdiantamentosDeClientesDTO
  {
    public List<Item> Itens { get; set; }

    public class Item
    {
      public int IdEmpresa { get; set; }
      public int IdCliente { get; set; }
      public string NomeDoCliente { get; set; }
      public string CnpjDoCliente { get; set; }
      public string CpfDoCliente { get; set; }
      public string NomeDaEmpresa { get; set; }

      public decimal Saldo { get; set; }
      public decimal SaldoFluxoDeCaixa { get; set; }

      private DateTime? dataDoUltimoAdiantamento;
      public DateTime? DataDoUltimoAdiantamento
      {
        get
        {
          return dataDoUltimoAdiantamento;
        }
        set
        {
          dataDoUltimoAdiantamento = value.ToUtc();
        }
      }

      private DateTime? dataDaUltimaBaixa;
      public DateTime? DataDaUltimaBaixa
      {
        get
        {
          return dataDaUltimaBaixa;
        }
        set
        {
          dataDaUltimaBaixa = value.ToUtc();
        }
      }

      /// <summary>
      /// Each id is zero-padded and the two are joined. For example, company 12 and client 345 give
      /// "0012" + "000345" = "0012000345". An id wider than its padding produces a longer key.
      /// </summary>
      public string ChaveEmpresaCliente
      {
        get
        {
          var textoDaEmpresa = IdEmpresa.ToString("0000");
          var textoDoCliente = IdCliente.ToString("000000");

          return textoDaEmpresa + textoDoCliente;
        }
      }
    }
  }
}
