/*
 * Handles livestock feed consumptions, each a header with head counts per animal class plus a set
 * of feed items. ListaConsumos loads the headers and all their items in two queries, then joins
 * them in memory. ConsultaConsumo and the deletion reuse the same id filtering. SalvaConsumo
 * writes a new header at once so its Id exists, then makes the stored items match the BO's items.
 * Everything after that is left for the caller's SubmitChanges. The items also stay bound to their
 * BOs, so later changes to Valor flow into the rows.
 */
using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Feed consumptions of the livestock places with their feeds. Saving queues the writes; the
    /// caller submits.
    /// </summary>
    public class ConsumoDeRacoesDaPecuariaRepository : RepositoryBase, IConsumoDeRacoesDaPecuariaRepository
    {
        /// <summary>
        /// The consumption of this id (the origin of its stock exits); null when there is none.
        /// </summary>
        public ConsumoDeRacoesDaPecuariaBO ConsultaConsumo(int idOrigem)
        {
            // Reuses ListaConsumos, so the single consumption arrives with its feeds already
            // attached.
            return ListaConsumos(new List<int> { idOrigem }).FirstOrDefault();
        }

        /// <summary>
        /// Queues the deletion of the consumptions with their feeds.
        /// </summary>
        public void ExcluiConsumos(IEnumerable<int> idsConsumos)
        {
            var ids = idsConsumos.ToList();
            var itens = Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>();
            // Feed items are queued for deletion before their headers. Ids with no rows are
            // ignored.
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdConsumoDeRacoes)).ToList());
            var consumos = Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>();
            consumos.DeleteAllOnSubmit(consumos.Where(c => ids.Contains(c.Id)).ToList());
        }

        /// <summary>
        /// The consumptions of the given ids with their feeds, by date.
        /// </summary>
        public List<ConsumoDeRacoesDaPecuariaBO> ListaConsumos(IEnumerable<int> idsConsumos)
        {
            var ids = idsConsumos.ToList();
            // The rows are materialised before the Select, so the BO is built in memory. Order is
            // by reference date, and by Id when dates tie.
            var consumos = Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>().Where(c => ids.Contains(c.Id)).OrderBy(c => c.DataDeReferencia).ThenBy(c => c.Id).ToList()
                .Select(c => new ConsumoDeRacoesDaPecuariaBO
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    DataDeReferencia = c.DataDeReferencia,
                    IdLocalDePecuaria = c.IdLocalDePecuaria,
                    NumeroDeBezerros = c.NumeroDeBezerros,
                    NumeroDeBezerras = c.NumeroDeBezerras,
                    NumeroDeNovilhos = c.NumeroDeNovilhos,
                    NumeroDeNovilhas = c.NumeroDeNovilhas,
                    NumeroDeBois = c.NumeroDeBois,
                    NumeroDeVacas = c.NumeroDeVacas,
                    NumeroDeTouros = c.NumeroDeTouros
                }).ToList();
            // All feeds of the requested consumptions come in one query and are grouped by
            // consumption id, in Id order.
            var itens = Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>().Where(i => ids.Contains(i.IdConsumoDeRacoes)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdConsumoDeRacoes);
            // A lookup returns an empty sequence for a missing key, so a consumption without feeds
            // simply gets no items.
            foreach (var consumo in consumos)
                foreach (var i in itens[consumo.Id])
                    consumo.IncluiItem(new ConsumoDeRacoesDaPecuariaBO.Item
                    {
                        Id = i.Id,
                        TimeStamp = i.TimeStamp,
                        IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                        IdItemDeEstoque = i.IdItemDeEstoque,
                        ConsumoPorBezerro = i.ConsumoPorBezerro,
                        ConsumoPorBezerra = i.ConsumoPorBezerra,
                        ConsumoPorNovilho = i.ConsumoPorNovilho,
                        ConsumoPorNovilha = i.ConsumoPorNovilha,
                        ConsumoPorBoi = i.ConsumoPorBoi,
                        ConsumoPorVaca = i.ConsumoPorVaca,
                        ConsumoPorTouro = i.ConsumoPorTouro,
                        Valor = i.Valor
                    });
            return consumos;
        }

        /// <summary>
        /// Queues the consumption and makes its feeds exactly those of the BO; a new consumption
        /// is written first, so its feeds receive its id.
        /// </summary>
        public void SalvaConsumo(ConsumoDeRacoesDaPecuariaBO bo)
        {
            var table = Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>();
            ConsumoDeRacoesDaPecuariaEntity entity;
            // A new header is copied, inserted and submitted right away, so entity.Id holds a real
            // value before the items use it. The submit also writes any other pending changes on
            // the context.
            if (bo.Id == 0)
            {
                entity = new ConsumoDeRacoesDaPecuariaEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == bo.Id);
                if (entity == null) throw new Exception("Consumo de rações não encontrado!");
                // An existing header is only updated here; it is written at the caller's
                // SubmitChanges.
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            var idConsumo = entity.Id;

            var itens = Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>();
            // The stored feeds of this consumption, loaded once and reused for matching the BO's
            // items below.
            var gravados = itens.Where(i => i.IdConsumoDeRacoes == idConsumo).ToList();
            var ids = bo.Itens.Select(i => i.Id).ToList();
            // Stored feeds whose Id is absent from the BO's items are queued for deletion.
            itens.DeleteAllOnSubmit(gravados.Where(i => !ids.Contains(i.Id)));
            foreach (var item in bo.Itens)
            {
                // An item with Id 0 gets a new row. So does an item with a non-zero Id that is not
                // among this consumption's stored feeds; no error is raised.
                var entityItem = item.Id == 0 ? null : gravados.FirstOrDefault(i => i.Id == item.Id);
                if (entityItem == null) { entityItem = new ItemDeConsumoDeRacoesDaPecuariaEntity(); itens.InsertOnSubmit(entityItem); }
                // Both the BO item and the row are given the header's Id.
                item.IdConsumoDeRacoes = idConsumo;
                entityItem.IdConsumoDeRacoes = idConsumo;
                entityItem.IdLocalDeArmazenagem = item.IdLocalDeArmazenagem;
                entityItem.IdItemDeEstoque = item.IdItemDeEstoque;
                entityItem.ConsumoPorBezerro = item.ConsumoPorBezerro;
                entityItem.ConsumoPorBezerra = item.ConsumoPorBezerra;
                entityItem.ConsumoPorNovilho = item.ConsumoPorNovilho;
                entityItem.ConsumoPorNovilha = item.ConsumoPorNovilha;
                entityItem.ConsumoPorBoi = item.ConsumoPorBoi;
                entityItem.ConsumoPorVaca = item.ConsumoPorVaca;
                entityItem.ConsumoPorTouro = item.ConsumoPorTouro;
                entityItem.Valor = item.Valor;
                entityItem.ConsumoTotal = item.ConsumoTotal;
                Copia(item.TimeStamp, entityItem.TimeStamp);
                entityItem.PropertyChanged += item.EntityChanged;
                // The value, set when the stock is lowered after the save, reaches the row at the next SubmitChanges.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(item.Valor)) entityItem.Valor = item.Valor; };
            }
        }

        /// <summary>
        /// Copies the header fields onto the row. Copia gets the TimeStamps for both new and
        /// existing headers.
        /// </summary>
        private void adapta(ConsumoDeRacoesDaPecuariaBO bo, ConsumoDeRacoesDaPecuariaEntity entity)
        {
            entity.DataDeReferencia = bo.DataDeReferencia;
            entity.IdLocalDePecuaria = bo.IdLocalDePecuaria;
            entity.NumeroDeBezerros = bo.NumeroDeBezerros;
            entity.NumeroDeBezerras = bo.NumeroDeBezerras;
            entity.NumeroDeNovilhos = bo.NumeroDeNovilhos;
            entity.NumeroDeNovilhas = bo.NumeroDeNovilhas;
            entity.NumeroDeBois = bo.NumeroDeBois;
            entity.NumeroDeVacas = bo.NumeroDeVacas;
            entity.NumeroDeTouros = bo.NumeroDeTouros;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
