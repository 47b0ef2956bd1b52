using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the UltimaOrdemDeCompraPorRequisicaoDBView view.
    /// </summary>
    [Table(Name = "UltimaOrdemDeCompraPorRequisicaoDBView")]
    public class UltimaOrdemDeCompraPorRequisicaoDBView
    {
        /// <summary>
        /// For each requisition, the latest drawing-up date of the purchase orders, not
        /// cancelled, that took any of its items.
        /// </summary>
        public const string Definicao =
            "SELECT i.IdRequisicaoDeCompra, MAX(oc.DataDeElaboracao) AS DataDeElaboracao"
            + " FROM ItemDeRequisicaoDeCompra i"
            + " JOIN OrigemDeItemDeOrdemDeCompra o ON o.IdItemDeRequisicao = i.Id"
            + " JOIN ItemDeOrdemDeCompra io ON io.Id = o.IdItemDeOrdem"
            + " JOIN OrdemDeCompra oc ON oc.Id = io.IdOrdem"
            + " WHERE oc.Situacao <> 4"
            + " GROUP BY i.IdRequisicaoDeCompra";

        [Column] public int IdRequisicaoDeCompra { get; set; }
        [Column] public System.DateTime DataDeElaboracao { get; set; }
    }
}
