/*
 * Reads, saves and deletes packing technical sheets with their items. A read takes the sheets and
 * their items in two queries and joins them in memory. A save of a new sheet writes it at once to
 * learn its id, then queues item inserts, updates and deletes. Deleting only queues rows, so the
 * caller's SubmitChanges completes it.
 */
using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FichaTecnicaPackingRepository : RepositoryBase, IFichaTecnicaPackingRepository
    {
        /// <summary>
        /// Null when there is no such technical sheet.
        /// </summary>
        public FichaTecnicaPackingBO ConsultaFicha(int idFichaTecnicaPacking)
        {
            // A one-id list holds at most that sheet, so FirstOrDefault yields null when it is
            // missing.
            return ListaFichas(new[] { idFichaTecnicaPacking }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the sheets with their items.
        /// </summary>
        public void ExcluiFichas(IEnumerable<int> listaIds)
        {
            var ids = listaIds.ToList();
            // Items are queued for delete before their sheets; nothing is submitted here.
            Db.GetTable<ItemDeFichaTecnicaPackingEntity>().DeleteAllOnSubmit(Db.GetTable<ItemDeFichaTecnicaPackingEntity>().Where(i => ids.Contains(i.IdFichaTecnica)).ToList());
            Db.GetTable<FichaTecnicaPackingEntity>().DeleteAllOnSubmit(Db.GetTable<FichaTecnicaPackingEntity>().Where(f => ids.Contains(f.Id)).ToList());
        }

        public List<FichaTecnicaPackingBO> ListaFichas(IEnumerable<int> listaIds)
        {
            var ids = listaIds.ToList();
            // Sheets come ordered by description and items by id; an id with no sheet is simply
            // absent from the result.
            var fichas = Db.GetTable<FichaTecnicaPackingEntity>().Where(f => ids.Contains(f.Id)).OrderBy(f => f.Descricao)
                           .Select(f => new FichaTecnicaPackingBO { Id = f.Id, TimeStamp = f.TimeStamp, Descricao = f.Descricao, PesoLiquido = f.PesoLiquido, IdProduto = f.IdProduto }).ToList();
            var itens = Db.GetTable<ItemDeFichaTecnicaPackingEntity>().Where(i => ids.Contains(i.IdFichaTecnica)).OrderBy(i => i.Id)
                          .Select(i => new FichaTecnicaPackingBO.Item { Id = i.Id, TimeStamp = i.TimeStamp, IdFichaTecnica = i.IdFichaTecnica, IdItemDeEstoque = i.IdItemDeEstoque, Quantidade = i.Quantidade }).ToList().ToLookup(i => i.IdFichaTecnica);
            // A sheet with no items finds an empty group in the lookup, so nothing is added to its
            // list.
            foreach (var ficha in fichas) ficha.Itens.AddRange(itens[ficha.Id]);
            return fichas;
        }

        /// <summary>
        /// Queues the sheet and its items; items no longer on the sheet are deleted. A new sheet is
        /// written first, so its items receive its id.
        /// </summary>
        public void SalvaFicha(FichaTecnicaPackingBO fichaBO)
        {
            var table = Db.GetTable<FichaTecnicaPackingEntity>();
            FichaTecnicaPackingEntity entity;
            if (fichaBO.Id == 0)
            {
                entity = new FichaTecnicaPackingEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(f => f.Id == fichaBO.Id);
                if (entity == null) throw new Exception("Ficha técnica não encontrada!");
                // The time stamp is copied only for a stored sheet.
                Copia(fichaBO.TimeStamp, entity.TimeStamp);
            }
            entity.Descricao = fichaBO.Descricao;
            entity.PesoLiquido = fichaBO.PesoLiquido;
            entity.IdProduto = fichaBO.IdProduto;
            entity.PropertyChanged += fichaBO.EntityChanged;
            // Only a new sheet is submitted here, which gives it the id its items need; changes to
            // a stored sheet wait for the caller.
            if (fichaBO.Id == 0) Db.SubmitChanges();

            var itens = Db.GetTable<ItemDeFichaTecnicaPackingEntity>();
            // Zero ids are left out, so a new item never counts as a stored one.
            var idsMantidos = fichaBO.Itens.Where(i => i.Id != 0).Select(i => i.Id).ToList();
            var gravados = itens.Where(i => i.IdFichaTecnica == entity.Id).ToList();
            // Stored items missing from the BO are deleted.
            itens.DeleteAllOnSubmit(gravados.Where(i => !idsMantidos.Contains(i.Id)));
            foreach (var item in fichaBO.Itens)
            {
                // An item with id 0, or with an id not stored on this sheet, gets a new row.
                var itemEntity = gravados.FirstOrDefault(i => i.Id == item.Id && item.Id != 0);
                if (itemEntity == null)
                {
                    itemEntity = new ItemDeFichaTecnicaPackingEntity();
                    itens.InsertOnSubmit(itemEntity);
                }
                itemEntity.IdFichaTecnica = entity.Id;
                itemEntity.IdItemDeEstoque = item.IdItemDeEstoque;
                itemEntity.Quantidade = item.Quantidade;
                itemEntity.PropertyChanged += item.EntityChanged;
            }
        }
    }
}
