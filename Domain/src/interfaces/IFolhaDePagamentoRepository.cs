/*
 * Declares FolhaDePagamentoBO persistence with single and bulk forms of lookup, save and delete.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IFolhaDePagamentoRepository
    {
        FolhaDePagamentoBO ConsultaFolha(int idFolha);
        void ExcluiFolhas(IEnumerable<int> idsFolhas);
        List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> ids_lista);
        /// <summary>
        /// Lists folhas for a set of idsEmpresas, with the competence year and month passed as
        /// separate ints.
        /// </summary>
        List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> idsEmpresas, int anoDeCompetencia, int mesDeCompetencia);
        void SalvaFolha(FolhaDePagamentoBO folha);
        void SalvaFolhas(IEnumerable<FolhaDePagamentoBO> folhas);
        /// <summary>
        /// Declared apart from SalvaFolhas, with the same parameter type.
        /// </summary>
        void UpdateRootObjects(IEnumerable<FolhaDePagamentoBO> folhas);
    }
}
