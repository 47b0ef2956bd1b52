using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the UltimaEntregaDeCompraPorRequisicaoDBView view.
    /// </summary>
    [Table(Name = "UltimaEntregaDeCompraPorRequisicaoDBView")]
    public class UltimaEntregaDeCompraPorRequisicaoDBView
    {
        /// <summary>
        /// For each requisition, the latest date of entry of the inbound notes (Origem 1,
        /// by their items) and freight bills (Origem 2) that delivered the order items taken from its
        /// items.
        /// </summary>
        public const string Definicao =
            "SELECT i.IdRequisicaoDeCompra, MAX(COALESCE(n.DataDeEntrada, ct.DataDeEntrada)) AS DataDeEntrega"
            + " FROM ItemDeRequisicaoDeCompra i"
            + " JOIN OrigemDeItemDeOrdemDeCompra o ON o.IdItemDeRequisicao = i.Id"
            + " JOIN EntregaDeCompra e ON e.IdItemDeOrdemDeCompra = o.IdItemDeOrdem"
            + " LEFT JOIN ItemDeNotaFiscalDeCompra inf ON e.Origem = 1 AND inf.Id = e.IdOrigem"
            + " LEFT JOIN NotaFiscalDeCompra n ON n.Id = inf.IdNota"
            + " LEFT JOIN ConhecimentoDeTransporte ct ON e.Origem = 2 AND ct.Id = e.IdOrigem"
            + " GROUP BY i.IdRequisicaoDeCompra"
            + " HAVING MAX(COALESCE(n.DataDeEntrada, ct.DataDeEntrada)) IS NOT NULL";

        [Column] public int IdRequisicaoDeCompra { get; set; }
        [Column] public System.DateTime DataDeEntrega { get; set; }
    }
}
