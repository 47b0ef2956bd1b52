/*
 * Reads and writes RPS batches. Query maps each stored row to a LoteDeRPSBO, and ConsultaLote
 * filters it by id. SalvaLote queues an insert for Id 0, or an update of the stored row, and
 * copies the fields through adapta.
 */
using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Batches of provisional service receipts (RPS).
    /// </summary>
    public class LoteDeRPSRepository : RepositoryBase, ILoteDeRPSRepository
    {
        private IQueryable<LoteDeRPSBO> Query
        {
            get
            {
                return from e in Db.GetTable<LoteDeRPSEntity>()
                       select new LoteDeRPSBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdEmpresa = e.IdEmpresa,
                           NumeroDoLote = e.NumeroDoLote,
                           DataRecebimento = e.DataRecebimento,
                           NumeroProtocolo = e.NumeroProtocolo,
                           Situacao = e.Situacao
                       };
            }
        }

        /// <summary>
        /// Null when there is no such lote de RPS.
        /// </summary>
        public LoteDeRPSBO ConsultaLote(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaLote(LoteDeRPSBO bo)
        {
            var table = Db.GetTable<LoteDeRPSEntity>();

            // Id 0 means not stored yet. Any other id must exist, or the method throws before
            // anything is queued.
            if (bo.Id == 0)
            {
                var entity = new LoteDeRPSEntity(); adapta(bo, entity);
                // Subscribed after adapta, so the copied values are not echoed back to the BO.
                // Only changes the entity reports later reach bo.EntityChanged.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de lote de RPS não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every field except Id, so an update never changes which row the entity is.
        /// </summary>
        private void adapta(LoteDeRPSBO bo, LoteDeRPSEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.NumeroDoLote = bo.NumeroDoLote;
            entity.DataRecebimento = bo.DataRecebimento;
            entity.NumeroProtocolo = bo.NumeroProtocolo;
            entity.Situacao = bo.Situacao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
