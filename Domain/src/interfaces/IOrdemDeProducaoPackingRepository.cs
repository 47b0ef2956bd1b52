/*
 * Declares OrdemDeProducaoPackingBO persistence: lookup by id, list and delete by collections of
 * ids, save, and SalvaRelacaoNotasFiscaisDeSaida, a separate save that takes a whole ordem.
 */
using System.Collections.Generic;
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IOrdemDeProducaoPackingRepository
    {
        OrdemDeProducaoPackingBO ConsultaOrdem(int idOrdemDeProducaoPacking);
        void ExcluiOrdens(IEnumerable<int> listaIds);
        List<OrdemDeProducaoPackingBO> ListaOrdens(IEnumerable<int> listaIds);
        void SalvaOrdem(OrdemDeProducaoPackingBO ordemBO);
        void SalvaRelacaoNotasFiscaisDeSaida(OrdemDeProducaoPackingBO ordemBO);
    }
}
