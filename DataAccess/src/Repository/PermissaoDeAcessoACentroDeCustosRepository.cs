/*
 * Lists the cost centres a user may access and replaces that set. Replacing compares the stored
 * rows with the requested centres and queues only the differences. Rows present on both sides are
 * left as they are.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which cost centres each user may access, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoACentroDeCustosRepository : RepositoryBase, IPermissaoDeAcessoACentroDeCustosRepository
    {
        public List<PermissaoDeAcessoACentroDeCustosBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return Db.GetTable<PermissaoDeAcessoACentroDeCustosEntity>().Where(p => p.IdUsuario == idUsuario)
                .Select(p => new PermissaoDeAcessoACentroDeCustosBO { Id = p.Id, TimeStamp = p.TimeStamp, IdUsuario = p.IdUsuario, IdCentroDeCustos = p.IdCentroDeCustos })
                .ToList();
        }

        /// <summary>
        /// The user's permissions become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoACentroDeCustosBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoACentroDeCustosEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Only IdCentroDeCustos is read from each BO, and their Id and IdUsuario are ignored.
            // A repeated centre counts once.
            var ids = permissoes.Select(p => p.IdCentroDeCustos).Distinct().ToList();

            // For example, stored centres 1 and 2 against a list of 2 and 3: row 1 is queued for
            // deletion, a row for 3 is queued for insertion, and row 2 is untouched. An empty list
            // deletes all of the user's rows.
            table.DeleteAllOnSubmit(gravadas.Where(p => !ids.Contains(p.IdCentroDeCustos)));
            foreach (var id in ids.Where(i => !gravadas.Any(p => p.IdCentroDeCustos == i)))
                table.InsertOnSubmit(new PermissaoDeAcessoACentroDeCustosEntity { IdUsuario = idUsuario, IdCentroDeCustos = id });
        }
    }
}
