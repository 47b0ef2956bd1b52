/*
 * Lists the business units a user may access and replaces that set. Replacing reads the user's
 * stored rows once and queues the deletion of units no longer listed and the insertion of new
 * ones. Units kept in the list keep their stored row.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which business units each user may access, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoAUnidadeDeNegocioRepository : RepositoryBase, IPermissaoDeAcessoAUnidadeDeNegocioRepository
    {
        public List<PermissaoDeAcessoAUnidadeDeNegocioBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return Db.GetTable<PermissaoDeAcessoAUnidadeDeNegocioEntity>().Where(p => p.IdUsuario == idUsuario)
                .Select(p => new PermissaoDeAcessoAUnidadeDeNegocioBO { Id = p.Id, TimeStamp = p.TimeStamp, IdUsuario = p.IdUsuario, IdUnidadeDeNegocio = p.IdUnidadeDeNegocio })
                .ToList();
        }

        /// <summary>
        /// The user's permissions become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAUnidadeDeNegocioBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoAUnidadeDeNegocioEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Only IdUnidadeDeNegocio is taken from each BO, and the rest is ignored. A repeated
            // unit counts once.
            var ids = permissoes.Select(p => p.IdUnidadeDeNegocio).Distinct().ToList();

            // For example, stored units 3 and 5 against a list of 5 and 8: row 3 is deleted, a row
            // for 8 is inserted and row 5 stays. An empty list removes every row of the user.
            table.DeleteAllOnSubmit(gravadas.Where(p => !ids.Contains(p.IdUnidadeDeNegocio)));
            foreach (var id in ids.Where(i => !gravadas.Any(p => p.IdUnidadeDeNegocio == i)))
                table.InsertOnSubmit(new PermissaoDeAcessoAUnidadeDeNegocioEntity { IdUsuario = idUsuario, IdUnidadeDeNegocio = id });
        }
    }
}
