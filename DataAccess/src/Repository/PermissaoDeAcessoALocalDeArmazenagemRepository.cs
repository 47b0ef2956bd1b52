/*
 * Lists the storage locations a user may access and replaces that set. Replacing diffs the stored
 * rows against the requested locations and queues just the deletions and insertions needed.
 * Unchanged rows keep their Id.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which storage locations each user may access, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoALocalDeArmazenagemRepository : RepositoryBase, IPermissaoDeAcessoALocalDeArmazenagemRepository
    {
        public List<PermissaoDeAcessoALocalDeArmazenagemBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdUsuario == idUsuario)
                .Select(p => new PermissaoDeAcessoALocalDeArmazenagemBO { Id = p.Id, TimeStamp = p.TimeStamp, IdUsuario = p.IdUsuario, IdLocalDeArmazenagem = p.IdLocalDeArmazenagem })
                .ToList();
        }

        /// <summary>
        /// The user's permissions become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoALocalDeArmazenagemBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Only IdLocalDeArmazenagem is taken from each BO, and the rest of the BO is ignored.
            // A location repeated in the list counts once.
            var ids = permissoes.Select(p => p.IdLocalDeArmazenagem).Distinct().ToList();

            // For example, stored locations 2 and 3 against a list of 3 and 4: 2 is queued for
            // deletion, 4 is queued for insertion, and 3 is left alone. An empty list clears all
            // of the user's rows.
            table.DeleteAllOnSubmit(gravadas.Where(p => !ids.Contains(p.IdLocalDeArmazenagem)));
            foreach (var id in ids.Where(i => !gravadas.Any(p => p.IdLocalDeArmazenagem == i)))
                table.InsertOnSubmit(new PermissaoDeAcessoALocalDeArmazenagemEntity { IdUsuario = idUsuario, IdLocalDeArmazenagem = id });
        }
    }
}
