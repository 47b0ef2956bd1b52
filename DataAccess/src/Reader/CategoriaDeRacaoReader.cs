/*
 * Reads feed categories ordered by name, either all of them or only the active ones, from one
 * shared projection.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the feed categories, by name.
    /// </summary>
    public class CategoriaDeRacaoReader : BasicReader
    {
        private IQueryable<CategoriaDeRacaoDTO> QueryCategorias
        {
            get
            {
                // The name ordering is built into this query, so filters added on top of it, as in
                // ListaCategoriasAtivas, keep that order.
                return from categoria in Db.GetTable<CategoriaDeRacaoEntity>()
                       orderby categoria.Nome
                       select new CategoriaDeRacaoDTO
                       {
                           Id = categoria.Id,
                           Nome = categoria.Nome,
                           IsAtiva = categoria.IsAtiva,
                           IsMedicada = categoria.IsMedicada
                       };
            }
        }

        public List<CategoriaDeRacaoDTO> ListaCategorias()
        {
            return QueryCategorias.ToList();
        }

        public List<CategoriaDeRacaoDTO> ListaCategoriasAtivas()
        {
            // The IsAtiva test is written on the DTO projection and becomes part of the same
            // query.
            return QueryCategorias.Where(c => c.IsAtiva).ToList();
        }
    }
}
