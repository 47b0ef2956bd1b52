/*
 * Reads receipts of receivable titles by Id, by title (in receipt date order) or by financial
 * movement. Exclui only queues deletions and does not submit. The receipts reach the database only
 * when the caller submits the context returned by WorkingUnit.GetDb().
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class RecebimentoDeTituloDAO : GenericDAO<RecebimentoDeTitulo>
    {
        public RecebimentoDeTitulo Consulta(int idRecebimento)
        {
            return WorkingUnit.GetDb().GetTable<RecebimentoDeTitulo>().FirstOrDefault(r => r.Id == idRecebimento);
        }

        public List<RecebimentoDeTitulo> ListaRecebimentosDoTitulo(int idContaAReceber)
        {
            return WorkingUnit.GetDb().GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == idContaAReceber).OrderBy(r => r.DataRecebimento).ThenBy(r => r.Id).ToList();
        }

        public List<RecebimentoDeTitulo> ListaRecebimentosDaMovimentacaoFinanceira(int idMovimentacaoFinanceira)
        {
            return WorkingUnit.GetDb().GetTable<RecebimentoDeTitulo>().Where(r => r.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).ToList();
        }

        /// <summary>
        /// Queues the deletes; they are written with the caller's next submit.
        /// </summary>
        public void Exclui(IEnumerable<RecebimentoDeTitulo> recebimentos)
        {
            var db = WorkingUnit.GetDb();
            // ToList takes a snapshot first, so a query over the same table is not enumerated
            // while rows are marked. Receipts the context does not track are attached before being
            // marked for deletion.
            foreach (var recebimento in recebimentos.ToList()) Remove(db, recebimento);
        }
    }
}
