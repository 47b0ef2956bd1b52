/*
 * Reads, saves and deletes payroll events together with their posting accounts. Each event holds a
 * debit account Id and a credit account Id for each of nine payroll categories, plus
 * IdContaCreditoLiquidoAPagar, which has no debit counterpart. ConsultaEvento and SalvaEvento copy
 * the same fields in the same order. A new account column therefore has to be added to both, or it
 * will be missing on reads or never written on saves.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The payroll events with their debit and credit accounts per payroll category. Writes are
    /// queued for the caller's SubmitChanges.
    /// </summary>
    public class EventoDeFolhaDePagamentoRepository : RepositoryBase, IEventoDeFolhaDePagamentoRepository
    {
        /// <summary>
        /// Null when there is no such event.
        /// </summary>
        public EventoDeFolhaDePagamentoBO ConsultaEvento(int idEventoDeFolhaDePagamento)
        {
            // The query projects the row into the business object, and FirstOrDefault runs it and
            // returns at most one event.
            return (from e in Db.GetTable<EventoDeFolhaDePagamentoEntity>()
                    where e.Id == idEventoDeFolhaDePagamento
                    select new EventoDeFolhaDePagamentoBO
                    {
                        // The field list here has to match the assignments in SalvaEvento.
                        Id = e.Id,
                        TimeStamp = e.TimeStamp,
                        Codigo = e.Codigo,
                        Nome = e.Nome,
                        Tipo = e.Tipo,
                        Categoria = e.Categoria,
                        IsAtivo = e.IsAtivo,
                        IdContaCreditoLiquidoAPagar = e.IdContaCreditoLiquidoAPagar,
                        IdContaDebitoSalarioMensal = e.IdContaDebitoSalarioMensal,
                        IdContaDebitoDecimoTerceiro = e.IdContaDebitoDecimoTerceiro,
                        IdContaDebitoProLabore = e.IdContaDebitoProLabore,
                        IdContaDebitoAdtoSalario = e.IdContaDebitoAdtoSalario,
                        IdContaDebitoAdtoDecimoTerceiro = e.IdContaDebitoAdtoDecimoTerceiro,
                        IdContaDebitoFerias = e.IdContaDebitoFerias,
                        IdContaDebitoRescisao = e.IdContaDebitoRescisao,
                        IdContaDebitoAutonomos = e.IdContaDebitoAutonomos,
                        IdContaDebitoTributo = e.IdContaDebitoTributo,
                        IdContaCreditoSalarioMensal = e.IdContaCreditoSalarioMensal,
                        IdContaCreditoDecimoTerceiro = e.IdContaCreditoDecimoTerceiro,
                        IdContaCreditoProLabore = e.IdContaCreditoProLabore,
                        IdContaCreditoAdtoSalario = e.IdContaCreditoAdtoSalario,
                        IdContaCreditoAdtoDecimoTerceiro = e.IdContaCreditoAdtoDecimoTerceiro,
                        IdContaCreditoFerias = e.IdContaCreditoFerias,
                        IdContaCreditoRescisao = e.IdContaCreditoRescisao,
                        IdContaCreditoAutonomos = e.IdContaCreditoAutonomos,
                        IdContaCreditoTributo = e.IdContaCreditoTributo
                    }).FirstOrDefault();
        }

        public void ExcluiEventos(IEnumerable<int> ids_lista)
        {
            // Duplicates are removed before the Ids go into the Contains filter. An empty list
            // matches no event, so nothing is queued.
            var ids = ids_lista.Distinct().ToList();
            var eventos = Db.GetTable<EventoDeFolhaDePagamentoEntity>();
            // ToList loads the matching entities so DeleteAllOnSubmit can queue them. Ids that
            // match no event are skipped without an error.
            eventos.DeleteAllOnSubmit(eventos.Where(e => ids.Contains(e.Id)).ToList());
        }

        public void SalvaEvento(EventoDeFolhaDePagamentoBO evento)
        {
            var table = Db.GetTable<EventoDeFolhaDePagamentoEntity>();
            EventoDeFolhaDePagamentoEntity entity;
            // Id 0 means a new event. Its entity is queued for insert first and filled in below,
            // so inserts and updates share the same assignments.
            if (evento.Id == 0)
            {
                entity = new EventoDeFolhaDePagamentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == evento.Id);
                // A non-zero Id that matches no row throws before any field is touched.
                if (entity == null) throw new Exception("Evento não encontrado!");
            }
            entity.Codigo = evento.Codigo;
            entity.Nome = evento.Nome;
            entity.Tipo = evento.Tipo;
            entity.Categoria = evento.Categoria;
            entity.IsAtivo = evento.IsAtivo;
            // The credit account with no debit twin is set first. The nine debit accounts follow,
            // then the nine credit accounts in the same category order.
            entity.IdContaCreditoLiquidoAPagar = evento.IdContaCreditoLiquidoAPagar;
            // The debit accounts run in this category order: monthly salary, DecimoTerceiro,
            // ProLabore, the two advances, Ferias, Rescisao, Autonomos and Tributo.
            entity.IdContaDebitoSalarioMensal = evento.IdContaDebitoSalarioMensal;
            entity.IdContaDebitoDecimoTerceiro = evento.IdContaDebitoDecimoTerceiro;
            entity.IdContaDebitoProLabore = evento.IdContaDebitoProLabore;
            entity.IdContaDebitoAdtoSalario = evento.IdContaDebitoAdtoSalario;
            entity.IdContaDebitoAdtoDecimoTerceiro = evento.IdContaDebitoAdtoDecimoTerceiro;
            entity.IdContaDebitoFerias = evento.IdContaDebitoFerias;
            entity.IdContaDebitoRescisao = evento.IdContaDebitoRescisao;
            entity.IdContaDebitoAutonomos = evento.IdContaDebitoAutonomos;
            entity.IdContaDebitoTributo = evento.IdContaDebitoTributo;
            // The credit accounts repeat the debit category order, which makes a category missing
            // on one side easy to spot.
            entity.IdContaCreditoSalarioMensal = evento.IdContaCreditoSalarioMensal;
            entity.IdContaCreditoDecimoTerceiro = evento.IdContaCreditoDecimoTerceiro;
            entity.IdContaCreditoProLabore = evento.IdContaCreditoProLabore;
            entity.IdContaCreditoAdtoSalario = evento.IdContaCreditoAdtoSalario;
            entity.IdContaCreditoAdtoDecimoTerceiro = evento.IdContaCreditoAdtoDecimoTerceiro;
            entity.IdContaCreditoFerias = evento.IdContaCreditoFerias;
            entity.IdContaCreditoRescisao = evento.IdContaCreditoRescisao;
            entity.IdContaCreditoAutonomos = evento.IdContaCreditoAutonomos;
            entity.IdContaCreditoTributo = evento.IdContaCreditoTributo;
            // Copia gets the business object's and the entity's TimeStamp, for new and existing
            // events alike.
            Copia(evento.TimeStamp, entity.TimeStamp);
            // The handler is attached after every field is set, so these assignments are not
            // reported to the business object; only later changes to the entity are.
            entity.PropertyChanged += evento.EntityChanged;
        }
    }
}
