/*
 * Saves and deletes QuebraTecnica rows by queuing the changes in the base's data context; the
 * caller's submit writes them. SalvaQuebraTecnica chooses insert or update by Id. On either path
 * adapta copies the date, stock item, storage place, lot, percentage, quantity and version from
 * the BO, and the BO is then subscribed to the entity's changes.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class QuebraTecnicaRepository : RepositoryBase, IQuebraTecnicaRepository
    {
        public void SalvaQuebraTecnica(QuebraTecnicaBO quebraTecnica)
        {
            var table = Db.GetTable<QuebraTecnicaEntity>();

            // Id 0 means a new row. Any other Id must match a stored row, or the call throws
            // before anything is queued for it.
            if (quebraTecnica.Id == 0)
            {
                var entity = new QuebraTecnicaEntity(); adapta(quebraTecnica, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += quebraTecnica.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(q => q.Id == quebraTecnica.Id);
                if (entity == null) throw new Exception("Quebra técnica não encontrada!");
                adapta(quebraTecnica, entity);
                entity.PropertyChanged += quebraTecnica.EntityChanged;
            }
        }

        /// <summary>
        /// Queues the deletes; they are written with the next submit.
        /// </summary>
        public void ExcluiQuebrasTecnicas(IEnumerable<int> idsQuebrasTecnicas)
        {
            var ids = idsQuebrasTecnicas.ToList();
            var table = Db.GetTable<QuebraTecnicaEntity>();
            table.DeleteAllOnSubmit(table.Where(q => ids.Contains(q.Id)).ToList());
        }

        private void adapta(QuebraTecnicaBO bo, QuebraTecnicaEntity entity)
        {
            entity.Data = bo.Data;
            entity.IdItemDeEstoque = bo.IdItemDeEstoque;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdLote = bo.IdLote;
            entity.Percentagem = bo.Percentagem;
            entity.Quantidade = bo.Quantidade;
            // The version is copied last. On an insert the entity's array may be null, in which
            // case nothing is copied.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
