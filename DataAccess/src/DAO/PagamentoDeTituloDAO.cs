/*
 * Reads payments of payable titles, one by Id or all payments of one title, in payment order.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class PagamentoDeTituloDAO : GenericDAO<PagamentoDeTitulo>
    {
        public PagamentoDeTitulo Consulta(int idPagamento)
        {
            return WorkingUnit.GetDb().GetTable<PagamentoDeTitulo>().FirstOrDefault(p => p.Id == idPagamento);
        }

        public List<PagamentoDeTitulo> ListaPagamentosDoTitulo(int idContaAPagar)
        {
            // Payments on the same date are ordered by Id, so the order stays the same from one
            // call to the next.
            return WorkingUnit.GetDb().GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == idContaAPagar).OrderBy(p => p.DataPagamento).ThenBy(p => p.Id).ToList();
        }
    }
}
