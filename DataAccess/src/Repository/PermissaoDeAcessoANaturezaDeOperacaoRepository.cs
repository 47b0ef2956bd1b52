/*
 * Lists the operation natures a user may access and replaces that set. Replacing compares the
 * stored rows with the requested natures and queues only the rows to delete and to insert. A
 * nature present on both sides keeps its stored row.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which operation natures each user may access, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoANaturezaDeOperacaoRepository : RepositoryBase, IPermissaoDeAcessoANaturezaDeOperacaoRepository
    {
        public List<PermissaoDeAcessoANaturezaDeOperacaoBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return Db.GetTable<PermissaoDeAcessoANaturezaDeOperacaoEntity>().Where(p => p.IdUsuario == idUsuario)
                .Select(p => new PermissaoDeAcessoANaturezaDeOperacaoBO { Id = p.Id, TimeStamp = p.TimeStamp, IdUsuario = p.IdUsuario, IdNatureza = p.IdNatureza })
                .ToList();
        }

        /// <summary>
        /// The user's permissions become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoANaturezaDeOperacaoBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoANaturezaDeOperacaoEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Only IdNatureza is read from the BOs, and their other fields are ignored. A repeated
            // nature counts once.
            var ids = permissoes.Select(p => p.IdNatureza).Distinct().ToList();

            // For example, stored natures 1 and 4 against a list of 4 and 6: row 1 is queued for
            // deletion, a row for 6 is queued for insertion, and row 4 stays. An empty list
            // deletes every row of the user.
            table.DeleteAllOnSubmit(gravadas.Where(p => !ids.Contains(p.IdNatureza)));
            foreach (var id in ids.Where(i => !gravadas.Any(p => p.IdNatureza == i)))
                table.InsertOnSubmit(new PermissaoDeAcessoANaturezaDeOperacaoEntity { IdUsuario = idUsuario, IdNatureza = id });
        }
    }
}
