using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ItemDeNotaFiscalDeSaidaDBView view: one item of an outgoing invoice
    /// with its note's company, registration, customer and issue date, and the names of its
    /// product, storage site, contract and unit.
    /// </summary>
    [Table(Name = "ItemDeNotaFiscalDeSaidaDBView")]
    public class ItemDeNotaFiscalDeSaidaDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdNota { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public System.Nullable<int> IdInscricaoEstadual { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public System.DateTime DataDeEmissao { get; set; }
        [Column] public System.Nullable<decimal> ValorLiquidoConfirmado { get; set; }
        [Column] public decimal Quantidade { get; set; }
        [Column] public System.Nullable<decimal> QuantidadeConfirmada { get; set; }
        [Column] public string AbreviaturaDaUnidadeDeMedida { get; set; }
        [Column] public System.Nullable<int> IdProduto { get; set; }
        [Column] public string NomeDoProduto { get; set; }
        [Column] public System.Nullable<int> IdLocalDeArmazenagem { get; set; }
        [Column] public string NomeDoLocalDeArmazenagem { get; set; }
        [Column] public System.Nullable<int> IdContrato { get; set; }
        [Column] public string NumeroDoContrato { get; set; }
        [Column] public System.Nullable<int> Cfop { get; set; }
    }
}
