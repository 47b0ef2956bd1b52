/*
 * Declares the storage contract for AtivacaoDeCustosBO; ExcluiAtivacoes takes loaded objects,
 * while ListaAtivacoes takes integer ids.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IAtivacaoDeCustosRepository
    {
        void ExcluiAtivacoes(IEnumerable<AtivacaoDeCustosBO> ativacoes);
        List<AtivacaoDeCustosBO> ListaAtivacoes(IEnumerable<int> idsAtivacoes);
        void SalvaAtivacao(AtivacaoDeCustosBO ativacao);
    }
}
