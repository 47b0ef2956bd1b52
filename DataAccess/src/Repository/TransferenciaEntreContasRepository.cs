/*
 * Reads, saves and deletes transfers between accounts, each linked to a financial movement at the
 * origin and one at the destination. Updates and deletes are only queued. A new transfer is
 * inserted and submitted at once, then hooked to the Id changes of its two movements, so each
 * movement's Id is written into both the BO and the tracked entity when the movement gets it.
 * adapta copies the shared fields on both paths.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Transfers between bank accounts.
    /// </summary>
    public class TransferenciaEntreContasRepository : RepositoryBase, ITransferenciaEntreContasRepository
    {
        private IQueryable<TransferenciaEntreContasBO> Query
        {
            get
            {
                return from e in Db.GetTable<TransferenciaEntreContasEntity>()
                       select new TransferenciaEntreContasBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Data = e.Data,
                           DataVencimento = e.DataVencimento,
                           Descricao = e.Descricao,
                           NumeroDoDocumento = e.NumeroDoDocumento,
                           Valor = e.Valor,
                           IdContaDeOrigem = e.IdContaDeOrigem,
                           IdContaDeDestino = e.IdContaDeDestino,
                           IdTipoDeTransferencia = e.IdTipoDeTransferencia,
                           IdMovimentacaoFinanceiraDeOrigem = e.IdMovimentacaoFinanceiraDeOrigem,
                           IdMovimentacaoFinanceiraDeDestino = e.IdMovimentacaoFinanceiraDeDestino
                       };
            }
        }

        /// <summary>
        /// Null when there is no such transferência entre contas.
        /// </summary>
        public TransferenciaEntreContasBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void ExcluiTransferencia(int id)
        {
            var table = Db.GetTable<TransferenciaEntreContasEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de transferência entre contas não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaTransferencia(TransferenciaEntreContasBO bo)
        {
            var table = Db.GetTable<TransferenciaEntreContasEntity>();

            if (bo.Id == 0)
            {
                // For a new transfer the movement ids may still be 0 here; the handlers below fill
                // them in later.
                var entity = new TransferenciaEntreContasEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
                // Written at once, so that its id reaches the movements saved after it; their ids,
                // given when they are saved, reach its row at the caller's SubmitChanges.
                Db.SubmitChanges();
                // Writing to the tracked entity gets the new id picked up at the next submit, and
                // writing to the BO lets callers see it. Only the "Id" property triggers this.
                // MovimentacaoFinanceiraDeOrigem must be set, or this line throws.
                bo.MovimentacaoFinanceiraDeOrigem.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") entity.IdMovimentacaoFinanceiraDeOrigem = bo.IdMovimentacaoFinanceiraDeOrigem = bo.MovimentacaoFinanceiraDeOrigem.Id; };
                // Same for the destination movement, which must also be set.
                bo.MovimentacaoFinanceiraDeDestino.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") entity.IdMovimentacaoFinanceiraDeDestino = bo.IdMovimentacaoFinanceiraDeDestino = bo.MovimentacaoFinanceiraDeDestino.Id; };
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // Update path: nothing is submitted and no movement handlers are attached, so the
                // movement ids in the BO must already be final.
                if (entity == null) throw new Exception("Registro de transferência entre contas não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        private void adapta(TransferenciaEntreContasBO bo, TransferenciaEntreContasEntity entity)
        {
            entity.Data = bo.Data;
            entity.DataVencimento = bo.DataVencimento;
            entity.Descricao = bo.Descricao;
            entity.NumeroDoDocumento = bo.NumeroDoDocumento;
            entity.Valor = bo.Valor;
            entity.IdContaDeOrigem = bo.IdContaDeOrigem;
            entity.IdContaDeDestino = bo.IdContaDeDestino;
            entity.IdTipoDeTransferencia = bo.IdTipoDeTransferencia;
            // On update these overwrite the entity's movement ids with whatever the BO holds at
            // that moment.
            entity.IdMovimentacaoFinanceiraDeOrigem = bo.IdMovimentacaoFinanceiraDeOrigem;
            entity.IdMovimentacaoFinanceiraDeDestino = bo.IdMovimentacaoFinanceiraDeDestino;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
