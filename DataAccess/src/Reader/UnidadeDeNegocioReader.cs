/*
 * Lists business units as DTOs holding id, name and parent unit id. Every method builds on one
 * shared query that is ordered by name, so every list comes back sorted by name. Each method adds
 * its filter before the query runs, so the filtering happens in the database.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class UnidadeDeNegocioReader : BasicReader
    {
        /// <summary>
        /// Every unit, ordered by name.
        /// </summary>
        public List<UnidadeDeNegocioDTO> ListaUnidades()
        {
            return QueryUnidades.ToList();
        }

        /// <summary>
        /// The units with these ids; an empty list means every unit.
        /// </summary>
        public List<UnidadeDeNegocioDTO> ListaUnidades(List<int> idsUnidades)
        {
            // A null list is treated the same as an empty one, so both return every unit rather
            // than none.
            if (idsUnidades == null || !idsUnidades.Any()) return ListaUnidades();
            return QueryUnidades.Where(u => idsUnidades.Contains(u.Id)).ToList();
        }

        /// <summary>
        /// Returns null when no unit has this id.
        /// </summary>
        public UnidadeDeNegocioDTO ConsultaUnidade(int idUnidade)
        {
            return QueryUnidades.FirstOrDefault(u => u.Id == idUnidade);
        }

        /// <summary>
        /// The units the user has access to, by name.
        /// </summary>
        public List<UnidadeDeNegocioDTO> ListaUnidadesPermitidas(int idUsuario)
        {
            // Kept as a query rather than a list. LINQ to SQL folds it into the next statement as
            // a subquery, so the permission filter and the unit read make one round trip.
            var permitidas = Db.GetTable<PermissaoDeAcessoAUnidadeDeNegocioEntity>().Where(p => p.IdUsuario == idUsuario).Select(p => p.IdUnidadeDeNegocio);
            return QueryUnidades.Where(u => permitidas.Contains(u.Id)).ToList();
        }

        /// <summary>
        /// Each read builds a fresh query over the current Db table. Callers append Where or
        /// FirstOrDefault after the ordering, and the filtered rows keep the name order.
        /// </summary>
        IQueryable<UnidadeDeNegocioDTO> QueryUnidades
        {
            get
            {
                return from unidade in Db.GetTable<UnidadeDeNegocioEntity>()
                       orderby unidade.Nome
                       select new UnidadeDeNegocioDTO
                       {
                           Id = unidade.Id,
                           Nome = unidade.Nome,
                           IdUnidadeMae = unidade.IdUnidadeMae
                       };
            }
        }
    }
}
