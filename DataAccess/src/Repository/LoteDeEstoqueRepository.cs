/*
 * Reads and writes stock lots, with an optional in-memory cache of lots keyed by id. CarregaPool
 * fills the cache with every lot of the given items, after which ConsultaLote answers only from
 * it. SalvaLote and ExcluiLote queue their change on the table and drop the cache, so look-ups go
 * back to the database until CarregaPool runs again.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stock lots. After CarregaPool the lots of the given products are read once and the
    /// look-ups by id answer from memory.
    /// </summary>
    public class LoteDeEstoqueRepository : RepositoryBase, ILoteDeEstoqueRepository
    {
        /// <summary>
        /// Null until CarregaPool runs, and null again after any save or delete. While it is set,
        /// ConsultaLote reads nothing else.
        /// </summary>
        private Dictionary<int, LoteDeEstoqueBO> pool;

        private IQueryable<LoteDeEstoqueBO> QueryLotes
        {
            get
            {
                return Db.GetTable<LoteDeEstoqueEntity>().Select(l => new LoteDeEstoqueBO { Id = l.Id, TimeStamp = l.TimeStamp, IdItemDeEstoque = l.IdItemDeEstoque, Numero = l.Numero, DataDeValidade = l.DataDeValidade });
            }
        }

        public void CarregaPool(IEnumerable<int> idsProdutos)
        {
            // Enumerated once into a list so the query can test membership against a fixed set of
            // ids.
            var ids = idsProdutos.ToList();
            pool = QueryLotes.Where(l => ids.Contains(l.IdItemDeEstoque)).ToDictionary(l => l.Id);
        }

        /// <summary>
        /// Null when there is no such lot (or, after CarregaPool, when it is not in the pool).
        /// </summary>
        public LoteDeEstoqueBO ConsultaLote(int idLote)
        {
            if (pool != null)
            {
                LoteDeEstoqueBO lote;
                // Example: after CarregaPool with item 3, a lot belonging to item 4 returns null
                // here even though it is stored.
                return pool.TryGetValue(idLote, out lote) ? lote : null;
            }
            return QueryLotes.FirstOrDefault(l => l.Id == idLote);
        }

        public void SalvaLote(LoteDeEstoqueBO lote)
        {
            var table = Db.GetTable<LoteDeEstoqueEntity>();
            LoteDeEstoqueEntity entity;
            // Id 0 queues a new row. Any other id must be stored, or the method throws and leaves
            // the cache as it was.
            if (lote.Id == 0)
            {
                entity = new LoteDeEstoqueEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(l => l.Id == lote.Id);
                if (entity == null) throw new Exception("Lote não encontrado!");
            }
            entity.IdItemDeEstoque = lote.IdItemDeEstoque;
            entity.Numero = lote.Numero;
            entity.DataDeValidade = lote.DataDeValidade;
            Copia(lote.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += lote.EntityChanged;
            pool = null;
        }

        public void ExcluiLote(int idLote)
        {
            var table = Db.GetTable<LoteDeEstoqueEntity>();
            var entity = table.FirstOrDefault(l => l.Id == idLote);
            if (entity == null) throw new Exception("Lote não encontrado!");
            table.DeleteOnSubmit(entity);
            pool = null;
        }
    }
}
