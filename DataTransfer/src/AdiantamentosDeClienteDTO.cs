using System;
using System.Collections.Generic;


namespace DataTransfer.DTO
{
  /// <summary>
  /// The statement of one customer's advances at a company: a first line with the balance before
  /// the period, then each entry with the running balance.
  /// </summary>
  public class AdiantamentosDeClienteDTO : DTOBase
  {
    public List<Item> Itens { get; set; }

    public class Item
    {
      public DateTime? Data { get; set; }
      public int? IdLancamento { get; set; }
      public string NumeroDocumento { get; set; }
      public string Historico { get; set; }
      public decimal? ValorCredito { get; set; }
      public decimal? ValorDebito { get; set; }
      public decimal? Saldo { get; set; }
    }
  }
}
