/*
 * Reads feed categories, either straight from the table or, once CriaPool has run, from a
 * dictionary of every category keyed by Id. Only ConsultaCategoria uses that dictionary;
 * ListaCategoriasAtivas always queries the table.
 */
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Racoes;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Feed categories. After CriaPool every category is read once and the look-ups answer from
    /// memory.
    /// </summary>
    public class CategoriaDeRacaoRepository : RepositoryBase, ICategoriaDeRacaoRepository
    {
        /// <summary>
        /// Null until CriaPool runs. Once filled it is not refreshed, so categories added
        /// afterwards are not found by ConsultaCategoria.
        /// </summary>
        private Dictionary<int, CategoriaDeRacaoBO> pool;

        private IQueryable<CategoriaDeRacaoBO> QueryCategorias
        {
            get
            {
                return Db.GetTable<CategoriaDeRacaoEntity>().Select(c => new CategoriaDeRacaoBO { Id = c.Id, TimeStamp = c.TimeStamp, Nome = c.Nome, IsAtiva = c.IsAtiva, IsMedicada = c.IsMedicada });
            }
        }

        public void CriaPool()
        {
            pool = QueryCategorias.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Null when there is no such category.
        /// </summary>
        public CategoriaDeRacaoBO ConsultaCategoria(int idCategoria)
        {
            // With the pool filled, a miss returns null without going to the database.
            if (pool != null)
            {
                CategoriaDeRacaoBO categoria;
                return pool.TryGetValue(idCategoria, out categoria) ? categoria : null;
            }
            return QueryCategorias.FirstOrDefault(c => c.Id == idCategoria);
        }

        public List<CategoriaDeRacaoBO> ListaCategoriasAtivas()
        {
            return QueryCategorias.Where(c => c.IsAtiva).OrderBy(c => c.Nome).ToList();
        }
    }
}
