/*
 * Queries and saves stock addresses, each a section and shelf for an item in a storage location,
 * through the current unit of work's data context. The section and shelf lists hold each non-blank
 * value once, in ascending order.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class EnderecoDeEstoqueDAO : GenericDAO<EnderecoDeEstoque>
    {
        public List<EnderecoDeEstoque> Lista(int idLocalDeArmazenagem)
        {
            // Sorted by section, then by shelf within each section.
            return WorkingUnit.GetDb().GetTable<EnderecoDeEstoque>().Where(e => e.IdLocal == idLocalDeArmazenagem).OrderBy(e => e.Secao).ThenBy(e => e.Prateleira).ToList();
        }

        /// <summary>
        /// The distinct sections already used in the storage location, for the auto-complete.
        /// </summary>
        public List<string> ListaSecoes(int idLocalDeArmazenagem)
        {
            return WorkingUnit.GetDb().GetTable<EnderecoDeEstoque>().Where(e => e.IdLocal == idLocalDeArmazenagem && e.Secao != null && e.Secao != "").Select(e => e.Secao).Distinct().OrderBy(s => s).ToList();
        }

        public List<string> ListaPrateleiras(int idLocalDeArmazenagem)
        {
            // Works like ListaSecoes for shelves: null and empty values are dropped, and each
            // remaining value appears once, in ascending order.
            return WorkingUnit.GetDb().GetTable<EnderecoDeEstoque>().Where(e => e.IdLocal == idLocalDeArmazenagem && e.Prateleira != null && e.Prateleira != "").Select(e => e.Prateleira).Distinct().OrderBy(p => p).ToList();
        }

        /// <summary>
        /// The address of the item in the storage location; null when it has none.
        /// </summary>
        public EnderecoDeEstoque Consulta(int idItemDeEstoque, int idLocalDeArmazenagem)
        {
            // If several rows match, FirstOrDefault returns just one of them.
            return WorkingUnit.GetDb().GetTable<EnderecoDeEstoque>().FirstOrDefault(e => e.IdItem == idItemDeEstoque && e.IdLocal == idLocalDeArmazenagem);
        }

        public EnderecoDeEstoque Salva(EnderecoDeEstoque enderecoDeEstoque)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, enderecoDeEstoque);
            // Grava only stages the entity, so this call is what writes it. The same instance
            // passed in is returned.
            db.SubmitChanges();
            return enderecoDeEstoque;
        }
    }
}
