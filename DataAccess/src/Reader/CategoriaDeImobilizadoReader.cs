/*
 * Lists every fixed-asset category as its id, timestamp and name, ordered by name.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the categories of fixed assets, by name.
    /// </summary>
    public class CategoriaDeImobilizadoReader : BasicReader
    {
        public List<CategoriaDeImobilizadoDTO> ListaCategorias()
        {
            // The sorting is part of the query itself, and the query runs only when ToList is
            // called below.
            var categorias = from categoria in Db.GetTable<CategoriaDeImobilizado>()
                             orderby categoria.Nome
                             select new CategoriaDeImobilizadoDTO
                             {
                                 Id = categoria.Id,
                                 TimeStamp = categoria.TimeStamp,
                                 Nome = categoria.Nome
                             };
            return categorias.ToList();
        }
    }
}
