/*
 * Reads feed batches by joining each batch row to its plan item, which supplies the stock item,
 * and then fills in ingredients and destinations with one extra query each over all the batches
 * found. CriaPool loads chosen batches into a dictionary that ConsultaBatelada checks before it
 * queries; nothing else here reads or updates it. Writes go through the shared Db context and are
 * only queued, except that a new batch forces SubmitChanges so that its generated id can be given
 * to its child rows. SalvaBateladasDoPlano queues the deletions of the plan's dropped batches
 * before saving the rest, so the submit of the first new batch also carries those deletions.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Feed batches of the daily production plans, with their ingredients and destinations; the
    /// produced item is the plan item's. After CriaPool the look-ups by id answer from memory.
    /// Saving queues the writes; the caller submits.
    /// </summary>
    public class BateladaDeRacaoRepository : RepositoryBase, IBateladaDeRacaoRepository
    {
        /// <summary>
        /// Null until CriaPool runs. It holds the BOs as they were loaded then, and the saves and
        /// deletions below do not change it.
        /// </summary>
        private Dictionary<int, BateladaDeRacaoBO> pool;

        private IQueryable<BateladaDeRacaoBO> Query
        {
            get
            {
                // This is an inner join, so a batch whose plan item row is missing is not
                // returned. IdItemDeEstoque comes from the plan item, not from the batch row.
                return from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                       join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                       select new BateladaDeRacaoBO
                       {
                           Id = batelada.Id,
                           TimeStamp = batelada.TimeStamp,
                           NumeroDaBatelada = batelada.NumeroDaBatelada,
                           DataDeProducao = batelada.DataDeProducao,
                           IdItemDeEstoque = itemDoPlano.IdItemDeEstoque,
                           IdItemDePlanoDeProducao = batelada.IdItemDePlanoDeProducao,
                           QuantidadeAProduzir = batelada.QuantidadeAProduzir,
                           QuantidadeProduzida = batelada.QuantidadeProduzida,
                           Observacoes = batelada.Observacoes,
                           IdLocalDeArmazenagem = batelada.IdLocalDeArmazenagem,
                           IdUsuarioDaProducao = batelada.IdUsuarioDaProducao,
                           DataEHoraDaProducao = batelada.DataEHoraDaProducao
                       };
            }
        }

        /// <summary>
        /// A pool hit returns the pooled instance itself. A miss, or having no pool, queries the
        /// database with the children loaded, giving null when the id does not exist.
        /// </summary>
        public BateladaDeRacaoBO ConsultaBatelada(int idOrigem)
        {
            if (pool != null && pool.ContainsKey(idOrigem)) return pool[idOrigem];
            return lista(Query.Where(b => b.Id == idOrigem)).FirstOrDefault();
        }

        public void CriaPool(IEnumerable<int> idsDeBateladas)
        {
            // Replaces any earlier pool. Repeated ids in the argument only feed a Contains filter,
            // so each batch appears once.
            pool = ListaBateladas(idsDeBateladas).ToDictionary(b => b.Id);
        }

        /// <summary>
        /// Deletes the batches with their ingredients and destinations.
        /// </summary>
        public void ExcluiBateladas(IEnumerable<int> idsDasBateladas)
        {
            // Materialized once, so the enumerable is read a single time and the list can go into
            // the SQL IN filters below.
            var ids = idsDasBateladas.ToList();
            // With no ids, nothing is queried or queued.
            if (!ids.Any()) return;
            // Rows are loaded now and their deletion is queued; ingredients and destinations are
            // queued before the batches that own them.
            var ingredientes = Db.GetTable<IngredienteDeBateladaDeRacaoEntity>();
            ingredientes.DeleteAllOnSubmit(ingredientes.Where(i => ids.Contains(i.IdBatelada)).ToList());
            var destinos = Db.GetTable<DestinoDeBateladaDeRacaoEntity>();
            destinos.DeleteAllOnSubmit(destinos.Where(d => ids.Contains(d.IdBatelada)).ToList());
            var table = Db.GetTable<BateladaDeRacaoEntity>();
            table.DeleteAllOnSubmit(table.Where(b => ids.Contains(b.Id)).ToList());
        }

        public List<BateladaDeRacaoBO> ListaBateladas(IEnumerable<int> idBatelada)
        {
            var ids = idBatelada.ToList();
            // The result follows lista's date and number order, not the order of the ids given.
            return lista(Query.Where(b => ids.Contains(b.Id)));
        }

        public List<BateladaDeRacaoBO> ListaBateladasDaData(DateTime dataDeProducao)
        {
            // This is a half-open day range: for a value at 15:30, inicio is that day's midnight
            // and fim the next midnight, so every batch of that calendar day matches whatever its
            // time part.
            var inicio = dataDeProducao.Date;
            var fim = inicio.AddDays(1);
            return lista(Query.Where(b => b.DataDeProducao >= inicio && b.DataDeProducao < fim));
        }

        public List<BateladaDeRacaoBO> ListaBateladasDoPlano(int idPlano)
        {
            // Two round trips: the plan's item ids first, then the batches of those items.
            var idsDosItens = Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>().Where(i => i.IdPlano == idPlano).Select(i => i.Id).ToList();
            return lista(Query.Where(b => idsDosItens.Contains(b.IdItemDePlanoDeProducao)));
        }

        /// <summary>
        /// Queues the batch and makes its ingredients and destinations exactly those of the BO; a
        /// new batch is written first, so its children receive its id.
        /// </summary>
        public void SalvaBatelada(BateladaDeRacaoBO batelada)
        {
            var table = Db.GetTable<BateladaDeRacaoEntity>();
            BateladaDeRacaoEntity entity;
            // A new batch is inserted and submitted at once. This submit also sends every change
            // already queued on the same context.
            if (batelada.Id == 0)
            {
                entity = new BateladaDeRacaoEntity(); adapta(batelada, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += batelada.EntityChanged;
                Db.SubmitChanges();
            }
            else
            {
                // An existing batch must still be in the table, or the save stops with an
                // exception before any child row is touched.
                entity = table.FirstOrDefault(b => b.Id == batelada.Id);
                if (entity == null) throw new Exception("Batelada de ração não encontrada!");
                adapta(batelada, entity);
                entity.PropertyChanged += batelada.EntityChanged;
            }
            // For a new batch, this is the id generated by the submit above.
            var idBatelada = entity.Id;

            var ingredientes = Db.GetTable<IngredienteDeBateladaDeRacaoEntity>();
            // Stored ingredients whose id is not among the BO's are queued for deletion. BO
            // ingredients with id 0 never match a stored row, so they become inserts.
            var ingredientesGravados = ingredientes.Where(i => i.IdBatelada == idBatelada).ToList();
            var idsIngredientes = batelada.Ingredientes.Select(i => i.Id).ToList();
            ingredientes.DeleteAllOnSubmit(ingredientesGravados.Where(i => !idsIngredientes.Contains(i.Id)));
            foreach (var ingrediente in batelada.Ingredientes)
            {
                // A nonzero id that is not one of this batch's stored rows also yields a new row.
                // For example, an ingredient with id 40 saved on a batch whose stored ingredients
                // are 12 and 13 is inserted as a new row.
                var entityIngrediente = ingrediente.Id == 0 ? null : ingredientesGravados.FirstOrDefault(i => i.Id == ingrediente.Id);
                if (entityIngrediente == null) { entityIngrediente = new IngredienteDeBateladaDeRacaoEntity(); ingredientes.InsertOnSubmit(entityIngrediente); }
                entityIngrediente.IdBatelada = idBatelada;
                entityIngrediente.IdProduto = ingrediente.IdProduto;
                entityIngrediente.Quantidade = ingrediente.Quantidade;
                entityIngrediente.Tolerancia = ingrediente.Tolerancia;
                Copia(ingrediente.TimeStamp, entityIngrediente.TimeStamp);
                entityIngrediente.PropertyChanged += ingrediente.EntityChanged;
            }

            var destinos = Db.GetTable<DestinoDeBateladaDeRacaoEntity>();
            // Destinations follow the same rule as ingredients: stored rows missing from the BO
            // are deleted, and the rest are updated or inserted.
            var destinosGravados = destinos.Where(d => d.IdBatelada == idBatelada).ToList();
            var idsDestinos = batelada.Destinos.Select(d => d.Id).ToList();
            destinos.DeleteAllOnSubmit(destinosGravados.Where(d => !idsDestinos.Contains(d.Id)));
            foreach (var destino in batelada.Destinos)
            {
                var entityDestino = destino.Id == 0 ? null : destinosGravados.FirstOrDefault(d => d.Id == destino.Id);
                if (entityDestino == null) { entityDestino = new DestinoDeBateladaDeRacaoEntity(); destinos.InsertOnSubmit(entityDestino); }
                entityDestino.IdBatelada = idBatelada;
                entityDestino.IdItemDePedido = destino.IdItemDePedido;
                entityDestino.Quantidade = destino.Quantidade;
                Copia(destino.TimeStamp, entityDestino.TimeStamp);
                entityDestino.PropertyChanged += destino.EntityChanged;
            }
        }

        /// <summary>
        /// The given batches are all the plan keeps: they are saved, and the plan's other batches
        /// are deleted.
        /// </summary>
        public void SalvaBateladasDoPlano(int idPlano, IEnumerable<BateladaDeRacaoBO> bateladasAInserirOuExcluir)
        {
            var bateladas = bateladasAInserirOuExcluir.ToList();
            // Only batches with an id above zero keep a stored batch from being deleted; new ones
            // have id 0.
            var idsMantidos = bateladas.Where(b => b.Id > 0).Select(b => b.Id).ToList();
            var idsDosItens = Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>().Where(i => i.IdPlano == idPlano).Select(i => i.Id).ToList();
            // For example, a plan with stored batches 5, 6 and 7, saved with batch 5 and one new
            // batch, queues the deletion of 6 and 7, updates 5 and inserts the new one.
            var idsExcluidos = Db.GetTable<BateladaDeRacaoEntity>().Where(b => idsDosItens.Contains(b.IdItemDePlanoDeProducao) && !idsMantidos.Contains(b.Id))
                .Select(b => b.Id).ToList();
            // Deletions are queued first, so the immediate submit of a new batch in SalvaBatelada
            // also sends them.
            ExcluiBateladas(idsExcluidos);
            foreach (var batelada in bateladas) SalvaBatelada(batelada);
        }

        /// <summary>
        /// The batches of the query in plan order, each with its ingredients and destinations.
        /// </summary>
        private List<BateladaDeRacaoBO> lista(IQueryable<BateladaDeRacaoBO> query)
        {
            // Id breaks ties between batches with the same date and number, so the order is
            // stable.
            var bateladas = query.OrderBy(b => b.DataDeProducao).ThenBy(b => b.NumeroDaBatelada).ThenBy(b => b.Id).ToList();
            // With no batches, the two child queries are skipped.
            if (!bateladas.Any()) return bateladas;
            var ids = bateladas.Select(b => b.Id).ToList();

            // Children are fetched for all batches with one query each and grouped in memory. The
            // lookup yields an empty sequence for a batch that has none, so that batch gets no
            // entries.
            var ingredientes = Db.GetTable<IngredienteDeBateladaDeRacaoEntity>().Where(i => ids.Contains(i.IdBatelada)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdBatelada);
            var destinos = Db.GetTable<DestinoDeBateladaDeRacaoEntity>().Where(d => ids.Contains(d.IdBatelada)).OrderBy(d => d.Id).ToList().ToLookup(d => d.IdBatelada);
            foreach (var batelada in bateladas)
            {
                batelada.Ingredientes.AddRange(ingredientes[batelada.Id].Select(i => new BateladaDeRacaoBO.Ingrediente
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdProduto = i.IdProduto,
                    Quantidade = i.Quantidade,
                    Tolerancia = i.Tolerancia
                }));
                batelada.Destinos.AddRange(destinos[batelada.Id].Select(d => new BateladaDeRacaoBO.Destino
                {
                    Id = d.Id,
                    TimeStamp = d.TimeStamp,
                    IdItemDePedido = d.IdItemDePedido,
                    Quantidade = d.Quantidade
                }));
            }
            return bateladas;
        }

        /// <summary>
        /// Copies every stored column except Id. IdItemDeEstoque is left out, as Query reads it
        /// from the plan item.
        /// </summary>
        private void adapta(BateladaDeRacaoBO bo, BateladaDeRacaoEntity entity)
        {
            entity.NumeroDaBatelada = bo.NumeroDaBatelada;
            entity.DataDeProducao = bo.DataDeProducao;
            entity.IdItemDePlanoDeProducao = bo.IdItemDePlanoDeProducao;
            entity.QuantidadeAProduzir = bo.QuantidadeAProduzir;
            entity.QuantidadeProduzida = bo.QuantidadeProduzida;
            entity.Observacoes = bo.Observacoes;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdUsuarioDaProducao = bo.IdUsuarioDaProducao;
            entity.DataEHoraDaProducao = bo.DataEHoraDaProducao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
