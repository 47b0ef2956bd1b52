/*
 * Wraps a list of Compra rows, each one purchase-order line with its order, supplier, item, unit,
 * quantity, unit price and value.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The purchase-order items bought, newest first, with supplier, quantity and price.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class HistoricoDeComprasDTO
    {
        public List<Compra> Compras { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Compra
        {
            public int IdOrdem { get; set; }
            public DateTime DataDeElaboracao { get; set; }
            public string NumeroDoPedido { get; set; }
            public int IdFornecedor { get; set; }
            public string NomeDoFornecedor { get; set; }
            /// <summary>
            /// Nullable, so a purchase line may carry no stock item id.
            /// </summary>
            public int? IdItemDeEstoque { get; set; }
            public string NomeDoItem { get; set; }
            public string AbreviaturaDaUnidade { get; set; }
            public decimal Quantidade { get; set; }
            public decimal PrecoUnitario { get; set; }
            /// <summary>
            /// Filled in separately; this class does not compute it from Quantidade and
            /// PrecoUnitario.
            /// </summary>
            public decimal ValorDaCompra { get; set; }
        }
    }
}
