/*
 * Reads and saves receivables through the data context of the current thread's unit of work. With
 * none begun, GetDb returns null and each method throws. Lookups give null or an empty list when
 * nothing matches. Lists are ordered by due date, with Id breaking ties. Salva stages the entity
 * with Grava and submits at once.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ContaAReceberDAO : GenericDAO<ContaAReceber>
    {
        public ContaAReceber Consulta(int idContaAReceber)
        {
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().FirstOrDefault(c => c.Id == idContaAReceber);
        }

        public List<ContaAReceber> Lista(IEnumerable<int> idsContasAReceber)
        {
            var ids = idsContasAReceber.ToList();
            // Turning the ids into a list first lets LINQ to SQL send them as parameters of an IN
            // list. An empty input gives an empty result.
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().Where(c => ids.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// The company's receivables not yet settled, by due date.
        /// </summary>
        public List<ContaAReceber> ListaContasEmAberto(int idEmpresa)
        {
            // A null DataLiquidacao marks a receivable not yet settled. Ordering by Id after due
            // date keeps receivables due on the same day in a fixed order.
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().Where(c => c.IdEmpresa == idEmpresa && c.DataLiquidacao == null).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }

        public List<ContaAReceber> ListaContasEmAbertoDaMoeda(int idMoeda)
        {
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().Where(c => c.IdMoeda == idMoeda && c.DataLiquidacao == null).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }

        public List<ContaAReceber> ListaContasDasFaturas(List<int> idsFaturas)
        {
            // The IdFatura null check keeps receivables without an invoice out before the filter
            // reads IdFatura.Value.
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().Where(c => c.IdFatura != null && idsFaturas.Contains(c.IdFatura.Value)).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }

        public List<ContaAReceber> ListaContasDaOrigem(string origem, int idOrigem)
        {
            return WorkingUnit.GetDb().GetTable<ContaAReceber>().Where(c => c.Origem == origem && c.IdOrigem == idOrigem).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).ToList();
        }

        /// <summary>
        /// The receivables settled by the receipts of one financial movement.
        /// </summary>
        public List<ContaAReceber> ListaContasRecebidas(int idMovimentacaoFinanceira)
        {
            var db = WorkingUnit.GetDb();
            // idsContas stays an unexecuted query, so the next line sends a single statement with
            // it as a subquery.
            var idsContas = db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).Select(r => r.IdContaAReceber);
            return db.GetTable<ContaAReceber>().Where(c => idsContas.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// True when the financial movement received more than one title at once.
        /// </summary>
        public bool IsRecebimentoConsolidado(int idMovimentacaoFinanceira)
        {
            // A movement with one receipt or none gives false.
            return WorkingUnit.GetDb().GetTable<RecebimentoDeTitulo>().Count(r => r.IdMovimentacaoFinanceira == idMovimentacaoFinanceira) > 1;
        }

        /// <summary>
        /// False when another receivable of the client already has this document number.
        /// </summary>
        public bool Unica(int idContaAReceber, int idCliente, string numeroDocumento)
        {
            // Leaving out its own Id lets a saved receivable keep its number. When idContaAReceber
            // matches no stored row, every receivable of the client counts.
            return !WorkingUnit.GetDb().GetTable<ContaAReceber>().Any(c => c.Id != idContaAReceber && c.IdCliente == idCliente && c.NumeroDocumento == numeroDocumento);
        }

        public ContaAReceber Salva(ContaAReceber contaAReceber)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, contaAReceber);
            db.SubmitChanges();
            return contaAReceber;
        }
    }
}
