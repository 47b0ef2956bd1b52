/*
 * Declares access to PermissaoDeAcessoAEmpresaBO from either side, with lists and batch saves
 * keyed by company id or by user id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoAEmpresaRepository
    {
        List<PermissaoDeAcessoAEmpresaBO> ListaPermissoesDaEmpresa(int idEmpresa);
        List<PermissaoDeAcessoAEmpresaBO> ListaPermissoesDoUsuario(int idUsuario);
        /// <summary>
        /// SalvaPermissao is the only call here that takes one permission with no owning id; the
        /// others work on a whole list for one company or user.
        /// </summary>
        void SalvaPermissao(PermissaoDeAcessoAEmpresaBO permissao);
        void SalvaPermissoesDaEmpresa(int idEmpresa, IEnumerable<PermissaoDeAcessoAEmpresaBO> lista);
        void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAEmpresaBO> listaDePermissoes);
    }
}
