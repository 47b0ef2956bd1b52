/*
 * Declares LocalDeArmazenagemBO persistence: ConsultaLocal and ConsultaLocalSemUsarCache with the
 * same signature, a full list, save and delete.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ILocalDeArmazenagemRepository
    {
        LocalDeArmazenagemBO ConsultaLocal(int idLocalOrigem);
        LocalDeArmazenagemBO ConsultaLocalSemUsarCache(int idLocalDeArmazenagem);
        void ExcluiLocal(int idLocal);
        /// <summary>
        /// Returns only int ids, while ListaLocais returns full objects.
        /// </summary>
        List<int> ListaIdsDosLocaisPermitidos();
        List<LocalDeArmazenagemBO> ListaLocais();
        void SalvaLocal(LocalDeArmazenagemBO local);
        /// <summary>
        /// A separate save that takes a whole local, declared alongside SalvaLocal.
        /// </summary>
        void SalvaPermissoes(LocalDeArmazenagemBO local);
    }
}
