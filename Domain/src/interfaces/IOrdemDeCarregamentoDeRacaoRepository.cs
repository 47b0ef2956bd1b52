/*
 * Declares OrdemDeCarregamentoDeRacaoBO persistence: lookup by id, list by a collection of ids,
 * save, and delete by idOrdem.
 */
using System.Collections.Generic;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IOrdemDeCarregamentoDeRacaoRepository
    {
        OrdemDeCarregamentoDeRacaoBO ConsultaOrdem(int idOrigem);
        void ExcluiOrdem(int idOrdem);
        List<OrdemDeCarregamentoDeRacaoBO> ListaOrdens(IEnumerable<int> idsOrdens);
        void SalvaOrdem(OrdemDeCarregamentoDeRacaoBO ordemBO);
    }
}
