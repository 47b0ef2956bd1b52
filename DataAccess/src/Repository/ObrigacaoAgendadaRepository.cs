/*
 * Reads and stores the dated schedules of obligations per client. Query projects the stored rows
 * to ObrigacaoAgendadaBO for the two list methods. Both Salva overloads go through entidade, which
 * either queues a new row or loads the existing one and hands the caller's TimeStamp to Copia.
 * They then copy the fields and, through copiaDaObrigacao, the obligation's type and document
 * flag. The DTO overload writes at once, while the BO overload only queues and leaves
 * SubmitChanges to the caller.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Obrigacoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The due dates of the obligations for each client. A schedule keeps the type and the
    /// document requirement of its obligation. Saving through the interface queues the writes for
    /// the caller's SubmitChanges.
    /// </summary>
    public class ObrigacaoAgendadaRepository : RepositoryBase, IObrigacaoAgendadaRepository
    {
        private IQueryable<ObrigacaoAgendadaBO> Query
        {
            get
            {
                return from e in Db.GetTable<ObrigacaoAgendadaEntity>()
                       select new ObrigacaoAgendadaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdCliente = e.IdCliente,
                           IdObrigacao = e.IdObrigacao,
                           IdUsuario = e.IdUsuario,
                           DataAgendada = e.DataAgendada,
                           Nome = e.Nome,
                           Situacao = e.Situacao,
                           NumeroDocumento = e.NumeroDocumento,
                           DataDaUltimaAtualizacao = e.DataDaUltimaAtualizacao,
                           Observacao = e.Observacao
                       };
            }
        }

        /// <summary>
        /// The client's schedules of the obligation due within the period.
        /// </summary>
        public List<ObrigacaoAgendadaBO> Lista(int idCliente, int idObrigacao, DateTime dataInicial, DateTime dataFinal)
        {
            // Both ends of the period are inclusive and are compared with their time parts, so a
            // dataFinal at midnight leaves out schedules later that same day.
            return Query.Where(o => o.IdCliente == idCliente && o.IdObrigacao == idObrigacao && o.DataAgendada >= dataInicial && o.DataAgendada <= dataFinal)
                .OrderBy(o => o.DataAgendada).ToList();
        }

        /// <summary>
        /// Every schedule due up to dataFinal.
        /// </summary>
        public List<ObrigacaoAgendadaBO> Lista(DateTime dataFinal)
        {
            // Ordering by Id after the date keeps schedules due on the same date in a fixed order.
            return Query.Where(o => o.DataAgendada <= dataFinal).OrderBy(o => o.DataAgendada).ThenBy(o => o.Id).ToList();
        }

        /// <summary>
        /// Stores one schedule edited on screen and writes at once; its Id is set on return.
        /// </summary>
        public void Salva(ObrigacaoAgendadaDTO obrigacaoAgendada)
        {
            var entity = entidade(obrigacaoAgendada.Id, obrigacaoAgendada.TimeStamp);
            entity.IdCliente = obrigacaoAgendada.IdCliente;
            entity.IdObrigacao = obrigacaoAgendada.IdObrigacao;
            entity.IdUsuario = obrigacaoAgendada.IdUsuario;
            entity.DataAgendada = obrigacaoAgendada.DataAgendada;
            entity.Nome = obrigacaoAgendada.Nome;
            entity.Situacao = obrigacaoAgendada.Situacao;
            entity.NumeroDocumento = obrigacaoAgendada.NumeroDocumento;
            entity.DataDaUltimaAtualizacao = obrigacaoAgendada.DataDaUltimaAtualizacao;
            entity.Observacao = obrigacaoAgendada.Observacao;
            // Called after IdObrigacao is set, since it looks the obligation up by that value.
            copiaDaObrigacao(entity);
            Db.SubmitChanges();
            obrigacaoAgendada.Id = entity.Id;
            obrigacaoAgendada.TimeStamp = entity.TimeStamp;
        }

        public void Salva(IEnumerable<ObrigacaoAgendadaBO> lista)
        {
            foreach (var obrigacaoAgendada in lista)
            {
                var entity = entidade(obrigacaoAgendada.Id, obrigacaoAgendada.TimeStamp);
                entity.IdCliente = obrigacaoAgendada.IdCliente;
                entity.IdObrigacao = obrigacaoAgendada.IdObrigacao;
                entity.IdUsuario = obrigacaoAgendada.IdUsuario;
                entity.DataAgendada = obrigacaoAgendada.DataAgendada;
                entity.Nome = obrigacaoAgendada.Nome;
                entity.Situacao = obrigacaoAgendada.Situacao;
                entity.NumeroDocumento = obrigacaoAgendada.NumeroDocumento;
                entity.DataDaUltimaAtualizacao = obrigacaoAgendada.DataDaUltimaAtualizacao;
                entity.Observacao = obrigacaoAgendada.Observacao;
                copiaDaObrigacao(entity);
                // Nothing is written here; the entities stay queued or changed in the context
                // until the caller's SubmitChanges. Hooking the BO's EntityChanged to the entity's
                // PropertyChanged lets changes the entity reports after this call reach the BO.
                entity.PropertyChanged += obrigacaoAgendada.EntityChanged;
            }
        }

        /// <summary>
        /// Deletes the schedules and writes at once.
        /// </summary>
        public void ExcluiObrigacoesAgendadas(List<int> idsObrigacoesAgendadas)
        {
            var table = Db.GetTable<ObrigacaoAgendadaEntity>();
            // The matching rows are loaded first, with Contains becoming an IN list in the SQL.
            // Ids that match no row are skipped, and an empty list deletes nothing.
            table.DeleteAllOnSubmit(table.Where(o => idsObrigacoesAgendadas.Contains(o.Id)).ToList());
            Db.SubmitChanges();
        }

        private ObrigacaoAgendadaEntity entidade(int id, byte[] timeStamp)
        {
            var table = Db.GetTable<ObrigacaoAgendadaEntity>();
            // Id 0 marks a new schedule: the entity is queued for insert and receives the caller's
            // values before the next SubmitChanges.
            if (id == 0)
            {
                var nova = new ObrigacaoAgendadaEntity();
                table.InsertOnSubmit(nova);
                return nova;
            }
            var entity = table.FirstOrDefault(o => o.Id == id);
            // A non-zero Id with no row stops the save with an exception before any field is
            // changed.
            if (entity == null) throw new Exception("Obrigação agendada não encontrada!");
            Copia(timeStamp, entity.TimeStamp);
            return entity;
        }

        private void copiaDaObrigacao(ObrigacaoAgendadaEntity entity)
        {
            // With no obligation set, or none found for the Id, TipoDeObrigacao and
            // DocumentoObrigatorio keep whatever the entity already holds. Each call is one query,
            // so the list overload queries once per schedule that has an obligation.
            if (!entity.IdObrigacao.HasValue) return;
            var obrigacao = Db.GetTable<Obrigacao>().FirstOrDefault(o => o.Id == entity.IdObrigacao.Value);
            if (obrigacao == null) return;
            entity.TipoDeObrigacao = obrigacao.Tipo;
            entity.DocumentoObrigatorio = obrigacao.DocumentoObrigatorio;
        }
    }
}
