/*
 * Lists, for the given order items, how much of each feed batch went to each item, with the item's
 * order id, sorted by item and then batch. The inner join to the order-item table drops
 * destinations whose item row is missing.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads where the feed batches went: which order item each batch quantity serves.
    /// </summary>
    public class DestinoDeBateladaDeRacaoReader : BasicReader
    {
        public List<DestinoDeBateladaDeRacaoDTO> ListaBateladasDestinadas(IEnumerable<int> idsItensDePedidos)
        {
            // The ids are turned into a list so the query gets one list it can translate into IN,
            // and the input is enumerated only once. Empty input gives an empty result.
            var ids = idsItensDePedidos.ToList();
            var destinos = from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join item in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals item.Id
                           where ids.Contains(destino.IdItemDePedido)
                           orderby destino.IdItemDePedido, destino.IdBatelada
                           select new DestinoDeBateladaDeRacaoDTO
                           {
                               IdBatelada = destino.IdBatelada,
                               IdItemDePedido = destino.IdItemDePedido,
                               IdPedido = item.IdPedidoDeRacao,
                               Quantidade = destino.Quantidade
                           };
            // The query runs only here.
            return destinos.ToList();
        }
    }
}
