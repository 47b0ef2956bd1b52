/*
 * Holds one delivery confirmation for a note: header ids, two dates relabelled as UTC, outgoing
 * and incoming document numbers, and lists of items and volumes. Each item sets required outgoing
 * quantity and value fields beside nullable incoming and difference fields, and adds weighings,
 * grain classifications and per-contract apportionments. ValorTotalEntrada is recomputed on every
 * read from whatever Itens holds at that moment, so it follows later edits to the items.
 */
using DataTransfer.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataTransfer.DTO
{
    public class ConfirmacaoDeEntregaDTO : DTOBase
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int IdNota { get; set; }
        public int IdEmpresa { get; set; }
        public int IdCliente { get; set; }
        public int IdAnoAgricola { get; set; }

        private DateTime dataDeEmissao;
        public DateTime DataDeEmissao
        {
            get
            {
                return dataDeEmissao;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a value with the same
                // ticks as the stored one returns early and leaves the stored Kind as it was.
                if (DateTime.Equals(dataDeEmissao, value)) return;
                // SpecifyKind only relabels the value and does not shift the clock time: 10:00
                // Local is stored as 10:00 Utc. Until a differing value is assigned, the field
                // stays DateTime.MinValue with Unspecified kind.
                dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        private DateTime dataDaEntrega;
        public DateTime DataDaEntrega
        {
            get
            {
                return dataDaEntrega;
            }
            set
            {
                if (DateTime.Equals(dataDaEntrega, value)) return;
                // Same rule as DataDeEmissao: an equal tick count is ignored, and any other value
                // keeps its clock time and gets the Utc label.
                dataDaEntrega = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        public string NumeroNFSaida { get; set; }
        public string SerieNFSaida { get; set; }
        public string NumeroNFEntrada { get; set; }
        public string NumeroRomaneioEntrada { get; set; }
        public string NumeroTicketEntrada { get; set; }
        public string Observacoes { get; set; }


        public decimal ValorTotalEntrada
        {
            get
            {
                // A null or empty Itens yields zero instead of throwing, so callers can read the
                // total before the items are loaded.
                if (Itens == null || !Itens.Any()) return decimal.Zero;

                // Items with no ValorTotalEntrada are skipped and not counted as zero. Entries of
                // 100, null and 50.5 give 150.5. If every entry is null, the filtered sum is 0.
                return Itens.Where(i => i.ValorTotalEntrada.HasValue).Select(i => i.ValorTotalEntrada.Value).Sum();
            }
        }

        /// <summary>
        /// May be null, and ValorTotalEntrada allows for that.
        /// </summary>
        public List<Item> Itens { get; set; }
        public List<Volume> Volumes { get; set; }

        #region Inner Classes

        /// <summary>
        /// Only ValorTotalEntrada feeds the parent total. The Diferenca fields are stored values
        /// and are not computed from the saida and entrada pairs in this class.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Id { get; set; }
            public int IdConfirmacao { get; set; }
            public int IdNota { get; set; }
            public int IdItemDeNota { get; set; }
            public int? IdContrato { get; set; }
            public string NumeroDoContrato { get; set; }
            public string NumeroDoContratoDoCliente { get; set; }
            public Decimal QuantidadeSaida { get; set; }
            public Decimal ValorUnitarioSaida { get; set; }
            public Decimal ValorTotalSaida { get; set; }
            public Decimal? QuantidadeEntrada { get; set; }
            public Decimal? ValorUnitarioEntrada { get; set; }
            public Decimal? ValorTotalEntrada { get; set; }
            public Decimal? DiferencaQuantidade { get; set; }
            public Decimal? DiferencaValorUnitario { get; set; }
            public Decimal? DiferencaValorTotal { get; set; }
            public ItemDeEstoque ItemDeEstoque { get; set; }
            public Pesagem PesagemDeSaida { get; set; }
            public Pesagem PesagemDeEntrada { get; set; }
            public Classificacao ClassificacaoDeSaida { get; set; }
            public Classificacao ClassificacaoDeEntrada { get; set; }
            /// <summary>
            /// Splits this item across contracts. This sits beside the single IdContrato and
            /// contract numbers on the item itself.
            /// </summary>
            public List<ApropriacaoPorContrato> ApropriacoesPorContrato { get; set; }
        }

        public class ItemDeEstoque : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Id { get; set; }
            public String Nome { get; set; }
            public String AbreviaturaDaUnidadeDeMedida { get; set; }
            public int? IdCultura { get; set; }
        }        

        /// <summary>
        /// QuantidadeBase is nullable here, while each ItemDeClassificacao carries its own non-null
        /// QuantidadeBase.
        /// </summary>
        public class Classificacao : INotifyPropertyChanged, IResultadoDeClassificacaoDeGraos
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int IdTabela { get; set; }
            public int? QuantidadeBase { get; set; }
            public List<ItemDeClassificacao> Itens { get; set; }
        }

        /// <summary>
        /// Points back by id to the note, the note item and the confirmation item. Sequencia orders
        /// the variables within one classification.
        /// </summary>
        public class ItemDeClassificacao : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Id { get; set; }
            public int IdNota { get; set; }
            public int IdItemDeNota { get; set; }
            public int IdItemDeConfirmacaoDeEntrega { get; set; }
            public int Sequencia { get; set; }
            public int IdVariavel { get; set; }
            public string NomeDaVariavel { get; set; }
            public int QuantidadeBase { get; set; }
            public Decimal? Leitura { get; set; }
            public Decimal? PercentagemDesconto { get; set; }
            public int? QuantidadeDesconto { get; set; }
            public bool IsDescontoFixado { get; set; }
        }

        /// <summary>
        /// Quantidade and Percentagem are stored separately. Nothing here checks that they agree or
        /// that all apportionments of an item add up to its quantity.
        /// </summary>
        public class ApropriacaoPorContrato : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Id { get; set; }
            public int IdNota { get; set; }
            public int IdItemDeNota { get; set; }
            public int IdItemDeConfirmacaoDeEntrega { get; set; }
            public int IdContrato { get; set; }
            public String NumeroDoContrato { get; set; }
            public String NumeroDoContratoDoCliente { get; set; }
            public Decimal Quantidade { get; set; }
            public Decimal Percentagem { get; set; }
        }

        /// <summary>
        /// Counts are nullable ints and weights nullable decimals, so a missing incoming reading
        /// stays distinct from zero.
        /// </summary>
        public class Volume : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Id { get; set; }
            public int IdConfirmacao { get; set; }
            public int IdNota { get; set; }
            public int IdVolumeDeNota { get; set; }
            public String Especie { get; set; }
            public int? QuantidadeSaida { get; set; }
            public Decimal? PesoBrutoSaida { get; set; }
            public Decimal? PesoLiquidoSaida { get; set; }
            public int? QuantidadeEntrada { get; set; }
            public Decimal? PesoBrutoEntrada { get; set; }
            public Decimal? PesoLiquidoEntrada { get; set; }
            public int? DiferencaQuantidade { get; set; }
            public Decimal? DiferencaPesoBruto { get; set; }
            public Decimal? DiferencaPesoLiquido { get; set; }
        }

        /// <summary>
        /// The same type serves for both the outgoing and the incoming weighing of an item.
        /// PesoLiquido is stored as given and is not derived here from PesoBruto and Tara.
        /// </summary>
        public class Pesagem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int IdNota { get; set; }
            public int IdItemDeNota { get; set; }
            public int IdItemDeConfirmacaoDeEntrega { get; set; }
            public Decimal PesoBruto { get; set; }
            public Decimal Tara { get; set; }
            public Decimal PesoLiquido { get; set; }
        }

        #endregion


    }

}
