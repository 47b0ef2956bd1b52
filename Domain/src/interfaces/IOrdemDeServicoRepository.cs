/*
 * Declares OrdemDeServicoBO persistence together with its nested ApontamentoBO. The nested type
 * has its own lookup, save and delete, separate from those of the ordem.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IOrdemDeServicoRepository
    {
        OrdemDeServicoBO.ApontamentoBO ConsultaApontamento(int idApontamento);
        OrdemDeServicoBO ConsultaOrdem(int idOrdem);
        void ExcluiApontamento(int idApontamento);
        /// <summary>
        /// Apontamentos can be deleted one at a time or as a collection, while ordens can only be
        /// deleted as a collection.
        /// </summary>
        void ExcluiApontamentos(IEnumerable<int> idsApontamentos);
        void ExcluiOrdens(IEnumerable<int> idsOrdens);
        List<OrdemDeServicoBO> ListaOrdens(IEnumerable<int> idsOrigensNaoContabilizadas);
        void SalvaApontamento(OrdemDeServicoBO.ApontamentoBO apontamento);
        void SalvaOrdem(OrdemDeServicoBO ordem);
    }
}
