/*
 * Reads and saves RecebimentoDeTitulo rows. Query projects rows into RecebimentoDeTituloBO for the
 * two list methods, which order by receipt date and then by Id, so receipts on the same day keep a
 * stable order. SalvaRecebimentos only queues its inserts and updates. AlteraDataDeRecebimento
 * submits at once, taking any other changes pending in the context along with it.
 * ConsultaIdDoUltimoRecebimento reads the highest stored Id straight from the table.
 */
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Receipts of receivables. Saving queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class RecebimentoDeTituloRepository : RepositoryBase, IRecebimentoDeTituloRepository
    {
        private IQueryable<RecebimentoDeTituloBO> Query
        {
            get
            {
                return from e in Db.GetTable<RecebimentoDeTitulo>()
                       select new RecebimentoDeTituloBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdContaAReceber = e.IdContaAReceber,
                           DataRecebimento = e.DataRecebimento,
                           IdContaCorrente = e.IdContaCorrente,
                           NumeroDoCheque = e.NumeroDoCheque,
                           IdMovimentacaoFinanceira = e.IdMovimentacaoFinanceira,
                           ValorPrincipal = e.ValorPrincipal,
                           ValorDosJuros = e.ValorDosJuros,
                           ValorDaMulta = e.ValorDaMulta,
                           ValorDeOutrosAcrescimos = e.ValorDeOutrosAcrescimos,
                           ValorDaVariacaoCambial = e.ValorDaVariacaoCambial,
                           ValorDosDescontos = e.ValorDosDescontos,
                           ValorRecebido = e.ValorRecebido
                       };
            }
        }

        /// <summary>
        /// The highest receipt id; 0 when there is none.
        /// </summary>
        public int ConsultaIdDoUltimoRecebimento()
        {
            // The cast to int? makes Max return null on an empty table instead of throwing, and ??
            // turns that null into 0. Rows queued for insert but not yet submitted are not
            // counted.
            return Db.GetTable<RecebimentoDeTitulo>().Select(r => (int?)r.Id).Max() ?? 0;
        }

        public List<RecebimentoDeTituloBO> ListaRecebimentosDoTitulo(int id)
        {
            // For example, a receipt with Id 9 on day 2 and receipts with Ids 4 and 7 on day 5
            // come back in the order 9, 4, 7.
            return Query.Where(r => r.IdContaAReceber == id).OrderBy(r => r.DataRecebimento).ThenBy(r => r.Id).ToList();
        }

        public List<RecebimentoDeTituloBO> ListaRecebimentosDosTitulos(IEnumerable<int> idsContasAReceber)
        {
            // The ids are materialized so Contains becomes an IN list in SQL. An empty list
            // matches no receipt.
            var ids = idsContasAReceber.ToList();
            return Query.Where(r => ids.Contains(r.IdContaAReceber)).OrderBy(r => r.DataRecebimento).ThenBy(r => r.Id).ToList();
        }

        public void SalvaRecebimentos(IEnumerable<RecebimentoDeTituloBO> recebimentos)
        {
            var table = Db.GetTable<RecebimentoDeTitulo>();
            foreach (var recebimento in recebimentos)
            {
                RecebimentoDeTitulo entity;
                // Id 0 inserts a new row. Any other Id must already exist or the call throws, and
                // receipts handled earlier in the same call stay queued.
                if (recebimento.Id == 0)
                {
                    entity = new RecebimentoDeTitulo();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(r => r.Id == recebimento.Id);
                    if (entity == null) throw new Exception("Recebimento não encontrado!");
                    // A new row has no stored version to check, so only this branch copies one.
                    Copia(recebimento.TimeStamp, entity.TimeStamp);
                }

                entity.IdContaAReceber = recebimento.IdContaAReceber;
                entity.DataRecebimento = recebimento.DataRecebimento;
                entity.IdContaCorrente = recebimento.IdContaCorrente;
                entity.NumeroDoCheque = recebimento.NumeroDoCheque;
                entity.IdMovimentacaoFinanceira = recebimento.IdMovimentacaoFinanceira;
                entity.ValorPrincipal = recebimento.ValorPrincipal;
                entity.ValorDosJuros = recebimento.ValorDosJuros;
                entity.ValorDaMulta = recebimento.ValorDaMulta;
                entity.ValorDeOutrosAcrescimos = recebimento.ValorDeOutrosAcrescimos;
                entity.ValorDaVariacaoCambial = recebimento.ValorDaVariacaoCambial;
                entity.ValorDosDescontos = recebimento.ValorDosDescontos;
                entity.ValorRecebido = recebimento.ValorRecebido;
                // The BO subscribes after all fields are set, so only later changes to the entity
                // reach it.
                entity.PropertyChanged += recebimento.EntityChanged;
            }
        }

        /// <summary>
        /// Moves the receipts of the financial movement to the new date and writes at once.
        /// </summary>
        public void AlteraDataDeRecebimento(int idMovimentacaoFinanceira, DateTime data)
        {
            // ToList loads every receipt of the movement before any of them is changed. If none is
            // found, nothing changes, though SubmitChanges still runs.
            foreach (var entity in Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).ToList())
                entity.DataRecebimento = data;
            Db.SubmitChanges();
        }
    }
}
