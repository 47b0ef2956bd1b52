/*
 * Loads and stores a weighing/vaccination as four linked sets of rows: the header, its inputs
 * (stock items), its animal items and, for each animal, the quantity of each input. Consulta reads
 * them in Id order and builds the BO tree from them. Salva submits the header first, then the
 * inputs and items, so that every row has its generated Id before the quantity rows that point at
 * them are queued. Quantities are rebuilt from scratch on each save and matched to inputs by
 * position, while inputs and items are updated in place when their Id is found. Exclui and the
 * quantity writes of Salva wait for the caller's SubmitChanges.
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
    /// Weighings/vaccinations with their inputs, animals and the quantity of each input given to
    /// each animal. Saving queues the writes of the quantities; the caller submits.
    /// </summary>
    public class PesagemVacinacaoRepository : RepositoryBase, IPesagemVacinacaoRepository
    {
        /// <summary>
        /// The weighing/vaccination with its inputs, animals (with their codes) and quantities;
        /// null when there is none with this id.
        /// </summary>
        public PesagemVacinacaoBO Consulta(int idPesagemVacinacao)
        {
            // Header first; the child queries below run only when it exists.
            var pesagem = Db.GetTable<PesagemVacinacaoEntity>().Where(p => p.Id == idPesagemVacinacao)
                .Select(p => new PesagemVacinacaoBO
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    DataRealizacao = p.DataRealizacao,
                    IdLocalDePecuaria = p.IdLocalDePecuaria,
                    IdLocalDeArmazenagem = p.IdLocalDeArmazenagem
                }).FirstOrDefault();
            if (pesagem == null) return null;

            // Inputs are added in Id order, and Salva pairs each animal's j-th quantity with the
            // j-th input of the BO list, so the order in which they are added matters.
            pesagem.AdicionaInsumos(Db.GetTable<InsumoDePesagemVacinacaoEntity>().Where(i => i.IdPesagemVacinacao == idPesagemVacinacao).OrderBy(i => i.Id)
                .Select(i => new PesagemVacinacaoBO.Insumo { Id = i.Id, TimeStamp = i.TimeStamp, IdItemDeEstoque = i.IdItemDeEstoque }).ToList());

            // Left join: an item whose animal row is missing still comes back, with no animal
            // codes.
            var itens = (from item in Db.GetTable<ItemDePesagemVacinacaoEntity>()
                         where item.IdPesagemVacinacao == idPesagemVacinacao
                         join animal in Db.GetTable<AnimalEntity>() on item.IdAnimal equals animal.Id into animais
                         from animal in animais.DefaultIfEmpty()
                         orderby item.Id
                         select new { item, animal.Codigo, animal.CodigoAntigo }).ToList();
            // All quantities of the weighing are fetched in one query and grouped by item Id in
            // memory. Indexing the lookup with an item that has none yields an empty sequence
            // rather than an error, so every animal gets a quantity list, possibly empty.
            var subItens = Db.GetTable<SubItemDePesagemVacinacaoEntity>().Where(s => s.IdPesagemVacinacao == idPesagemVacinacao).OrderBy(s => s.Id).ToList()
                .ToLookup(s => s.IdItemDePesagemVacinacao);
            foreach (var i in itens)
            {
                var item = new PesagemVacinacaoBO.Item
                {
                    Id = i.item.Id,
                    TimeStamp = i.item.TimeStamp,
                    IdAnimal = i.item.IdAnimal,
                    IdLocalDeDestino = i.item.IdLocalDeDestino,
                    Peso = i.item.Peso,
                    NomeDoTouro = i.item.NomeDoTouro,
                    CodigoAnimal = i.Codigo,
                    CodigoAntigo = i.CodigoAntigo
                };
                // The item is attached to the weighing before its quantities are added to it.
                pesagem.AdicionaItem(item);
                // Quantities keep the Id order of their rows, which is the position Salva later
                // reads them by.
                item.AdicionaSubItens(subItens[i.item.Id].Select(s => new PesagemVacinacaoBO.SubItem
                {
                    Id = s.Id,
                    TimeStamp = s.TimeStamp,
                    IdPesagemVacinacao = s.IdPesagemVacinacao,
                    IdItemDePesagemVacinacao = s.IdItemDePesagemVacinacao,
                    IdInsumoDePesagemVacinacao = s.IdInsumoDePesagemVacinacao,
                    Quantidade = s.Quantidade
                }).ToList());
            }
            return pesagem;
        }

        /// <summary>
        /// Queues the deletion of the weighing/vaccination with its inputs, animals and
        /// quantities.
        /// </summary>
        public void Exclui(int idPesagemVacinacao)
        {
            // Rows are queued from the children up: quantities, items, inputs, then the header. An
            // Id with no rows queues nothing and raises no error.
            var subItens = Db.GetTable<SubItemDePesagemVacinacaoEntity>();
            subItens.DeleteAllOnSubmit(subItens.Where(s => s.IdPesagemVacinacao == idPesagemVacinacao).ToList());
            var itens = Db.GetTable<ItemDePesagemVacinacaoEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdPesagemVacinacao == idPesagemVacinacao).ToList());
            var insumos = Db.GetTable<InsumoDePesagemVacinacaoEntity>();
            insumos.DeleteAllOnSubmit(insumos.Where(i => i.IdPesagemVacinacao == idPesagemVacinacao).ToList());
            var pesagens = Db.GetTable<PesagemVacinacaoEntity>();
            pesagens.DeleteAllOnSubmit(pesagens.Where(p => p.Id == idPesagemVacinacao).ToList());
        }

        /// <summary>
        /// Writes the weighing/vaccination, its inputs and its animals at once (so each has its
        /// id), making them exactly those of the BO, then queues the quantities anew: the j-th
        /// quantity of an animal is of the j-th input.
        /// </summary>
        public void Salva(PesagemVacinacaoBO pesagemVacinacao)
        {
            var pesagens = Db.GetTable<PesagemVacinacaoEntity>();
            PesagemVacinacaoEntity entity;
            // Id 0 means a new header. Any other Id must exist, or the save stops before anything
            // is written.
            if (pesagemVacinacao.Id == 0)
            {
                entity = new PesagemVacinacaoEntity();
                pesagens.InsertOnSubmit(entity);
            }
            else
            {
                entity = pesagens.FirstOrDefault(p => p.Id == pesagemVacinacao.Id);
                if (entity == null) throw new Exception("Pesagem/vacinação não encontrada!");
                Copia(pesagemVacinacao.TimeStamp, entity.TimeStamp);
            }
            entity.DataRealizacao = pesagemVacinacao.DataRealizacao;
            entity.IdLocalDePecuaria = pesagemVacinacao.IdLocalDePecuaria;
            entity.IdLocalDeArmazenagem = pesagemVacinacao.IdLocalDeArmazenagem;
            // Subscribed before the submit, so the BO's handler also receives any property change
            // the submit makes on the row.
            entity.PropertyChanged += pesagemVacinacao.EntityChanged;
            // First submit: a new header gets its generated Id here, and every child row below
            // needs that Id.
            Db.SubmitChanges();
            var idPesagem = entity.Id;

            var insumos = Db.GetTable<InsumoDePesagemVacinacaoEntity>();
            // Stored children are loaded before any deletion is queued, so they can be matched by
            // Id against the BO's lists.
            var insumosGravados = insumos.Where(i => i.IdPesagemVacinacao == idPesagem).ToList();
            var idsInsumos = pesagemVacinacao.Insumos.Select(i => i.Id).ToList();
            var itens = Db.GetTable<ItemDePesagemVacinacaoEntity>();
            var itensGravados = itens.Where(i => i.IdPesagemVacinacao == idPesagem).ToList();
            var idsItens = pesagemVacinacao.Itens.Select(i => i.Id).ToList();
            var subItens = Db.GetTable<SubItemDePesagemVacinacaoEntity>();
            // Every stored quantity is dropped, and the loop at the end recreates them from the
            // BO, so quantity rows never keep their Ids across a save.
            subItens.DeleteAllOnSubmit(subItens.Where(s => s.IdPesagemVacinacao == idPesagem).ToList());
            // Stored inputs and items whose Id is not in the BO are deleted. Example: stored
            // inputs 5 and 7, BO inputs with Ids 5 and 0: 7 is deleted, 5 is updated and a new row
            // is inserted.
            insumos.DeleteAllOnSubmit(insumosGravados.Where(i => !idsInsumos.Contains(i.Id)));
            itens.DeleteAllOnSubmit(itensGravados.Where(i => !idsItens.Contains(i.Id)));

            var entitiesInsumos = new List<InsumoDePesagemVacinacaoEntity>();
            foreach (var insumo in pesagemVacinacao.Insumos)
            {
                // A nonzero Id that is not among this weighing's stored inputs is treated like 0
                // and gets a new row instead of an error.
                var entityInsumo = insumo.Id == 0 ? null : insumosGravados.FirstOrDefault(i => i.Id == insumo.Id);
                if (entityInsumo == null) { entityInsumo = new InsumoDePesagemVacinacaoEntity(); insumos.InsertOnSubmit(entityInsumo); }
                insumo.IdPesagemVacinacao = idPesagem;
                entityInsumo.IdPesagemVacinacao = idPesagem;
                entityInsumo.IdItemDeEstoque = insumo.IdItemDeEstoque;
                Copia(insumo.TimeStamp, entityInsumo.TimeStamp);
                entityInsumo.PropertyChanged += insumo.EntityChanged;
                // Kept in BO order, so index j here is the j-th input of the BO.
                entitiesInsumos.Add(entityInsumo);
            }
            var entitiesItens = new List<ItemDePesagemVacinacaoEntity>();
            foreach (var item in pesagemVacinacao.Itens)
            {
                // Items follow the same rule as inputs, so entitiesItens[i] always stays aligned
                // with Itens[i].
                var entityItem = item.Id == 0 ? null : itensGravados.FirstOrDefault(i => i.Id == item.Id);
                if (entityItem == null) { entityItem = new ItemDePesagemVacinacaoEntity(); itens.InsertOnSubmit(entityItem); }
                item.IdPesagemVacinacao = idPesagem;
                entityItem.IdPesagemVacinacao = idPesagem;
                entityItem.IdAnimal = item.IdAnimal;
                entityItem.IdLocalDeDestino = item.IdLocalDeDestino;
                entityItem.Peso = item.Peso;
                entityItem.NomeDoTouro = item.NomeDoTouro;
                Copia(item.TimeStamp, entityItem.TimeStamp);
                entityItem.PropertyChanged += item.EntityChanged;
                entitiesItens.Add(entityItem);
            }
            // Second submit: new inputs and items get their Ids, and the queued deletions run,
            // before any quantity refers to them.
            Db.SubmitChanges();

            for (var i = 0; i < pesagemVacinacao.Itens.Count; i++)
            {
                var item = pesagemVacinacao.Itens[i];
                // Quantities are paired with inputs by position and cut at the shorter list.
                // Example: an animal with 3 quantities and 2 inputs writes 2 rows; one with 1
                // quantity and 2 inputs writes 1 row, for the first input only.
                for (var j = 0; j < item.SubItens.Count && j < entitiesInsumos.Count; j++)
                {
                    var subItem = item.SubItens[j];
                    // The BO quantity takes the same keys as its new row, so it matches what will
                    // be stored.
                    subItem.IdPesagemVacinacao = idPesagem;
                    subItem.IdItemDePesagemVacinacao = entitiesItens[i].Id;
                    subItem.IdInsumoDePesagemVacinacao = entitiesInsumos[j].Id;
                    var entitySubItem = new SubItemDePesagemVacinacaoEntity
                    {
                        IdPesagemVacinacao = idPesagem,
                        IdItemDePesagemVacinacao = entitiesItens[i].Id,
                        IdInsumoDePesagemVacinacao = entitiesInsumos[j].Id,
                        Quantidade = subItem.Quantidade
                    };
                    // Queued only: these rows reach the database at the caller's SubmitChanges.
                    subItens.InsertOnSubmit(entitySubItem);
                    entitySubItem.PropertyChanged += subItem.EntityChanged;
                }
            }
        }
    }
}
