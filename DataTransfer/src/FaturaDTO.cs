/*
 * Editable invoice for a client and company, holding its items, discounts and duplicatas in
 * BindingLists, plus totals, names and notes. The three lists start empty. A BindingList raises
 * ListChanged on each add or removal, so a bound grid updates without the property being
 * reassigned. The totals are plain settable decimals, and nothing in the class recomputes them
 * when items change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FaturaDTO
    {
        /// <summary>
        /// Each discount keeps both a percentage and a value and points to an accounting account.
        /// Nothing here keeps the two numbers consistent with each other.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Desconto
        {
            public int Id { get; set; }
            public int IdContaContabil { get; set; }
            public int IdFatura { get; set; }
            public string NomeDoDesconto { get; set; }
            public decimal Percentagem { get; set; }
            public decimal Valor { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Duplicata
        {
            public DateTime DataVencimento { get; set; }
            /// <summary>
            /// A text copy of DataVencimento, kept separately from it. Setting one does not update
            /// the other.
            /// </summary>
            public string DataVencimentoFormatada { get; set; }
            public string FormaDeBaixaDaPrevisao { get; set; }
            public int IdContaAReceber { get; set; }
            public int IdFatura { get; set; }
            public int? IdPrevisao { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public string NFEntrada { get; set; }
            public string NumeroDocumento { get; set; }
            public string NumeroParcela { get; set; }
            public decimal Valor { get; set; }
            public decimal ValorRecebido { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Especificacao { get; set; }
            public int Id { get; set; }
            public int? IdContrato { get; set; }
            public int IdFatura { get; set; }
            public int IdOrigem { get; set; }
            public decimal PrecoUnitario { get; set; }
            public decimal Quantidade { get; set; }
            public string TipoDeOrigem { get; set; }
            public string UnidadeDeMedida { get; set; }
            public decimal ValorAcrescimosEDescontos { get; set; }
            public decimal ValorBruto { get; set; }
            public decimal ValorDaBaseDeCalculoDasRetencoes { get; set; }
            public decimal ValorLiquido { get; set; }
        }

        /// <summary>
        /// Unlike the three lists, AlteracaoDeDuplicatas has no initialiser and starts null.
        /// </summary>
        public AlteracaoDeDuplicatasDTO AlteracaoDeDuplicatas { get; set; }
        public decimal BaseDeCalculoDosDescontos { get; set; }
        public DateTime DataDeEmissao { get; set; }
        /// <summary>
        /// Replacing a list through its setter raises PropertyChanged for that property, whereas
        /// adding to the list raises only the list's own ListChanged.
        /// </summary>
        public BindingList<Desconto> Descontos { get; set; } = new BindingList<Desconto>();
        public BindingList<Duplicata> Duplicatas { get; set; } = new BindingList<Duplicata>();
        public int Id { get; set; }
        public int? IdAnoAgricola { get; set; }
        public int IdCliente { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdFaturaPadrao { get; set; }
        public int? IdImovelRural { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public BindingList<Item> Itens { get; set; } = new BindingList<Item>();

        /// <summary>
        /// Appends the given items one by one after any existing entries and does not filter
        /// duplicates, so each add fires its own ListChanged. A null argument throws as soon as the
        /// loop starts. An empty list changes nothing.
        /// </summary>
        public void AdicionaItens(List<Item> itens)
        {
            foreach (var item in itens)
                Itens.Add(item);
        }

        public string NomeDaEmpresa { get; set; }
        public string NomeDoAnoAgricola { get; set; }
        public string NomeDoCliente { get; set; }
        public string Observacoes { get; set; }
        public decimal QuantidadeTotal { get; set; }
        public byte[] TimeStamp { get; set; }
        public string TipoDeFatura { get; set; }
        public decimal ValorDescontoCalculado { get; set; }
        public decimal ValorDescontoComercial { get; set; }
        public decimal ValorDevolucoes { get; set; }
        public decimal ValorDoFrete { get; set; }
        public decimal ValorLiquidoDosItens { get; set; }
        public decimal ValorTotalBruto { get; set; }
        public decimal ValorTotalLiquido { get; set; }
    }
}
