/*
 * Wraps a list of purchase-order item rows, each with order, company, stock item and unit data, a
 * unit price, and ordered, received and outstanding quantities.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Purchase-order items that still have a quantity to receive, to be linked to an invoice.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ItensDeOrdensDeCompraAVincularDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdOrdem { get; set; }
            public int IdItemDeOrdem { get; set; }
            public DateTime DataDeElaboracao { get; set; }
            public string NumeroDoPedido { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            /// <summary>
            /// Nullable, so an order line may have no stock item.
            /// </summary>
            public int? IdItemDeEstoque { get; set; }
            public string NomeDoItem { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public string AbreviaturaDaUnidade { get; set; }
            public decimal PrecoUnitario { get; set; }
            public decimal QuantidadePedida { get; set; }
            public decimal QuantidadeRecebida { get; set; }
            /// <summary>
            /// Stored, not derived here from QuantidadePedida minus QuantidadeRecebida; 10 ordered
            /// and 4 received reads 6 only if the code filling it sets 6.
            /// </summary>
            public decimal SaldoAReceber { get; set; }
        }
    }
}
