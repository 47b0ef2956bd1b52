/*
 * Lists the bank accounts a user may access and replaces that set. Replacing reads the stored rows
 * once, deletes those whose account is not requested, and inserts the missing accounts. Both
 * writes are queued for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which bank accounts each user may access, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoAContaCorrenteRepository : RepositoryBase, IPermissaoDeAcessoAContaCorrenteRepository
    {
        public List<PermissaoDeAcessoAContaCorrenteBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>().Where(p => p.IdUsuario == idUsuario)
                .Select(p => new PermissaoDeAcessoAContaCorrenteBO { Id = p.Id, TimeStamp = p.TimeStamp, IdUsuario = p.IdUsuario, IdContaCorrente = p.IdContaCorrente })
                .ToList();
        }

        /// <summary>
        /// The user's permissions become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAContaCorrenteBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Only IdContaCorrente is read from each BO, so their Id and IdUsuario play no part.
            // Duplicate accounts collapse to one.
            var ids = permissoes.Select(p => p.IdContaCorrente).Distinct().ToList();

            // For example, stored accounts 7 and 8 against a list of 8 and 9: 7 is deleted, 9 is
            // inserted and 8 stays. An empty list removes every row of the user.
            table.DeleteAllOnSubmit(gravadas.Where(p => !ids.Contains(p.IdContaCorrente)));
            foreach (var id in ids.Where(i => !gravadas.Any(p => p.IdContaCorrente == i)))
                table.InsertOnSubmit(new PermissaoDeAcessoAContaCorrenteEntity { IdUsuario = idUsuario, IdContaCorrente = id });
        }
    }
}
