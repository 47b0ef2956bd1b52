/*
 * Declares access to RegraDeManutencaoBO: lookup and save of one rule, delete by a sequence of
 * ids, and a parameterless ListaRegrasAtivas.
 */
using System.Collections.Generic;
using Domain.Frota;

namespace Domain.interfaces
{
    public interface IRegraDeManutencaoRepository
    {
        RegraDeManutencaoBO Consulta(int idRegraDeManutencao);
        void Exclui(IEnumerable<int> idsManutencoes);
        List<RegraDeManutencaoBO> ListaRegrasAtivas();
        void Salva(RegraDeManutencaoBO regraDeManutencao);
    }
}
