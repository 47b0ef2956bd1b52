/*
 * Looks up purchase orders on the current working unit's data context, either a batch by Ids or
 * those kept in one currency whose "Ordem de Compra" foreign-currency document is still in the
 * open exchange situation. The second query loads the open documents' Ids into memory and then
 * filters the orders by that list.
 */
using DataAccess.Context;
using Constants.VO;
using DataAccess.Entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class OrdemDeCompraDAO : GenericDAO<OrdemDeCompraEntity>
    {
        public List<OrdemDeCompraEntity> Lista(IEnumerable<int> idsOrdens)
        {
            var ids = idsOrdens.ToList();
            return WorkingUnit.GetDb().GetTable<OrdemDeCompraEntity>().Where(o => ids.Contains(o.Id)).ToList();
        }

        /// <summary>
        /// The orders kept in the currency whose foreign-currency document is still open, that is
        /// whose goods are still to be received.
        /// </summary>
        public List<OrdemDeCompraEntity> ListaOrdensEmMoedaEstrangeiraComSaldoAReceber(int idMoeda)
        {
            var db = WorkingUnit.GetDb();
            var idEmAberto = SituacaoDeCambioVO.EmAberto.Id;
            var idsEmAberto = db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                .Where(d => d.TipoDeDocumento == "Ordem de Compra" && d.IdMoeda == idMoeda && d.IdSituacaoDoCambio == idEmAberto)
                .Select(d => d.IdDocumento).ToList();
            // An order must match the currency itself and also have an open document. An empty
            // list of open documents returns no orders.
            return db.GetTable<OrdemDeCompraEntity>().Where(o => o.IdMoeda == idMoeda && idsEmAberto.Contains(o.Id)).ToList();
        }
    }
}
