using System.Collections.Generic;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the sales orders with their items.
    /// </summary>
    public class PedidosDeVendaReader : BasicReader
    {
        public List<PedidoDeVendaDTO> ListaPedidosDeVenda(FiltroDePedidosDeVendaDTO filtro)
        {
            return new PedidoDeVendaReader().Monta(Db.GetTable<PedidoDeVendaEntity>());
        }
    }
}
