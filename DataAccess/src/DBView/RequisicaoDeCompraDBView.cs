using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the RequisicaoDeCompraDBView view: a purchase requisition with its status
    /// and the counts of its items by priority, approval and receipt, and of its attached files.
    /// </summary>
    [Table(Name = "RequisicaoDeCompraDBView")]
    public class RequisicaoDeCompraDBView
    {
        /// <summary>
        /// An item is approved by the quantity taken into approved purchase orders (Situacao
        /// 1) and received by its share of the deliveries of those order items (an order item's
        /// deliveries are shared among the requisition items it took, by their quantities); "not"
        /// counts items at zero, "totally" those that reach the item's quantity. Files are those of
        /// origin "Requisição de Compra".
        /// </summary>
        public const string Definicao =
            "SELECT r.Id AS IdRequisicao, r.Data, r.Titulo, r.IdEmpresa, r.IdUsuario, r.SituacaoDaRequisicao, r.NomeDoSolicitante,"
            + " r.IsCompraEncerradaManualmente, r.IsAlteracaoPermitidaAposAprovacao, r.ComentariosDoAvaliador,"
            + " CAST(COALESCE(t.NumeroDeItens, 0) AS INT) AS NumeroDeItens,"
            + " CAST(COALESCE(t.NumeroDeItensComPrioridadeAlta, 0) AS INT) AS NumeroDeItensComPrioridadeAlta,"
            + " CAST((SELECT COUNT(*) FROM Arquivo a WHERE a.Origem = 'Requisição de Compra' AND a.IdOrigem = r.Id) AS INT) AS NumeroDeArquivos,"
            + " CAST(COALESCE(t.NumeroDeItensNaoAprovados, 0) AS INT) AS NumeroDeItensNaoAprovados,"
            + " CAST(COALESCE(t.NumeroDeItensTotalmenteAprovados, 0) AS INT) AS NumeroDeItensTotalmenteAprovados,"
            + " CAST(COALESCE(t.NumeroDeItensNaoRecebidos, 0) AS INT) AS NumeroDeItensNaoRecebidos,"
            + " CAST(COALESCE(t.NumeroDeItensTotalmenteRecebidos, 0) AS INT) AS NumeroDeItensTotalmenteRecebidos"
            + " FROM RequisicaoDeCompra r LEFT JOIN ("
            + " SELECT q.IdRequisicaoDeCompra, COUNT(*) AS NumeroDeItens, SUM(q.Prioridade = 'Alta') AS NumeroDeItensComPrioridadeAlta,"
            + " SUM(q.Aprovada = 0) AS NumeroDeItensNaoAprovados, SUM(q.Aprovada >= q.Quantidade) AS NumeroDeItensTotalmenteAprovados,"
            + " SUM(q.Recebida = 0) AS NumeroDeItensNaoRecebidos, SUM(q.Recebida >= q.Quantidade) AS NumeroDeItensTotalmenteRecebidos"
            + " FROM (SELECT i.IdRequisicaoDeCompra, i.Quantidade, i.Prioridade,"
            + " (SELECT COALESCE(SUM(o.Quantidade), 0) FROM OrigemDeItemDeOrdemDeCompra o"
            + " JOIN ItemDeOrdemDeCompra io ON io.Id = o.IdItemDeOrdem JOIN OrdemDeCompra oc ON oc.Id = io.IdOrdem"
            + " WHERE o.IdItemDeRequisicao = i.Id AND oc.Situacao = 1) AS Aprovada,"
            + " (SELECT COALESCE(SUM(LEAST(o.Quantidade, (SELECT COALESCE(SUM(e.Quantidade), 0) FROM EntregaDeCompra e WHERE e.IdItemDeOrdemDeCompra = o.IdItemDeOrdem)"
            + " * o.Quantidade / (SELECT SUM(o2.Quantidade) FROM OrigemDeItemDeOrdemDeCompra o2 WHERE o2.IdItemDeOrdem = o.IdItemDeOrdem))), 0)"
            + " FROM OrigemDeItemDeOrdemDeCompra o WHERE o.IdItemDeRequisicao = i.Id) AS Recebida"
            + " FROM ItemDeRequisicaoDeCompra i) q"
            + " GROUP BY q.IdRequisicaoDeCompra) t ON t.IdRequisicaoDeCompra = r.Id";

        [Column] public int IdRequisicao { get; set; }
        [Column] public System.DateTime Data { get; set; }
        [Column] public string Titulo { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdUsuario { get; set; }
        [Column] public string SituacaoDaRequisicao { get; set; }
        [Column] public string NomeDoSolicitante { get; set; }
        [Column] public bool IsCompraEncerradaManualmente { get; set; }
        [Column] public bool IsAlteracaoPermitidaAposAprovacao { get; set; }
        [Column] public string ComentariosDoAvaliador { get; set; }
        [Column] public System.Nullable<int> NumeroDeItens { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensComPrioridadeAlta { get; set; }
        [Column] public System.Nullable<int> NumeroDeArquivos { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensNaoAprovados { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensTotalmenteAprovados { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensNaoRecebidos { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensTotalmenteRecebidos { get; set; }
    }
}
