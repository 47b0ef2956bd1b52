/*
 * Holds one result-detail group: an account description, a cost-centre name and its list of
 * movement rows. Each nested row stores raw debit, credit and balance values. Three read-only
 * properties derive from those values: a document number with punctuation stripped, a nature
 * label, and one value chosen between credit and debit.
 */
using System.Collections.Generic;
namespace DataTransfer.DTO
{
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

      public string DocumentoSemFormatacao
      {
        get
        {
          // Null or empty input is returned unchanged; otherwise dots, commas, hyphens, slashes,
          // underscores and spaces are removed, so "12.345/678-9" becomes "123456789".
          if (string.IsNullOrEmpty(this.Documento))
            return this.Documento;
          return this.Documento.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "").Replace(" ", "");
        }
      }

      public string Natureza
      {
        get
        {
          string natureza;
          // A credit of null or zero counts as "DEBITO"; any other credit, negative included,
          // gives "CREDITO".
          if (!this.ValorCredito.HasValue)
          {
            natureza = "DEBITO";
          }
          else
          {
            decimal? valorCredito = this.ValorCredito;
            natureza = !(valorCredito.GetValueOrDefault() == 0M & valorCredito.HasValue) ? "CREDITO" : "DEBITO";
          }
          return natureza;
        }
      }

      public decimal? Valor
      {
        get
        {
          decimal? valorCredito = this.ValorCredito;
          decimal? valor;
          // Uses the same test as Natureza: a non-zero credit is returned, otherwise the debit,
          // which may itself be null; credit 0 with debit 50 gives 50.
          if (valorCredito.HasValue && !(valorCredito.GetValueOrDefault() == 0M & valorCredito.HasValue))
            valor = this.ValorCredito;
          else
            valor = this.ValorDebito;
          return valor;
        }
      }
    }
  }
}
