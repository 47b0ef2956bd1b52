/*
 * Accounting entry made of header fields and a BindingList of Partida lines. Creditos and Debitos
 * are not stored. Each read filters Partidas again by whether ValorCredito or ValorDebito has a
 * value, and returns a new List, so adding to or removing from that list does not change Partidas.
 * AdicionaPartidas appends lines one at a time to the same BindingList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class LancamentoContabilDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Partida
        {
            public int CodigoReduzidoDaContaContabil { get; set; }
            public bool ExigeCentroDeCustos { get; set; }
            public bool ExigeUnidadeDeNegocios { get; set; }
            public string Historico { get; set; }
            public int Id { get; set; }
            public int? IdCentroDeCustos { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int IdContaContabil { get; set; }
            public int? IdImovelRural { get; set; }
            public int IdLancamento { get; set; }
            public int? IdUnidadeDeNegocios { get; set; }
            public int? IdVinculo { get; set; }
            public bool IsPrevisao { get; set; }
            public string NomeDaContaContabil { get; set; }
            public string NomeDaUnidadeOuCentro { get; set; }
            public decimal? Quantidade { get; set; }
            public byte[] TimeStamp { get; set; }
            public string TipoDeVinculo { get; set; }
            public decimal? ValorCredito { get; set; }
            /// <summary>
            /// A line counts as credit or debit by HasValue, not by amount. ValorCredito = 0m still
            /// puts the line in Creditos. A line with both values set appears in both lists, and a
            /// line with neither appears in neither.
            /// </summary>
            public decimal? ValorDebito { get; set; }

            /// <summary>
            /// A copy of the line with the same values.
            /// </summary>
            public Partida Clona()
            {
                // The copy is shallow: TimeStamp is a byte array, so the clone shares the same
                // array, and changing its bytes changes the original's too.
                return new Partida
                {
                    CodigoReduzidoDaContaContabil = CodigoReduzidoDaContaContabil,
                    ExigeCentroDeCustos = ExigeCentroDeCustos,
                    ExigeUnidadeDeNegocios = ExigeUnidadeDeNegocios,
                    Historico = Historico,
                    Id = Id,
                    IdCentroDeCustos = IdCentroDeCustos,
                    IdClienteFornecedor = IdClienteFornecedor,
                    IdContaContabil = IdContaContabil,
                    IdImovelRural = IdImovelRural,
                    IdLancamento = IdLancamento,
                    IdUnidadeDeNegocios = IdUnidadeDeNegocios,
                    IdVinculo = IdVinculo,
                    IsPrevisao = IsPrevisao,
                    NomeDaContaContabil = NomeDaContaContabil,
                    NomeDaUnidadeOuCentro = NomeDaUnidadeOuCentro,
                    Quantidade = Quantidade,
                    TimeStamp = TimeStamp,
                    TipoDeVinculo = TipoDeVinculo,
                    ValorCredito = ValorCredito,
                    ValorDebito = ValorDebito
                };
            }
        }

        /// <summary>
        /// The credit lines: those with a credit value.
        /// </summary>
        public List<Partida> Creditos => Partidas.Where(p => p.ValorCredito.HasValue).ToList();
        public DateTime? DataReferencia { get; set; }
        /// <summary>
        /// The debit lines: those with a debit value.
        /// </summary>
        public List<Partida> Debitos => Partidas.Where(p => p.ValorDebito.HasValue).ToList();
        public string Historico { get; set; }
        public int Id { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public int IdOrigem { get; set; }
        public bool IsPrevisao { get; set; }
        public bool IsTransferenciaDeSaldo { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        /// <summary>
        /// Starts as an empty BindingList, so Creditos, Debitos and AdicionaPartidas have a list to
        /// work on; if a caller assigns null, they throw. BindingList raises ListChanged on each
        /// Add, which bound views use to refresh.
        /// </summary>
        public BindingList<Partida> Partidas { get; set; } = new BindingList<Partida>();

        /// <summary>
        /// Adds each line through Partidas.Add in list order, so ListChanged fires once per line. A
        /// null argument throws, and lines already present are added again, not skipped.
        /// </summary>
        public void AdicionaPartidas(List<Partida> partidas)
        {
            foreach (var partida in partidas)
                Partidas.Add(partida);
        }
        /// <summary>
        /// QuantidadeTotal and Valor are stored values; nothing here sums them from the lines.
        /// </summary>
        public decimal? QuantidadeTotal { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal? Valor { get; set; }
    }
}
