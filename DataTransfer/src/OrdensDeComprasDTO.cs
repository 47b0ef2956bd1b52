/*
 * Nests Item inside Ordem inside the outer list, and each Item repeats its order's id in IdOrdem;
 * nothing here checks that the two agree.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Purchase orders with their items, as the API lists them.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class OrdensDeComprasDTO
    {
        /// <summary>
        /// Unlike most list properties in these DTOs, Ordens and each Ordem's Itens have no
        /// initializer, so they are null until set and callers must check before iterating.
        /// </summary>
        public List<Ordem> Ordens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Ordem
        {
            public int Id { get; set; }
            public DateTime DataDeElaboracao { get; set; }
            public string TipoDeOrdem { get; set; }
            public string Titulo { get; set; }
            public string NumeroDoPedido { get; set; }
            public int Situacao { get; set; }
            public bool Paga { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public int IdFornecedor { get; set; }
            public string NomeDoFornecedor { get; set; }
            public int IdMoeda { get; set; }
            public decimal Total { get; set; }
            public List<Item> Itens { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int Id { get; set; }
            public int IdOrdem { get; set; }
            /// <summary>
            /// Nullable, so an item need not reference a stock item, while IdUnidadeDeMedida is
            /// required.
            /// </summary>
            public int? IdItemDeEstoque { get; set; }
            public string NomeDoItem { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public string AbreviaturaDaUnidade { get; set; }
            public decimal Quantidade { get; set; }
            public decimal PrecoUnitario { get; set; }
            public decimal Desconto { get; set; }
            /// <summary>
            /// ValorDaCompra and Ordem.Total are stored as given; nothing here derives them from
            /// Quantidade, PrecoUnitario and Desconto.
            /// </summary>
            public decimal ValorDaCompra { get; set; }
            public int? IdOperacaoAgricola { get; set; }
            public int? IdCultura { get; set; }
        }
    }
}
