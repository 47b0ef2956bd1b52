/*
 * Reads, inserts, updates and deletes stock transfer rows. The write methods only queue work on
 * the shared context, for the caller's SubmitChanges. Salva inserts when the BO's Id is 0 and
 * otherwise loads the tracked row. Both paths copy every field and subscribe the BO to the
 * entity's changes.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stock transfers between storage locations; their stock movements have the origin
    /// "Transferência" and are kept by the stock movement repository.
    /// </summary>
    public class TransferenciaDeEstoqueRepository : RepositoryBase, ITransferenciaDeEstoqueRepository
    {
        /// <summary>
        /// Null when there is no such transfer.
        /// </summary>
        public TransferenciaDeEstoqueBO Consulta(int id)
        {
            return (from t in Db.GetTable<TransferenciaDeEstoqueEntity>()
                    where t.Id == id
                    select new TransferenciaDeEstoqueBO
                    {
                        Id = t.Id,
                        TimeStamp = t.TimeStamp,
                        DataReferencia = t.DataReferencia,
                        IdLocalDeOrigem = t.IdLocalDeOrigem,
                        IdLocalDeDestino = t.IdLocalDeDestino,
                        IdItemDeEstoque = t.IdItemDeEstoque,
                        IdLote = t.IdLote,
                        Quantidade = t.Quantidade,
                        NumeroDocumento = t.NumeroDocumento
                    }).FirstOrDefault();
        }

        public void Exclui(int idTransferencia)
        {
            var table = Db.GetTable<TransferenciaDeEstoqueEntity>();
            var entity = table.FirstOrDefault(t => t.Id == idTransferencia);
            // A missing id throws rather than doing nothing.
            if (entity == null) throw new Exception("Transferência não encontrada!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(TransferenciaDeEstoqueBO bo)
        {
            var table = Db.GetTable<TransferenciaDeEstoqueEntity>();
            TransferenciaDeEstoqueEntity entity;

            if (bo.Id == 0)
            {
                entity = new TransferenciaDeEstoqueEntity();
                // It is fine to queue the entity before its fields are set, because nothing is
                // written until submit.
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(t => t.Id == bo.Id);
                // An Id that no longer exists fails instead of silently becoming an insert.
                if (entity == null) throw new Exception("Transferência não encontrada!");
            }
            entity.DataReferencia = bo.DataReferencia;
            entity.IdLocalDeOrigem = bo.IdLocalDeOrigem;
            entity.IdLocalDeDestino = bo.IdLocalDeDestino;
            entity.IdItemDeEstoque = bo.IdItemDeEstoque;
            entity.IdLote = bo.IdLote;
            entity.Quantidade = bo.Quantidade;
            entity.NumeroDocumento = bo.NumeroDocumento;
            Copia(bo.TimeStamp, entity.TimeStamp);
            // Subscribed on both paths, so the BO hears the changes the entity raises at submit.
            entity.PropertyChanged += bo.EntityChanged;
        }
    }
}
