/*
 * Loads one feed order's items in Numero order and wraps the list in a BindingList for data
 * binding. Adding or removing rows in that list does not write anything to the database by itself.
 */
using DataAccess.Context;
using Domain.entity;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.DAO
{
    public class ItemDePedidoDeRacaoDAO : GenericDAO<ItemDePedidoDeRacao>
    {
        /// <summary>
        /// The order's items in their numbered sequence.
        /// </summary>
        public static BindingList<ItemDePedidoDeRacao> ListaItensDoPedido(int idPedidoDeRacao)
        {
            var itens = WorkingUnit.GetDb().GetTable<ItemDePedidoDeRacao>().Where(i => i.IdPedidoDeRacao == idPedidoDeRacao).OrderBy(i => i.Numero).ToList();
            return new BindingList<ItemDePedidoDeRacao>(itens);
        }
    }
}
