/*
 * Declares the storage contract for AtribuicaoDeObrigacaoBO, whose two Lista overloads select
 * either by attribution ids or by obligation ids together with client ids.
 */
using System.Collections.Generic;
using Domain.Obrigacoes;

namespace Domain.interfaces
{
    public interface IAtribuicaoDeObrigacaoRepository
    {
        List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsAtribuicoes);
        List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsObrigacoes, IEnumerable<int> idsClientes);
        void Salva(AtribuicaoDeObrigacaoBO atribuicao);
    }
}
