/*
 * Lists and saves which users may access which companies. Both list methods filter one shared
 * projection. The three save methods only queue inserts and deletes for the caller's
 * SubmitChanges. SalvaPermissao adds a single pair, while the two bulk saves make the set of pairs
 * on one side, the company's or the user's, match a list.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Which users may access which companies, one row per pair.
    /// </summary>
    public class PermissaoDeAcessoAEmpresaRepository : RepositoryBase, IPermissaoDeAcessoAEmpresaRepository
    {
        private IQueryable<PermissaoDeAcessoAEmpresaBO> QueryPermissoes
        {
            // Built anew at each get and still a query, so the filters that callers add are run by
            // the database.
            get { return Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Select(p => new PermissaoDeAcessoAEmpresaBO { Id = p.Id, TimeStamp = p.TimeStamp, IdEmpresa = p.IdEmpresa, IdUsuario = p.IdUsuario }); }
        }

        public List<PermissaoDeAcessoAEmpresaBO> ListaPermissoesDaEmpresa(int idEmpresa)
        {
            return QueryPermissoes.Where(p => p.IdEmpresa == idEmpresa).ToList();
        }

        public List<PermissaoDeAcessoAEmpresaBO> ListaPermissoesDoUsuario(int idUsuario)
        {
            return QueryPermissoes.Where(p => p.IdUsuario == idUsuario).ToList();
        }

        /// <summary>
        /// Adds the pair unless it is already stored.
        /// </summary>
        public void SalvaPermissao(PermissaoDeAcessoAEmpresaBO permissao)
        {
            var table = Db.GetTable<PermissaoDeAcessoAEmpresaEntity>();
            // A pair already stored makes this a no-op. Only a newly created row is wired to the
            // BO's EntityChanged.
            if (table.Any(p => p.IdEmpresa == permissao.IdEmpresa && p.IdUsuario == permissao.IdUsuario)) return;

            var entity = new PermissaoDeAcessoAEmpresaEntity { IdEmpresa = permissao.IdEmpresa, IdUsuario = permissao.IdUsuario };
            entity.PropertyChanged += permissao.EntityChanged;
            table.InsertOnSubmit(entity);
        }

        /// <summary>
        /// The company's users become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDaEmpresa(int idEmpresa, IEnumerable<PermissaoDeAcessoAEmpresaBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoAEmpresaEntity>();
            var gravadas = table.Where(p => p.IdEmpresa == idEmpresa).ToList();
            // Only the users of the list matter, and the other fields of the BOs are ignored. A
            // repeated user counts once.
            var usuarios = permissoes.Select(p => p.IdUsuario).Distinct().ToList();

            // For example, the company has users 4 and 5 and the list has 5 and 6: row 4 is queued
            // for deletion, a row for 6 for insertion, and 5 stays. Rows of other companies are
            // never touched.
            table.DeleteAllOnSubmit(gravadas.Where(p => !usuarios.Contains(p.IdUsuario)));
            foreach (var idUsuario in usuarios.Where(u => !gravadas.Any(p => p.IdUsuario == u)))
                table.InsertOnSubmit(new PermissaoDeAcessoAEmpresaEntity { IdEmpresa = idEmpresa, IdUsuario = idUsuario });
        }

        /// <summary>
        /// The user's companies become exactly those of the list.
        /// </summary>
        public void SalvaPermissoesDoUsuario(int idUsuario, IEnumerable<PermissaoDeAcessoAEmpresaBO> permissoes)
        {
            var table = Db.GetTable<PermissaoDeAcessoAEmpresaEntity>();
            var gravadas = table.Where(p => p.IdUsuario == idUsuario).ToList();
            // Mirrors SalvaPermissoesDaEmpresa with the sides swapped: the user's companies are
            // reconciled, and other users' rows stay untouched.
            var empresas = permissoes.Select(p => p.IdEmpresa).Distinct().ToList();

            table.DeleteAllOnSubmit(gravadas.Where(p => !empresas.Contains(p.IdEmpresa)));
            foreach (var idEmpresa in empresas.Where(e => !gravadas.Any(p => p.IdEmpresa == e)))
                table.InsertOnSubmit(new PermissaoDeAcessoAEmpresaEntity { IdEmpresa = idEmpresa, IdUsuario = idUsuario });
        }
    }
}
