/*
 * Declares access to PermissaoDeAcessoAContaCorrenteBO keyed by user id: one call lists a user's
 * permissions, the other saves a set for that user.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoAContaCorrenteRepository
    {
        List<PermissaoDeAcessoAContaCorrenteBO> ListaPermissoesDoUsuario(int idUsuario);
        void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAContaCorrenteBO> permissoesASeremSalvas);
    }
}
