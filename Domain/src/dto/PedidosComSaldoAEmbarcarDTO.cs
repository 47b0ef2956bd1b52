/*
 * Wraps a list of PedidoDeRacao with add, insert, remove and find-or-create helpers.
 * QuantidadeTotal is recomputed on every read by summing QuantidadeAjustada over every item of
 * every order. FindOrCreate returns the first order with the given Id, or else appends a new one
 * with an empty BindingList of items.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Domain.entity;

namespace Domain.dto
{
    public class PedidosComSaldoAEmbarcarDTO
    {
        /// <summary>
        /// Starts null and must be assigned before any other member is used, or they throw
        /// NullReferenceException.
        /// </summary>
        public List<PedidoDeRacao> Pedidos { get; set; }

        public decimal QuantidadeTotal
        {
            get
            {
                decimal val = 0;
                foreach (PedidoDeRacao pedido in Pedidos)
                {
                    val += pedido.Itens.Sum(i => i.QuantidadeAjustada);
                }

                return val;
            }
        }

        public void Add(PedidoDeRacao pedido)
        {
            Pedidos.Add(pedido);
        }
        public void Insert(int index, PedidoDeRacao pedido)
        {
            Pedidos.Insert(index, pedido);
        }

        public void Remove(PedidoDeRacao pedido)
        {
            Pedidos.Remove(pedido);
        }

        public PedidoDeRacao FindOrCreate(int idPedido, int idGranja, string nomeDaGranja)
        {
            var pedido = Pedidos.FirstOrDefault(p => p.Id == idPedido);

            if (pedido != null)
                return pedido;

            pedido = new PedidoDeRacao()
            {
                Id = idPedido,
                IdGranja = idGranja,
                NomeDaGranja = nomeDaGranja,
            };
            pedido.Itens = new BindingList<ItemDePedidoDeRacao>();
            Pedidos.Add(pedido);

            return pedido;
        }
    }
}
