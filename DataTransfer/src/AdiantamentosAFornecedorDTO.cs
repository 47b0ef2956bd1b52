/*
 * Ledger-style list of a supplier's advances. Each line has an optional date, document, credit,
 * debit and running balance; all numeric and date fields are nullable.
 */
using System;
using System.Collections.Generic;


namespace DataTransfer.DTO
{
  public class AdiantamentosAFornecedorDTO : DTOBase
  {
    public List<Item> Itens { get; set; }

    public class Item
    {
      public DateTime? Data { get; set; }
      public int? Id { get; set; }
      public string NumeroDocumento { get; set; }
      public string Tipo { get; set; }
      public string Historico { get; set; }
      public decimal? ValorCredito { get; set; }
      public decimal? ValorDebito { get; set; }
      public decimal? Saldo { get; set; }
    }
  }
}
