/*
 * Holds purchase-order items with supplier, quantity and value, offered for linking to sales
 * contracts; each item's drafting date is tagged as UTC when assigned.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO {
    public class ComprasAVincularAContratosDeVendasDTO : DTOBase {
        public List<Item> Itens { get; set; }

        public class Item {
            private DateTime dataDeElaboracao;

            public int IdItemDeOrdem { get; set; }
            public int IdOrdem { get; set; }
            /// <summary>
            /// The clock value stays unchanged and only its Kind becomes Utc.
            /// </summary>
            public DateTime DataDeElaboracao { get => dataDeElaboracao; set => dataDeElaboracao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            public int IdFornecedor { get; set; }
            public string NomeDoFornecedor { get; set; }
            public decimal Quantidade { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
