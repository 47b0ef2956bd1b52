/*
 * Lists feed orders to load, one per farm id, each holding items with a quantity and the batch
 * destinations already assigned to them. IdsItens flattens every order's items into one list of
 * item ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PedidosDeRacaoACarregarDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public List<DestinoDeBateladaDeRacaoDTO> BateladasDestinadas { get; set; } = new List<DestinoDeBateladaDeRacaoDTO>();
            public int Id { get; set; }
            public decimal Quantidade { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Pedido
        {
            public int IdGranja { get; set; }
            public List<Item> Itens { get; set; } = new List<Item>();
        }

        public List<Pedido> Pedidos { get; set; } = new List<Pedido>();

        /// <summary>
        /// The ids of the items of every order.
        /// </summary>
        public List<int> IdsItens()
        {
            // SelectMany walks the orders in turn and each order's items in turn, so orders
            // holding items 5, then 7 and 9, give [5, 7, 9]; duplicates are kept and an empty
            // Pedidos yields an empty list.
            return Pedidos.SelectMany(p => p.Itens).Select(i => i.Id).ToList();
        }
    }
}
