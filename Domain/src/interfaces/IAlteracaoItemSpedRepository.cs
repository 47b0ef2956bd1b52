/*
 * Contract that lists AlteracaoItemSpedBO records for one stock item id and saves one record.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IAlteracaoItemSpedRepository
    {
        List<AlteracaoItemSpedBO> ListaAlteracoes(int idItemDeEstoque);
        void Salva(AlteracaoItemSpedBO alteracao);
    }
}
