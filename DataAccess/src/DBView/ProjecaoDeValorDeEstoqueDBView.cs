using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ProjecaoDeValorDeEstoqueDBView view.
    /// </summary>
    [Table(Name = "ProjecaoDeValorDeEstoqueDBView")]
    public class ProjecaoDeValorDeEstoqueDBView
    {
        /// <summary>
        /// The current balance of each item priced in a scenario of agricultural prices, in each
        /// storage location holding some, valued at the scenario's prices per 60 kg bag: gross
        /// revenue, discounts and their percentage of the gross price, and the stock's book value
        /// as its cost.
        /// </summary>
        public const string Definicao = @"
            SELECT ic.IdCenario, la.IdEmpresa, la.IdUnidadeDeNegocio, s.IdLocal, i.Nome AS NomeDoItem, la.Nome AS NomeDoLocal,
                s.Quantidade AS QuantidadeAtual, ic.PrecoBruto,
                ROUND(s.Quantidade / 60 * ic.PrecoBruto, 2) AS ReceitaBruta,
                CASE WHEN ic.PrecoBruto = 0 THEN 0 ELSE ROUND(ic.Descontos * 100 / ic.PrecoBruto, 2) END AS PercentagemDeDesconto,
                ROUND(s.Quantidade / 60 * ic.Descontos, 2) AS DescontosDaReceitaBruta,
                s.Valor AS Custo
            FROM (SELECT m.IdLocal, m.IdItem,
                         SUM(CASE WHEN m.Natureza = 'SAIDA' THEN -m.Quantidade ELSE m.Quantidade END) AS Quantidade,
                         SUM(CASE WHEN m.Natureza = 'SAIDA' THEN -m.Valor ELSE m.Valor END) AS Valor
                  FROM MovimentoDeEstoque m
                  GROUP BY m.IdLocal, m.IdItem) s
            JOIN ItemDeCenarioDePrecosAgricolas ic ON ic.IdItemDeEstoque = s.IdItem
            JOIN ItemDeEstoque i ON i.Id = s.IdItem
            JOIN LocalDeArmazenagem la ON la.Id = s.IdLocal
            WHERE s.Quantidade > 0";

        [Column] public int IdCenario { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public System.Nullable<int> IdUnidadeDeNegocio { get; set; }
        [Column] public int IdLocal { get; set; }
        [Column] public string NomeDoItem { get; set; }
        [Column] public string NomeDoLocal { get; set; }
        [Column] public decimal QuantidadeAtual { get; set; }
        [Column] public decimal PrecoBruto { get; set; }
        [Column] public decimal ReceitaBruta { get; set; }
        [Column] public decimal PercentagemDeDesconto { get; set; }
        [Column] public decimal DescontosDaReceitaBruta { get; set; }
        [Column] public decimal Custo { get; set; }
    }
}
