/*
 * Declares access to TributoSobreFolhaBO: lookup and save of one tax, and a delete and a list by a
 * sequence of ids.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ITributoSobreFolhaRepository
    {
        TributoSobreFolhaBO ConsultaTributo(int idTributoSobreFolha);
        void ExcluiTributos(IEnumerable<int> ids_lista);
        List<TributoSobreFolhaBO> ListaTributos(IEnumerable<int> ids_lista);
        /// <summary>
        /// This overload selects by company id plus a competence year and month, both ints.
        /// </summary>
        List<TributoSobreFolhaBO> ListaTributos(int idEmpresa, int anoDeCompetenciaAnterior, int mesDeCompetenciaAnterior);
        void SalvaTributo(TributoSobreFolhaBO tributo);
    }
}
