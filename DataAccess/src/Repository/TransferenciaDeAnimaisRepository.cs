using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Animal transfers: each links the exit movement at the origin to the entry movement at the
    /// destination. The movements are saved (and submitted) before the transfer.
    /// </summary>
    public class TransferenciaDeAnimaisRepository : RepositoryBase, ITransferenciaDeAnimaisRepository
    {
        /// <summary>
        /// The transfer without its movements; null when there is none.
        /// </summary>
        public TransferenciaDeAnimaisBO ConsultaTransferencia(int id)
        {
            return (from t in Db.GetTable<TransferenciaDeAnimaisEntity>()
                    where t.Id == id
                    select new TransferenciaDeAnimaisBO
                    {
                        Id = t.Id,
                        TimeStamp = t.TimeStamp,
                        IdMovimentoDeOrigem = t.IdMovimentoDeOrigem,
                        IdMovimentoDeDestino = t.IdMovimentoDeDestino,
                        IdPesagemVacinacao = t.IdPesagemVacinacao
                    }).FirstOrDefault();
        }

        public void ExcluiTransferencias(IEnumerable<int> idsDasTransferencias)
        {
            var ids = idsDasTransferencias.Distinct().ToList();
            var table = Db.GetTable<TransferenciaDeAnimaisEntity>();
            table.DeleteAllOnSubmit(table.Where(t => ids.Contains(t.Id)).ToList());
        }

        public void ExcluiTransferenciasRelacionadasAPesagemVacinacao(int idPesagemVacinacao)
        {
            var table = Db.GetTable<TransferenciaDeAnimaisEntity>();
            table.DeleteAllOnSubmit(table.Where(t => t.IdPesagemVacinacao == idPesagemVacinacao).ToList());
        }

        /// <summary>
        /// The movement ids are taken from the attached movements when they are present, since
        /// those get their Ids only when they are inserted.
        /// </summary>
        public void SalvaTransferencia(TransferenciaDeAnimaisBO bo)
        {
            if (bo.MovimentoDeOrigem != null) bo.IdMovimentoDeOrigem = bo.MovimentoDeOrigem.Id;
            if (bo.MovimentoDeDestino != null) bo.IdMovimentoDeDestino = bo.MovimentoDeDestino.Id;

            var table = Db.GetTable<TransferenciaDeAnimaisEntity>();
            TransferenciaDeAnimaisEntity entity;

            if (bo.Id == 0)
            {
                entity = new TransferenciaDeAnimaisEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(t => t.Id == bo.Id);
                if (entity == null) throw new Exception("Transferência não encontrada!");
            }
            entity.IdMovimentoDeOrigem = bo.IdMovimentoDeOrigem;
            entity.IdMovimentoDeDestino = bo.IdMovimentoDeDestino;
            entity.IdPesagemVacinacao = bo.IdPesagemVacinacao;
            Copia(bo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += bo.EntityChanged;
        }

        public void SalvaTransferencias(IEnumerable<TransferenciaDeAnimaisBO> transferencias)
        {
            foreach (var transferencia in transferencias) SalvaTransferencia(transferencia);
        }
    }
}
