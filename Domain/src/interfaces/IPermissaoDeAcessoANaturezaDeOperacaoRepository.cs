/*
 * Declares access to PermissaoDeAcessoANaturezaDeOperacaoBO keyed by user id: one call lists a
 * user's permissions, the other saves a set for that user.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoANaturezaDeOperacaoRepository
    {
        List<PermissaoDeAcessoANaturezaDeOperacaoBO> ListaPermissoesDoUsuario(int idUsuario);
        void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoANaturezaDeOperacaoBO> listaDePermissoes);
    }
}
