/*
 * Reads financing categories, either all of them ordered by name or one by id; both paths go
 * through the same unordered projection query.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the categories that classify the financing contracts.
    /// </summary>
    public class CategoriaDeFinanciamentoReader : BasicReader
    {
        private IQueryable<CategoriaDeFinanciamentoDTO> QueryCategorias
        {
            get
            {
                return from categoria in Db.GetTable<CategoriaDeFinanciamentoEntity>()
                       select new CategoriaDeFinanciamentoDTO
                       {
                           Id = categoria.Id,
                           TimeStamp = categoria.TimeStamp,
                           Nome = categoria.Nome
                       };
            }
        }

        public List<CategoriaDeFinanciamentoDTO> ListaCategorias()
        {
            // The ordering is added here because QueryCategorias has none.
            return QueryCategorias.OrderBy(c => c.Nome).ToList();
        }

        public CategoriaDeFinanciamentoDTO ConsultaCategoria(int idCategoria)
        {
            // Returns null when no category has that id.
            return QueryCategorias.FirstOrDefault(c => c.Id == idCategoria);
        }
    }
}
