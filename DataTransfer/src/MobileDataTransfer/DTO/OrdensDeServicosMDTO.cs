/*
 * Shapes service orders as a tree: each Ordem holds Lavoura rows, Insumo rows and Apontamento
 * records. Those children carry no IdOrdem, so they belong to an order only by sitting in its
 * lists. None of the four lists is initialized, so each is null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    /// <summary>
    /// The open service orders sent to the mobile app, with their fields, inputs and records.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class OrdensDeServicosMDTO
    {
        public List<Ordem> Ordens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Ordem
        {
            public int Id { get; set; }
            public int Numero { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public DateTime DataExecucaoInicial { get; set; }
            public DateTime DataExecucaoFinal { get; set; }
            public int IdAnoAgricola { get; set; }
            public string Safra { get; set; }
            public int IdFazenda { get; set; }
            public int IdCultura { get; set; }
            public int IdOperacaoAgricola { get; set; }
            public string Situacao { get; set; }
            /// <summary>
            /// AreaTotal is stored as given. Nothing here sums it from the Area of the Lavoura
            /// rows.
            /// </summary>
            public decimal AreaTotal { get; set; }
            public List<Lavoura> Lavouras { get; set; }
            public List<Insumo> Insumos { get; set; }
            public List<Apontamento> Apontamentos { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Lavoura
        {
            public int IdLavoura { get; set; }
            public decimal Area { get; set; }
            /// <summary>
            /// Sequencia is carried as given, and nothing here sorts Lavouras by it.
            /// </summary>
            public int Sequencia { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Insumo
        {
            public int IdItemDeEstoque { get; set; }
            public decimal DosePorHectare { get; set; }
            public decimal QuantidadeTotal { get; set; }
            public decimal QuantidadeRetirada { get; set; }
            /// <summary>
            /// The three quantities are independent stored values. Nothing here derives one from
            /// DosePorHectare or from the others.
            /// </summary>
            public decimal QuantidadeDevolvida { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Apontamento
        {
            public int IdApontamento { get; set; }
            /// <summary>
            /// Every value-type field except IdApontamento is nullable, so a record can be partly
            /// filled. ApontamentoDeOrdemDeServicoAtualizado carries the same fields plus IdOrdem.
            /// </summary>
            public DateTime? DataEHoraInicio { get; set; }
            public DateTime? DataEHoraTermino { get; set; }
            public int? IdLavoura { get; set; }
            public int? IdOperador { get; set; }
            public int? IdMaquina { get; set; }
            public int? IdImplemento1 { get; set; }
            public int? IdImplemento2 { get; set; }
            public decimal? HorimetroInicial { get; set; }
            public decimal? HorimetroFinal { get; set; }
            public decimal? HorasTrabalhadas { get; set; }
            public decimal? AreaRealizada { get; set; }
            public decimal? PercentagemRealizada { get; set; }
            public int? IdCombustivel { get; set; }
            public int? IdLocalDeAbastecimento { get; set; }
            public decimal? QuantidadeDeCombustivel { get; set; }
            public string Observacoes { get; set; }
        }
    }
}
