/*
 * Stores and queries deliveries against purchase-order items. IdOrigem only has meaning together
 * with Origem: under the note-item code it holds an inbound note item's Id, and under the
 * freight-bill code it holds a freight bill's Id. Every lookup or delete by origin therefore
 * filters on both columns. Listings either compose onto the Query projection or first gather the
 * item Ids they need, and the totals method sums deliveries per order item inside one query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Deliveries against purchase order items, each made by an inbound note's item or by a
    /// freight bill (Origem by OrigemDeEntregaDeCompraVO). Saving queues the writes; the caller
    /// submits.
    /// </summary>
    public class EntregaDeCompraRepository : RepositoryBase, IEntregaDeCompraRepository
    {
        /// <summary>
        /// These origin codes are read once from the constants when the type is initialised, and
        /// the queries below compare them with the Origem column.
        /// </summary>
        private static readonly int origemItemDeNota = Constants.VO.OrigemDeEntregaDeCompraVO.ItemDeNotaFiscalDeEntrada.Codigo;
        private static readonly int origemConhecimento = Constants.VO.OrigemDeEntregaDeCompraVO.ConhecimentoDeTransporte.Codigo;

        /// <summary>
        /// Each access builds a new query that has not run yet. The Where and OrderBy calls that
        /// callers add are composed onto it, and everything runs together at ToList.
        /// </summary>
        private IQueryable<EntregaDeCompraBO> Query
        {
            get
            {
                return from entrega in Db.GetTable<EntregaDeCompraEntity>()
                       select new EntregaDeCompraBO
                       {
                           Id = entrega.Id,
                           TimeStamp = entrega.TimeStamp,
                           IdItemDeOrdemDeCompra = entrega.IdItemDeOrdemDeCompra,
                           Origem = entrega.Origem,
                           IdOrigem = entrega.IdOrigem,
                           Quantidade = entrega.Quantidade,
                           PrecoUnitario = entrega.PrecoUnitario,
                           MesDeReferencia = entrega.MesDeReferencia
                       };
            }
        }

        /// <summary>
        /// Loads the note's item Ids into memory so the next query can test IdOrigem against them
        /// with Contains. A note without items gives an empty list, which matches no delivery.
        /// </summary>
        private List<int> idsItensDaNota(int idNota)
        {
            return Db.GetTable<ItemDeNotaFiscalDeCompraEntity>().Where(i => i.IdNota == idNota).Select(i => i.Id).ToList();
        }

        public void ExcluiEntregasDaNota(int idNota)
        {
            var idsItens = idsItensDaNota(idNota);
            var table = Db.GetTable<EntregaDeCompraEntity>();
            // Both conditions are needed because an item Id and a freight-bill Id can be the same
            // number, and the Origem check keeps a freight bill's deliveries from being deleted
            // along with a note's.
            table.DeleteAllOnSubmit(table.Where(e => e.Origem == origemItemDeNota && idsItens.Contains(e.IdOrigem)).ToList());
        }

        public void ExcluiEntregasDoConhecimentoDeTransporte(int idConhecimento)
        {
            var table = Db.GetTable<EntregaDeCompraEntity>();
            table.DeleteAllOnSubmit(table.Where(e => e.Origem == origemConhecimento && e.IdOrigem == idConhecimento).ToList());
        }

        public List<EntregaDeCompraBO> ListaEntregasDeItensDeOrdensDeCompras(IEnumerable<int> idsItensDeOrdense)
        {
            // The caller's sequence is enumerated once into a list so it can be used in Contains.
            // Deliveries of any origin for those items come back ordered by delivery Id.
            var ids = idsItensDeOrdense.ToList();
            return Query.Where(e => ids.Contains(e.IdItemDeOrdemDeCompra)).OrderBy(e => e.Id).ToList();
        }

        public List<EntregaDeCompraBO> ListaEntregasDeNotaFiscalDeCompra(int id)
        {
            var idsItens = idsItensDaNota(id);
            return Query.Where(e => e.Origem == origemItemDeNota && idsItens.Contains(e.IdOrigem)).OrderBy(e => e.Id).ToList();
        }

        public List<EntregaDeCompraBO> ListaEntregasDeOrdemDeCompra(int id)
        {
            // Collects the Ids of the order's items and hands them to the per-item listing, so the
            // result is every delivery against any item of the order.
            var idsItens = Db.GetTable<ItemDeOrdemDeCompraEntity>().Where(i => i.IdOrdem == id).Select(i => i.Id).ToList();
            return ListaEntregasDeItensDeOrdensDeCompras(idsItens);
        }

        /// <summary>
        /// For each order item, the quantity ordered and the sum delivered by every origin.
        /// </summary>
        public List<TotalEntreguePorItemDeOrdemDeCompraDTO> ListaTotaisEntreguesPorItemDeOrdem(IEnumerable<int> idsItensDeOrdem)
        {
            var ids = idsItensDeOrdem.ToList();
            var entregas = Db.GetTable<EntregaDeCompraEntity>();
            return (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                    where ids.Contains(item.Id)
                    orderby item.Id
                    select new TotalEntreguePorItemDeOrdemDeCompraDTO
                    {
                        IdItemDeOrdem = item.Id,
                        QuantidadePedida = item.Quantidade,
                        QuantidadeEntregue = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)e.Quantidade) ?? 0m
                    }).ToList();
        }

        public void Salva(EntregaDeCompraBO entrega)
        {
            var table = Db.GetTable<EntregaDeCompraEntity>();
            EntregaDeCompraEntity entity;
            if (entrega.Id == 0)
            {
                entity = new EntregaDeCompraEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // A non-zero Id that matches no row throws instead of inserting.
                entity = table.FirstOrDefault(e => e.Id == entrega.Id);
                if (entity == null) throw new Exception("Entrega de compra não encontrada!");
            }
            entity.IdItemDeOrdemDeCompra = entrega.IdItemDeOrdemDeCompra;
            entity.Origem = entrega.Origem;
            entity.IdOrigem = entrega.IdOrigem;
            entity.Quantidade = entrega.Quantidade;
            entity.PrecoUnitario = entrega.PrecoUnitario;
            entity.MesDeReferencia = entrega.MesDeReferencia;
            // Copia runs for new and existing deliveries alike. The handler is attached after all
            // assignments, so these assignments are not reported to the business object.
            Copia(entrega.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += entrega.EntityChanged;
        }
    }
}
