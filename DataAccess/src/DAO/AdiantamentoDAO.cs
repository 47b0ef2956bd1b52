using DataAccess.Context;
using Domain.entity;
using System.Linq;

namespace DataAccess.DAO
{
    public class AdiantamentoDAO : GenericDAO<Adiantamento>
    {
        /// <summary>
        /// The advance entry that moved money through the financial movement; null when none did.
        /// </summary>
        public Adiantamento ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacaoFinanceira)
        {
            return WorkingUnit.GetDb().GetTable<Adiantamento>().FirstOrDefault(a => a.IdMovimentacaoFinanceira == idMovimentacaoFinanceira);
        }

        /// <summary>
        /// The advance entry that settled a title through the given origin (e.g. "Pagamento de
        /// Título" and the payment's Id); null when none did.
        /// </summary>
        public Adiantamento ConsultaBaixa(string origemDaBaixa, int idOrigemDaBaixa)
        {
            return WorkingUnit.GetDb().GetTable<Adiantamento>().FirstOrDefault(a => a.OrigemDaBaixa == origemDaBaixa && a.IdOrigemDaBaixa == idOrigemDaBaixa);
        }

        public void Exclui(Adiantamento adiantamento)
        {
            var db = WorkingUnit.GetDb();
            Remove(db, adiantamento);
            db.SubmitChanges();
        }
    }
}
