/*
 * Holds one flat list of rows, each pairing an order and a stock item with the company and client
 * ids and names. The ordered and sold quantities and values sit side by side, so the remaining
 * quantity is derived rather than stored.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Sales orders by item, with the quantity and value ordered and what the sales invoices of the
    /// order already carried.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class VendasPorPedidoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdPedido { get; set; }
            public string NumeroDoPedido { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public int IdCliente { get; set; }
            public string NomeDoCliente { get; set; }
            public int IdItemDeEstoque { get; set; }
            public string NomeDoItemDeEstoque { get; set; }
            public decimal QuantidadePedida { get; set; }
            public decimal ValorPedido { get; set; }
            public decimal QuantidadeVendida { get; set; }
            public decimal ValorVendido { get; set; }
            /// <summary>
            /// Recomputed on each read. For example, 100 ordered and 30 sold give 70, and selling
            /// more than was ordered gives a negative value.
            /// </summary>
            public decimal SaldoAVender => QuantidadePedida - QuantidadeVendida;
        }

        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<Item> Itens { get; set; }
    }
}
