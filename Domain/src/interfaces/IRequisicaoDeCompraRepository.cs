/*
 * Declares access to RequisicaoDeCompraBO, with single and batch lookups and saves, delete by int
 * id, and a list selected by item ids rather than requisition ids.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IRequisicaoDeCompraRepository
    {
        /// <summary>
        /// ConsultaRequisicao is overloaded on a string uid and an int id, so the argument's type
        /// alone picks which key is used.
        /// </summary>
        RequisicaoDeCompraBO ConsultaRequisicao(string uidRequisicao);
        RequisicaoDeCompraBO ConsultaRequisicao(int idRequisicao);
        void ExcluiRequisicao(int idRequisicao);
        List<RequisicaoDeCompraBO> ListaRequisicoes(IEnumerable<int> ids);
        List<RequisicaoDeCompraBO> ListaRequisicoesContendo(IEnumerable<int> idsDeItensDeRequisicao);
        void SalvaRequisicao(RequisicaoDeCompraBO requisicao);
        void SalvaRequisicoes(IEnumerable<RequisicaoDeCompraBO> requisicoes);
    }
}
