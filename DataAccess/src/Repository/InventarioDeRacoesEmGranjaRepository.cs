/*
 * Persists a farm's monthly feed inventory as one header row plus item rows that point to it
 * through IdInventario. Consulta reads the header, then its items in Id order, into a BO. Exclui
 * queues the items and the header for deletion together. Salva copies the header, then matches the
 * BO's items against the stored rows by Id to insert, update or delete them. The handlers Salva
 * wires carry ids and values from the BOs to the rows after the call returns, so later changes can
 * still reach the rows at the next SubmitChanges.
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
    /// Monthly feed inventories of farms and their items. Saving queues the writes for the
    /// caller's SubmitChanges: a new inventory's Id reaches its items, and the rows still waiting
    /// to be inserted, through the change events when the inventory is inserted.
    /// </summary>
    public class InventarioDeRacoesEmGranjaRepository : RepositoryBase, IInventarioDeRacoesEmGranjaRepository
    {
        /// <summary>
        /// The inventory with its items; null when there is none.
        /// </summary>
        public InventarioDeRacoesEmGranjaBO Consulta(int idOrigem)
        {
            var inventario = (from i in Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                              where i.Id == idOrigem
                              select new InventarioDeRacoesEmGranjaBO
                              {
                                  Id = i.Id,
                                  TimeStamp = i.TimeStamp,
                                  IdGranja = i.IdGranja,
                                  IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                                  IdAnoAgricola = i.IdAnoAgricola,
                                  Ano = i.Ano,
                                  Mes = i.Mes
                              }).FirstOrDefault();
            // With no header, the item query is never run.
            if (inventario == null) return null;

            // Items are read by IdInventario in Id order and handed to the BO in one call.
            inventario.AdicionaItens((from i in Db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>()
                                      where i.IdInventario == idOrigem
                                      orderby i.Id
                                      select new InventarioDeRacoesEmGranjaBO.Item
                                      {
                                          Id = i.Id,
                                          TimeStamp = i.TimeStamp,
                                          IdInventario = i.IdInventario,
                                          IdItemDeEstoque = i.IdItemDeEstoque,
                                          Consumo = i.Consumo,
                                          Valor = i.Valor
                                      }).ToList());
            return inventario;
        }

        public void Exclui(int idInventario)
        {
            var table = Db.GetTable<InventarioDeRacoesEmGranjaEntity>();
            var entity = table.FirstOrDefault(i => i.Id == idInventario);
            if (entity == null) throw new Exception("Inventário não encontrado!");
            var itens = Db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>();
            // Item rows are queued for deletion along with the header, so both go in the same
            // SubmitChanges. If the inventory is missing, the exception comes before anything is
            // queued.
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdInventario == idInventario).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the inventory and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void Salva(InventarioDeRacoesEmGranjaBO inventariosDeRacoesEmGranjaBO)
        {
            var inventario = inventariosDeRacoesEmGranjaBO;
            var table = Db.GetTable<InventarioDeRacoesEmGranjaEntity>();
            InventarioDeRacoesEmGranjaEntity entity;

            // Id 0 is a new inventory, queued for insert; any other id must match a stored row.
            if (inventario.Id == 0)
            {
                entity = new InventarioDeRacoesEmGranjaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(i => i.Id == inventario.Id);
                if (entity == null) throw new Exception("Inventário não encontrado!");
            }
            entity.IdGranja = inventario.IdGranja;
            entity.IdLocalDeArmazenagem = inventario.IdLocalDeArmazenagem;
            entity.IdAnoAgricola = inventario.IdAnoAgricola;
            entity.Ano = inventario.Ano;
            entity.Mes = inventario.Mes;
            Copia(inventario.TimeStamp, entity.TimeStamp);
            // Ties the BO to its row's change events, the first link in the chain that takes a new
            // inventory's id to its items.
            entity.PropertyChanged += inventario.EntityChanged;

            var itens = Db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>();
            // The stored items, keyed by id; a new inventory has none, so the query is skipped.
            // Each matched item is removed below, so whatever is left at the end are stored rows
            // the BO no longer holds.
            var gravados = inventario.Id == 0 ? new Dictionary<int, ItemDeInventarioDeRacoesEmGranjaEntity>() : itens.Where(i => i.IdInventario == inventario.Id).ToDictionary(i => i.Id);

            foreach (var item in inventario.Itens)
            {
                // For a new inventory this is still 0; the handler below fills in the real id
                // later.
                item.IdInventario = inventario.Id;
                ItemDeInventarioDeRacoesEmGranjaEntity linha;
                // Item Id 0 is queued as a new row; any other id must be one of this inventory's
                // stored items.
                if (item.Id == 0)
                {
                    linha = new ItemDeInventarioDeRacoesEmGranjaEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // An id from another inventory throws. So does an id listed twice in the BO,
                    // since its first match was removed from gravados: with stored items 5 and 6
                    // and BO items 5, 5, the second 5 throws.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} do inventário não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                linha.IdInventario = item.IdInventario;
                linha.IdItemDeEstoque = item.IdItemDeEstoque;
                linha.Consumo = item.Consumo;
                linha.Valor = item.Valor;
                Copia(item.TimeStamp, linha.TimeStamp);

                // Locals for the handlers below, so each handler writes to this iteration's item
                // and row.
                var registro = linha;
                var itemDoInventario = item;
                // When the inventory's Id changes, both the item BO and its row take the new id.
                // These handlers are added on every Salva and never removed.
                inventario.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") { itemDoInventario.IdInventario = inventario.Id; registro.IdInventario = inventario.Id; } };
                // The item BO hears its own row's changes the same way.
                linha.PropertyChanged += item.EntityChanged;
                // The value, set when the stock is lowered after the save, reaches the row at the next SubmitChanges.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(item.Valor)) registro.Valor = itemDoInventario.Valor; };
            }

            // Stored rows matched by no BO item are deleted. Example: with stored 5, 6, 7 and BO
            // items 5, 7 plus one new item, 6 is deleted, 5 and 7 are updated and the new one is
            // inserted.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
