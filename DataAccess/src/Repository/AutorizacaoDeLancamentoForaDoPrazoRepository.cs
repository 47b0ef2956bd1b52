/*
 * Reads and queues for saving the authorizations to post entries out of the allowed period, which
 * are rows of AutorizacaoDeLancamentoForaDoPrazoEntity mapped to
 * AutorizacaoDeLancamentoForaDoPrazoBO. Both listings filter the unordered Query and sort by Id
 * themselves. One looks authorizations up by Uid, and the other picks a user's current ones by
 * comparing the validity dates with the local date. Salva copies every field, the cancellation
 * date and user included, so those are written through the same call.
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
    /// Temporary permissions to post entries out of the allowed period. Saving queues the writes;
    /// the caller submits.
    /// </summary>
    public class AutorizacaoDeLancamentoForaDoPrazoRepository : RepositoryBase, IAutorizacaoDeLancamentoForaDoPrazoRepository
    {
        /// <summary>
        /// No ordering here; each caller adds its own OrderBy after filtering.
        /// </summary>
        private IQueryable<AutorizacaoDeLancamentoForaDoPrazoBO> Query
        {
            get
            {
                return from a in Db.GetTable<AutorizacaoDeLancamentoForaDoPrazoEntity>()
                       select new AutorizacaoDeLancamentoForaDoPrazoBO
                       {
                           Id = a.Id,
                           TimeStamp = a.TimeStamp,
                           Uid = a.Uid,
                           IdUsuario = a.IdUsuario,
                           DataDeReferenciaInicial = a.DataDeReferenciaInicial,
                           DataDeReferenciaFinal = a.DataDeReferenciaFinal,
                           DataDeVigenciaInicial = a.DataDeVigenciaInicial,
                           DataDeVigenciaFinal = a.DataDeVigenciaFinal,
                           DataEHoraDaCriacao = a.DataEHoraDaCriacao,
                           DataEHoraDoCancelamento = a.DataEHoraDoCancelamento,
                           IdUsuarioCriador = a.IdUsuarioCriador,
                           IdUsuarioCancelador = a.IdUsuarioCancelador,
                           Motivo = a.Motivo
                       };
            }
        }

        public List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesIdentificadas(IEnumerable<string> uidsAutorizacoes)
        {
            // Guid.Parse throws on a string that is not a GUID, so one bad uid fails the whole
            // call. Distinct drops repeated uids before they go into the IN list.
            var uids = uidsAutorizacoes.Select(u => Guid.Parse(u)).Distinct().ToList();
            return Query.Where(a => uids.Contains(a.Uid)).OrderBy(a => a.Id).ToList();
        }

        /// <summary>
        /// The user's authorizations not cancelled whose validity includes today.
        /// </summary>
        public List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesVigentes(int idUsuario)
        {
            // Example: if today is the 10th, hoje is the 10th 00:00 and amanha the 11th 00:00. A
            // validity starting at any time on the 10th or before and ending at the 10th 00:00 or
            // later is current, but one ending on the 9th at 23:59 is not. Any authorization with
            // a cancellation time is excluded whatever its dates.
            var hoje = DateTime.Today;
            var amanha = hoje.AddDays(1);
            return Query.Where(a => a.IdUsuario == idUsuario && a.DataEHoraDoCancelamento == null
                                    && a.DataDeVigenciaInicial < amanha && a.DataDeVigenciaFinal >= hoje)
                .OrderBy(a => a.Id).ToList();
        }

        public void Salva(AutorizacaoDeLancamentoForaDoPrazoBO autorizacao)
        {
            var table = Db.GetTable<AutorizacaoDeLancamentoForaDoPrazoEntity>();
            AutorizacaoDeLancamentoForaDoPrazoEntity entity;
            // Id 0 queues a new row; an unknown non-zero Id throws.
            if (autorizacao.Id == 0)
            {
                entity = new AutorizacaoDeLancamentoForaDoPrazoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == autorizacao.Id);
                if (entity == null) throw new Exception("Autorização não encontrada!");
            }
            entity.Uid = autorizacao.Uid;
            entity.IdUsuario = autorizacao.IdUsuario;
            entity.DataDeReferenciaInicial = autorizacao.DataDeReferenciaInicial;
            entity.DataDeReferenciaFinal = autorizacao.DataDeReferenciaFinal;
            entity.DataDeVigenciaInicial = autorizacao.DataDeVigenciaInicial;
            entity.DataDeVigenciaFinal = autorizacao.DataDeVigenciaFinal;
            entity.DataEHoraDaCriacao = autorizacao.DataEHoraDaCriacao;
            entity.DataEHoraDoCancelamento = autorizacao.DataEHoraDoCancelamento;
            entity.IdUsuarioCriador = autorizacao.IdUsuarioCriador;
            entity.IdUsuarioCancelador = autorizacao.IdUsuarioCancelador;
            entity.Motivo = autorizacao.Motivo;
            Copia(autorizacao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += autorizacao.EntityChanged;
        }
    }
}
