/*
 * Declares access to PermissaoDeAcessoACentroDeCustosBO keyed by user id: one call lists a user's
 * permissions, the other saves a whole set for that user.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoACentroDeCustosRepository
    {
        List<PermissaoDeAcessoACentroDeCustosBO> ListaPermissoesDoUsuario(int idUsuario);
        void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoACentroDeCustosBO> listaDePermissoes);
    }
}
