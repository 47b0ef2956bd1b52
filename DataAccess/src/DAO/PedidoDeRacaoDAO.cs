using DataAccess.Context;
using Domain.entity;

namespace DataAccess.DAO
{
    public class PedidoDeRacaoDAO : GenericDAO<PedidoDeRacao>
    {
        /// <summary>
        /// Writes the order (inserting it when new) and returns it with its Id.
        /// </summary>
        public static new PedidoDeRacao Save(PedidoDeRacao pedidoDeRacao)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, pedidoDeRacao);
            db.SubmitChanges();
            return pedidoDeRacao;
        }
    }
}
