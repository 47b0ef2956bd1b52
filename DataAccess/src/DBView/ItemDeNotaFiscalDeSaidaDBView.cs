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
        /// <summary>
        /// The confirmed quantity and net value sum the item's delivery confirmations (null when it has none).
        /// </summary>
        public const string Definicao = @"SELECT i.Id, i.IdNota, n.IdEmpresa, n.IdInscricaoEstadual, n.IdCliente, n.DataDeEmissao,
                (SELECT SUM(ic.ValorTotal) FROM ItemDeConfirmacaoDeEntrega ic WHERE ic.IdItemDeNota = i.Id) AS ValorLiquidoConfirmado,
                i.Quantidade,
                (SELECT SUM(ic.Quantidade) FROM ItemDeConfirmacaoDeEntrega ic WHERE ic.IdItemDeNota = i.Id) AS QuantidadeConfirmada,
                u.Abreviatura AS AbreviaturaDaUnidadeDeMedida,
                i.IdItem AS IdProduto, p.Nome AS NomeDoProduto,
                i.IdLocalDeArmazenagem, la.Nome AS NomeDoLocalDeArmazenagem,
                i.IdContratoDeVendaDeGraos AS IdContrato, ct.Numero AS NumeroDoContrato,
                i.CfopSaida AS Cfop
            FROM ItemDeNotaFiscalDeSaida i
            JOIN NotaFiscalDeSaida n ON n.Id = i.IdNota
            LEFT JOIN UnidadeDeMedida u ON u.Id = i.IdUnidadeDeMedida
            LEFT JOIN ItemDeEstoque p ON p.Id = i.IdItem
            LEFT JOIN LocalDeArmazenagem la ON la.Id = i.IdLocalDeArmazenagem
            LEFT JOIN ContratoDeVendaDeGraos ct ON ct.Id = i.IdContratoDeVendaDeGraos";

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
