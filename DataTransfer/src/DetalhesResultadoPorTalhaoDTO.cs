using System.Collections.Generic;
namespace DataTransfer.DTO
{
  /// <summary>
  /// Ledger detail for one account and cost center; plain properties with no change notification.
  /// </summary>
  public class DetalhesResultadoPorTalhaoDTO
  {
    public string DescricaoDaContaContabil { get; set; }

    public string NomeDoCentroDeCustos { get; set; }

    public List<DetalhesResultadoPorTalhaoDTO.Detalhe> Detalhes { get; set; }

    public class Detalhe
    {
      public int IdMovimentacao { get; set; }

      public System.DateTime? Data { get; set; }

      public string Descricao { get; set; }

      public string Documento { get; set; }

      public decimal? ValorDebito { get; set; }

      public decimal? ValorCredito { get; set; }

      public decimal? ValorSaldo { get; set; }

      public bool IsSaldoInicial { get; set; }

      public bool IsSaldoFinal { get; set; }

      /// <summary>
      /// Strips . , - / _ and spaces, e.g. "12.345-6/7" becomes "1234567"; null or empty is
      /// returned unchanged.
      /// </summary>
      public string DocumentoSemFormatacao
      {
        get
        {
          if (string.IsNullOrEmpty(this.Documento))
            return this.Documento;
          string str = this.Documento;
          return str.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "").Replace(" ", "");
        }
      }

      public string Natureza
      {
        get
        {
          string str;
          // Missing credit is read as a debit entry.
          if (!this.ValorCredito.HasValue)
          {
            str = "DEBITO";
          }
          else
          {
            decimal? nullable1 = this.ValorCredito;
            decimal num = 0M;
            // A credit of exactly zero also counts as debit; any other credit, even negative,
            // gives "CREDITO".
            str = !(nullable1.GetValueOrDefault() == num & nullable1.HasValue) ? "CREDITO" : "DEBITO";
          }
          return str;
        }
      }

      /// <summary>
      /// Uses the same rule as Natureza, so Valor and Natureza always agree; may be null when debit
      /// is null and credit is null or zero.
      /// </summary>
      public decimal? Valor
      {
        get
        {
          decimal? nullable1 = this.ValorCredito;
          decimal num = 0M;
          decimal? nullable2;
          if (nullable1.HasValue && !(nullable1.GetValueOrDefault() == num & nullable1.HasValue))
            nullable2 = this.ValorCredito;
          else
            nullable2 = this.ValorDebito;
          return nullable2;
        }
      }
    }
  }
}
