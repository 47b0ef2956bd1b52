/*
 * Reads and writes storage locations and the access grants users have to them. ConsultaLocal
 * serves from a cache kept per instance and filled by ConsultaLocalSemUsarCache, which also loads
 * the authorised user Ids. SalvaLocal and ExcluiLocal drop the cached entry, so the next lookup
 * reads it again. Writes, including SalvaPermissoes' reconciliation of grants, are queued for the
 * caller to submit.
 */
using DataAccess.Context;
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Storage locations and the users allowed into each. Read by id they are kept for the life
    /// of this repository.
    /// </summary>
    public class LocalDeArmazenagemRepository : RepositoryBase, ILocalDeArmazenagemRepository
    {
        /// <summary>
        /// Keyed by location Id, it holds only locations that were found and lives as long as this
        /// repository instance.
        /// </summary>
        private readonly Dictionary<int, LocalDeArmazenagemBO> cache = new Dictionary<int, LocalDeArmazenagemBO>();

        /// <summary>
        /// The projection leaves IdsUsuariosAutorizados unset; only ConsultaLocalSemUsarCache fills
        /// it.
        /// </summary>
        private IQueryable<LocalDeArmazenagemBO> QueryLocais
        {
            get
            {
                return from l in Db.GetTable<LocalDeArmazenagemEntity>()
                       select new LocalDeArmazenagemBO
                       {
                           Id = l.Id,
                           TimeStamp = l.TimeStamp,
                           IdEmpresa = l.IdEmpresa,
                           Nome = l.Nome,
                           IdUnidadeDeNegocio = l.IdUnidadeDeNegocio,
                           ArmazenaGraos = l.ArmazenaGraos,
                           ArmazenaInsumos = l.ArmazenaInsumos,
                           ArmazenaCombustivel = l.ArmazenaCombustivel,
                           ArmazenaRacoes = l.ArmazenaRacoes,
                           CalculaCustosDeArmazenagem = l.CalculaCustosDeArmazenagem,
                           InscricaoEstadual = l.InscricaoEstadual,
                           CodigoNuntec = l.CodigoNuntec
                       };
            }
        }

        /// <summary>
        /// Null when there is no such location.
        /// </summary>
        public LocalDeArmazenagemBO ConsultaLocal(int idLocal)
        {
            // A cached location is returned as it is, with the users loaded when it was read, even
            // if the grants have changed since.
            if (cache.ContainsKey(idLocal)) return cache[idLocal];

            var local = ConsultaLocalSemUsarCache(idLocal);
            // A missing location is not cached, so each later request for it queries the database
            // again.
            if (local != null) cache[idLocal] = local;
            return local;
        }

        /// <summary>
        /// The location with the users allowed into it; null when there is no such location.
        /// </summary>
        public LocalDeArmazenagemBO ConsultaLocalSemUsarCache(int idLocal)
        {
            var local = QueryLocais.FirstOrDefault(l => l.Id == idLocal);
            // Grants are read only for a location that was found; each grant row adds one user Id.
            if (local != null)
                local.IdsUsuariosAutorizados = Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdLocalDeArmazenagem == idLocal).Select(p => p.IdUsuario).ToList();
            return local;
        }

        public List<LocalDeArmazenagemBO> ListaLocais()
        {
            // Listed locations come without their authorised users.
            return QueryLocais.OrderBy(l => l.Nome).ToList();
        }

        /// <summary>
        /// The locations the user of the session may access; none outside a session.
        /// </summary>
        public List<int> ListaIdsDosLocaisPermitidos()
        {
            // The session user comes from a new UsuarioRepository; with no session user the list
            // is empty.
            var usuario = new UsuarioRepository().ConsultaUsuarioDaSessao();
            if (usuario == null) return new List<int>();
            // Distinct keeps each location once, even if the user has repeated grants.
            return Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdUsuario == usuario.Id).Select(p => p.IdLocalDeArmazenagem).Distinct().ToList();
        }

        public void SalvaLocal(LocalDeArmazenagemBO local)
        {
            var table = Db.GetTable<LocalDeArmazenagemEntity>();

            if (local.Id == 0)
            {
                var entity = new LocalDeArmazenagemEntity(); adapta(local, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += local.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(l => l.Id == local.Id);
                if (entity == null) throw new Exception("Local de armazenagem não encontrado!");
                adapta(local, entity);
                entity.PropertyChanged += local.EntityChanged;
            }
            // Dropping the cache entry makes ConsultaLocal read the location again; for a new
            // location the key removed is still 0.
            cache.Remove(local.Id);
        }

        /// <summary>
        /// The location's users become exactly IdsUsuariosAutorizados; the location must already
        /// have its Id.
        /// </summary>
        public void SalvaPermissoes(LocalDeArmazenagemBO local)
        {
            var table = Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>();
            var gravadas = table.Where(p => p.IdLocalDeArmazenagem == local.Id).ToList();
            // A null list means no users at all, so every stored grant is deleted; duplicates
            // count once.
            var usuarios = (local.IdsUsuariosAutorizados ?? new List<int>()).Distinct().ToList();

            // Example: with stored users 1 and 2 and BO users 2 and 3, the grant for user 1 is
            // deleted, the grant for user 2 stays untouched and a grant for user 3 is inserted.
            table.DeleteAllOnSubmit(gravadas.Where(p => !usuarios.Contains(p.IdUsuario)));
            // New grant rows copy local.Id as it stands when this runs.
            foreach (var idUsuario in usuarios.Where(u => !gravadas.Any(p => p.IdUsuario == u)))
                table.InsertOnSubmit(new PermissaoDeAcessoALocalDeArmazenagemEntity { IdLocalDeArmazenagem = local.Id, IdUsuario = idUsuario });
        }

        public void ExcluiLocal(int idLocal)
        {
            var table = Db.GetTable<LocalDeArmazenagemEntity>();
            var entity = table.FirstOrDefault(l => l.Id == idLocal);
            // An unknown id throws, and nothing is queued or removed from the cache.
            if (entity == null) throw new Exception("Local de armazenagem não encontrado!");
            table.DeleteOnSubmit(entity);
            // The cached copy goes at once, though the row is deleted only when the caller
            // submits.
            cache.Remove(idLocal);
        }

        /// <summary>
        /// Copies every editable column; the Id is never written, and TimeStamp goes through Copia.
        /// </summary>
        private void adapta(LocalDeArmazenagemBO bo, LocalDeArmazenagemEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.Nome = bo.Nome;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.ArmazenaGraos = bo.ArmazenaGraos;
            entity.ArmazenaInsumos = bo.ArmazenaInsumos;
            entity.ArmazenaCombustivel = bo.ArmazenaCombustivel;
            entity.ArmazenaRacoes = bo.ArmazenaRacoes;
            entity.CalculaCustosDeArmazenagem = bo.CalculaCustosDeArmazenagem;
            entity.InscricaoEstadual = bo.InscricaoEstadual;
            entity.CodigoNuntec = bo.CodigoNuntec;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
