/*
 * Contract for ApropriacaoDoBudgetBO keyed by an origin name plus origin id: single lookup,
 * listing and deletion across many ids of one origin, deletion of a given object, and save.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IApropriacaoDoBudgetRepository
    {
        ApropriacaoDoBudgetBO Consulta(string origem, int idOrigem);
        void Exclui(ApropriacaoDoBudgetBO apropriacao);
        void Exclui(string origem, IEnumerable<int> idsOrigens);
        List<ApropriacaoDoBudgetBO> Lista(string origem, IEnumerable<int> idsOrigens);
        void Salva(ApropriacaoDoBudgetBO apropriacao);
    }
}
