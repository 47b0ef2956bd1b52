/*
 * Declares access to PermissaoDeAcessoAUnidadeDeNegocioBO keyed by user id: one call lists a
 * user's permissions, the other saves a set for that user.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoAUnidadeDeNegocioRepository
    {
        List<PermissaoDeAcessoAUnidadeDeNegocioBO> ListaPermissoesDoUsuario(int idUsuario);
        void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAUnidadeDeNegocioBO> listaDePermissoes);
    }
}
