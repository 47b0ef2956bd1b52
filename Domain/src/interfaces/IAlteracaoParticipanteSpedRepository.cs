/*
 * Contract with one operation: saving a batch of AlteracaoParticipanteSpedBO records.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IAlteracaoParticipanteSpedRepository
    {
        void Salva(IEnumerable<AlteracaoParticipanteSpedBO> alteracoes);
    }
}
