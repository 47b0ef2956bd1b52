/*
 * Reads stock lots from one shared query that pairs each lot with the name of its stock item
 * through an inner join, so a lot whose item row is missing drops out of every result. The two
 * lookups narrow that query to one lot, either by id or by item and lot number, and return the
 * first match or the default when none matches. The list method returns all lots of one item,
 * sorted by lot number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataAccess.Repository;

namespace DataAccess.Reader
{
    public class LoteDeEstoqueReader : BasicReader
    {
        private IQueryable<LoteDeEstoqueDTO> QueryLotes
        {   
            get
            {
                // The query stays deferred, so callers add their filters and sorting to it, and it
                // runs only at FirstOrDefault or ToList.
                var lotes =
                    from lote in Db.GetTable<LoteDeEstoqueEntity>()
                    join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on lote.IdItemDeEstoque equals itemDeEstoque.Id
                    select new LoteDeEstoqueDTO
                           {
                               DataDeValidade = lote.DataDeValidade,
                               Id = lote.Id,
                               IdItemDeEstoque = lote.IdItemDeEstoque,
                               NomeDoItemDeEstoque = itemDeEstoque.Nome,
                               Numero = lote.Numero,
                               TimeStamp = lote.TimeStamp
                           };
                return lotes;
            }
        }

        public LoteDeEstoqueDTO ConsultaLote(int idLote)
        {
            var lote = from l in QueryLotes
                       where l.Id == idLote
                       orderby l.Numero ascending
                       select l;

            return lote.FirstOrDefault();
        }

        public LoteDeEstoqueDTO ConsultaLote(int idItemDeEstoque, string numero)
        {
            var lote = from l in QueryLotes
                       where
                           l.IdItemDeEstoque == idItemDeEstoque &&
                           l.Numero.Trim().ToUpper() == numero.Trim().ToUpper()
                       select l;

            return lote.FirstOrDefault();
        }

        public List<LoteDeEstoqueDTO> ListaLotesDoItem(int idItemDeEstoque)
        {
            var lotes = from l in QueryLotes
                        where l.IdItemDeEstoque == idItemDeEstoque
                        orderby l.Numero ascending
                        select l;

            return lotes.ToList();
        }
    }
}
