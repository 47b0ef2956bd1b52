/*
 * Declares MoedaBO persistence: a parameterless CriaPool and ListaMoedas, lookup by idMoeda, save,
 * and delete by id.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IMoedaRepository
    {
        MoedaBO ConsultaMoeda(int idMoeda);
        void CriaPool();
        void ExcluiMoeda(int id);
        List<MoedaBO> ListaMoedas();
        void SalvaMoeda(MoedaBO moeda);
    }
}
