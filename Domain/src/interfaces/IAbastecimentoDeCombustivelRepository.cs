/*
 * Contract for AbastecimentoDeCombustivelBO storage: lookup keyed by an origin id, deletion by the
 * record's own id, batch insert, and single save.
 */
using System.Collections.Generic;
using Domain.Frota;

namespace Domain.interfaces
{
    public interface IAbastecimentoDeCombustivelRepository
    {
        AbastecimentoDeCombustivelBO ConsultaAbastecimento(int idOrigem);
        void ExcluiAbastecimento(int idAbastecimento);
        void IncluiAbastecimentos(IEnumerable<AbastecimentoDeCombustivelBO> abastecimentos);
        void SalvaAbastecimento(AbastecimentoDeCombustivelBO abastecimento);
    }
}
