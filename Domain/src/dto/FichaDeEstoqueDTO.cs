/*
 * Holds a stock card: the period, storage location, item and lot it covers, plus an ordered list
 * of detail rows with quantities and values moving in and out. Each setter stores a value and
 * raises PropertyChanged only when it differs from the stored one, so a bound view refreshes field
 * by field. The outer class also re-announces the derived ContemBateladasDeRacao and DataInicial
 * whenever the Detalhes list is replaced. Once rows are loaded, CalculaSaldos walks the list in
 * order, and CalculaSaldo carries each row's quantity balance, value balance and average cost
 * forward from the row before, so the first row must already hold its opening balances.
 */
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Domain.dto
{
    // ReSharper disable ClassNeverInstantiated.Global
    // ReSharper disable CheckNamespace
    // ReSharper disable UnusedAutoPropertyAccessor.Global

    public class FichaDeEstoqueDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable view, so each value shows once,
        /// through its property; the same attribute repeats on the other backing fields below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PeriodoDTO _Periodo;
        /// <summary>
        /// Replacing the period raises only Periodo; changes to the period's own dates are raised
        /// on the PeriodoDTO instance, not on this card.
        /// </summary>
        public PeriodoDTO Periodo
        {
            get => _Periodo;
            set
            {
                // None of the nested DTO classes override Equals, so this is reference equality:
                // assigning a new instance with identical contents still stores it and raises the
                // event.
                if (Equals(_Periodo, value)) return;
                _Periodo = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Periodo)));
            }
        }
        #region

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LocalDeArmazenagemDTO _LocalDeArmazenagem;
        public LocalDeArmazenagemDTO LocalDeArmazenagem
        {
            get => _LocalDeArmazenagem;
            set
            {
                if (Equals(_LocalDeArmazenagem, value)) return;
                _LocalDeArmazenagem = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LocalDeArmazenagem)));
            }
        }

        #endregion

        #region ItemDeEstoque

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ItemDeEstoqueDTO _ItemDeEstoque;
        public ItemDeEstoqueDTO ItemDeEstoque
        {
            get => _ItemDeEstoque;
            set
            {
                if (Equals(_ItemDeEstoque, value)) return;
                _ItemDeEstoque = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ItemDeEstoque)));
            }
        }

        #endregion

        #region Lote

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoteDTO _Lote;
        public LoteDTO Lote
        {
            get => _Lote;
            set
            {
                if (Equals(_Lote, value)) return;
                _Lote = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Lote)));
            }
        }

        #endregion

        #region Detalhes

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DetalheDTO> _Detalhes;
        /// <summary>
        /// Only replacing the list notifies listeners. Adding, removing or editing rows inside the
        /// same list raises nothing here, and reassigning the same list instance is skipped by the
        /// Equals check, so the derived properties are not re-announced in those cases.
        /// </summary>
        public List<DetalheDTO> Detalhes
        {
            get => _Detalhes;
            set
            {
                if (Equals(_Detalhes, value)) return;
                _Detalhes = value;
                // ContemBateladasDeRacao and DataInicial read Detalhes and have no setters, so
                // they would never notify a bound view unless they were announced here together
                // with the list.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ContemBateladasDeRacao)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataInicial)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Detalhes)));
            }
        }

        #endregion


        /// <summary>
        /// Computed on each read from the current rows and never stored.
        /// </summary>
        public bool ContemBateladasDeRacao
        {
            get
            {
                // This is an exact, case-sensitive match on the origin text. A null list yields
                // false instead of throwing.
                return Detalhes != null && Detalhes.Any(d => d.Origem == "ProducaoDeRacao");
            }
        }

        /// <summary>
        /// Returns the reference date of the first row tied to a movement, scanning in list order.
        /// For rows with IdMovimento 0, -1 and 7, the third row's DataReferencia is returned.
        /// </summary>
        public DateTime? DataInicial
        {
            get
            {
                // Null or empty lists give null. A non-empty list with no row above zero also
                // gives null, through FirstOrDefault below.
                if (Detalhes == null || !Detalhes.Any())
                    return null;
                // detalhes pode iniciar com registros politicos de saldo. Estes registros devem ser desprezados no calculo da DataInicial.
                var detalhe = Detalhes.FirstOrDefault(d => d.IdMovimento > 0);
                return detalhe?.DataReferencia;
            }
        }

        /// <summary>
        /// Recomputes running balances from the second row onward. Each row is computed from the
        /// row before it, after that row has itself been updated, so balances accumulate top to
        /// bottom. Row 0 is the seed and is never changed. Detalhes must be non-null, since a null
        /// list throws when Count is read. An empty or single-row list does nothing.
        /// </summary>
        public void CalculaSaldos()
        {
            // Starting at 1 leaves the first row as the opening point. With rows A, B and C, B is
            // computed from A, then C from the already updated B.
            for (var i = 1; i < Detalhes.Count; i++)
            {
                var anterior = Detalhes[i - 1];
                var atual    = Detalhes[i];
                CalculaSaldo(atual, anterior);
            }
        }

        /// <summary>
        /// Overwrites detalhe's QuantidadeSaldo, ValorSaldo and CustoMedio from detalheAnterior's
        /// balances plus this row's entries minus its exits; detalheAnterior is only read. Example:
        /// previous balances of 10 units worth 100, and this row enters 5 units worth 60, giving 15
        /// units worth 160 and an average cost of 160 / 15, rounded to 10.6667.
        /// </summary>
        public void CalculaSaldo(DetalheDTO detalhe, DetalheDTO detalheAnterior)
        {
            // Average costs outside ±999,999,999,999 are reset to zero at the end. Such values
            // arise when a tiny leftover quantity divides an ordinary value, e.g. 5 /
            // 0.000000000001 = 5,000,000,000,000, which is reset to 0.
            const long limiteSuperiorMaximo  = 999999999999L;
            const long limiteInferiormaximo = -999999999999L;
            // A null previous quantity balance is copied as null and stays null through the
            // additions below, because lifted decimal? arithmetic yields null whenever one operand
            // is null.
            detalhe.QuantidadeSaldo = detalheAnterior.QuantidadeSaldo;
            // Unlike the quantity, the value balance starts at zero when the previous row has
            // none, so it is not null after this line.
            detalhe.ValorSaldo      = detalheAnterior.ValorSaldo ?? 0;

            // Each movement column is applied only when present, so a missing entry or exit leaves
            // the carried balance as it is instead of turning it into null.
            if (detalhe.QuantidadeEntrada != null)
                detalhe.QuantidadeSaldo += detalhe.QuantidadeEntrada;
            if (detalhe.QuantidadeSaida != null)
                detalhe.QuantidadeSaldo -= detalhe.QuantidadeSaida;
            if (detalhe.ValorEntrada != null)
                detalhe.ValorSaldo += detalhe.ValorEntrada;
            if (detalhe.ValorSaida != null)
                detalhe.ValorSaldo -= detalhe.ValorSaida;

            // A zero quantity gets a zero cost instead of dividing by zero, which throws for
            // decimal. A null quantity balance compares unequal to zero and goes to the else
            // branch.
            if (detalhe.QuantidadeSaldo == 0)
            {
                detalhe.CustoMedio = 0;
            }
            else
            {
                // Decimal division keeps many digits. The rounding that follows trims the result
                // to four places using Math.Round's default midpoint-to-even rule, so 1.23445
                // becomes 1.2344 and 1.23455 becomes 1.2346.
                detalhe.CustoMedio = detalhe.ValorSaldo / detalhe.QuantidadeSaldo;
                // The division above produces null when the quantity balance is null or, in
                // principle, the value balance is null; the average cost then stays null.
                if (detalhe.CustoMedio != null)
                    detalhe.CustoMedio = Math.Round(detalhe.CustoMedio.Value, 4);
            }
            // Comparisons with a null cost are false, so a null average cost passes through
            // unchanged. A cost exactly at either limit is kept.
            if (detalhe.CustoMedio > limiteSuperiorMaximo || detalhe.CustoMedio < limiteInferiormaximo)
            {
                detalhe.CustoMedio = 0;
            }
        }

        #region DetalheDTO

        /// <summary>
        /// One line of the stock card: the movement it refers to, its descriptive text, entry and
        /// exit quantities and values, and the running balances that CalculaSaldo fills in.
        /// </summary>
        public class DetalheDTO : INotifyPropertyChanged
        {
            #region Campos


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _IdMovimento;
            /// <summary>
            /// Values above zero mark rows tied to a movement; DataInicial skips rows whose id is
            /// zero or negative.
            /// </summary>
            public int IdMovimento
            {
                get => _IdMovimento;
                set
                {
                    if (_IdMovimento == value) return;
                    _IdMovimento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdMovimento)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Origem;
            /// <summary>
            /// ContemBateladasDeRacao compares this field against the exact text ProducaoDeRacao.
            /// </summary>
            public string Origem
            {
                get => _Origem;
                set
                {
                    // Ordinal comparison treats values that differ only in letter case as a
                    // change. Two nulls count as equal, so setting null over null raises nothing.
                    // The other string setters follow the same rule.
                    if (string.Equals(_Origem, value, StringComparison.Ordinal)) return;
                    _Origem = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Origem)));
                }
            }

            #endregion

            #region IdOrigem

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _IdOrigem;
            public int IdOrigem
            {
                get => _IdOrigem;
                set
                {
                    if (_IdOrigem == value) return;
                    _IdOrigem = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrigem)));
                }
            }

            #endregion

            #region DataReferencia

            private DateTime? dataReferencia;
            public DateTime? DataReferencia
            {
                get { return dataReferencia; }
                set
                {
                    // The check compares the incoming, unconverted value with the stored,
                    // converted one. The early return fires only when those two already match;
                    // otherwise the value passes through ToUtc and the event is raised.
                    if (Equals(dataReferencia, value)) return;
                    // datetimepicker resolve o calendario para LocalTime e a API recebe este valor como se fosse UTC.
                    // Corrigi para converter data do date timepicker para UTC.
                    dataReferencia = value.ToUtc();
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataReferencia)));
                }
            }
            #endregion

            /// <summary>
            /// The linked movement record. IsDevolucao is derived from it, so its setter also
            /// announces that property.
            /// </summary>
            Domain.entity.MovimentoDeEstoque _Movimento;
            /// <summary>
            /// Serializers that honour IgnoreDataMember, such as DataContractSerializer, leave this
            /// entity out of the transferred row.
            /// </summary>
            [IgnoreDataMember]
            public MovimentoDeEstoque Movimento
            {
                get => _Movimento;
                set
                {
                    if (Equals(_Movimento, value)) return;
                    _Movimento = value;
                    // IsDevolucao has no setter, so its change is announced here, where its only
                    // input changes, ahead of Movimento itself.
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsDevolucao)));
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Movimento)));
                }
            }

            #region AbastecimentoDeCombustivelDTO
            /// <summary>
            /// Like Movimento, this linked object is marked IgnoreDataMember and is left out of
            /// data-contract serialization of the row.
            /// </summary>
            DataTransfer.DTO.AbastecimentoDeCombustivelDTO _Abastecimento;
            [IgnoreDataMember]
            public AbastecimentoDeCombustivelDTO Abastecimento
            {
                get => _Abastecimento;
                set
                {
                    if (Equals(_Abastecimento, value)) return;
                    _Abastecimento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Abastecimento)));
                }
            }
            #endregion

            #region
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Historico;
            public string Historico
            {
                get => _Historico;
                set
                {
                    if (string.Equals(_Historico, value, StringComparison.Ordinal)) return;
                    _Historico = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Historico)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _NumeroDocumento;
            public string NumeroDocumento
            {
                get => _NumeroDocumento;
                set
                {
                    if (string.Equals(_NumeroDocumento, value, StringComparison.Ordinal)) return;
                    _NumeroDocumento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDocumento)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _NomeDoUsuario;
            public string NomeDoUsuario
            {
                get => _NomeDoUsuario;
                set
                {
                    if (string.Equals(_NomeDoUsuario, value, StringComparison.Ordinal)) return;
                    _NomeDoUsuario = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoUsuario)));
                }
            }

            #endregion

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _FinalidadeDaNotaFiscalDeSaida;
            /// <summary>
            /// Also excluded from data-contract serialization, unlike the numeric movement and
            /// balance fields below.
            /// </summary>
            [IgnoreDataMember]
            public int? FinalidadeDaNotaFiscalDeSaida
            {
                get => _FinalidadeDaNotaFiscalDeSaida;
                set
                {
                    if (Equals(_FinalidadeDaNotaFiscalDeSaida, value)) return;
                    _FinalidadeDaNotaFiscalDeSaida = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FinalidadeDaNotaFiscalDeSaida)));
                }
            }

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _QuantidadeEntrada;
            /// <summary>
            /// Null means this row has no entry; CalculaSaldo then leaves the quantity balance as
            /// carried from the previous row.
            /// </summary>
            public decimal? QuantidadeEntrada
            {
                get => _QuantidadeEntrada;
                set
                {
                    if (Equals(_QuantidadeEntrada, value)) return;
                    _QuantidadeEntrada = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(QuantidadeEntrada)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _QuantidadeSaida;
            public decimal? QuantidadeSaida
            {
                get => _QuantidadeSaida;
                set
                {
                    if (Equals(_QuantidadeSaida, value)) return;
                    _QuantidadeSaida = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(QuantidadeSaida)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _QuantidadeSaldo;
            /// <summary>
            /// Written by CalculaSaldo from the previous row's balance. On the first row of the
            /// list it is the seed and is not recalculated.
            /// </summary>
            public decimal? QuantidadeSaldo
            {
                get => _QuantidadeSaldo;
                set
                {
                    if (Equals(_QuantidadeSaldo, value)) return;
                    _QuantidadeSaldo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(QuantidadeSaldo)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _ValorEntrada;
            public decimal? ValorEntrada
            {
                get => _ValorEntrada;
                set
                {
                    if (Equals(_ValorEntrada, value)) return;
                    _ValorEntrada = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorEntrada)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _ValorSaida;
            public decimal? ValorSaida
            {
                get => _ValorSaida;
                set
                {
                    if (Equals(_ValorSaida, value)) return;
                    _ValorSaida = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorSaida)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _ValorSaldo;
            /// <summary>
            /// Written by CalculaSaldo, which substitutes zero when the previous row's value
            /// balance is null.
            /// </summary>
            public decimal? ValorSaldo
            {
                get => _ValorSaldo;
                set
                {
                    if (Equals(_ValorSaldo, value)) return;
                    _ValorSaldo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorSaldo)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _CustoMedio;
            /// <summary>
            /// Value balance divided by quantity balance, rounded to four places. It is zero when
            /// the quantity is zero or the result falls outside ±999,999,999,999, and null when the
            /// quantity balance is null.
            /// </summary>
            public decimal? CustoMedio
            {
                get => _CustoMedio;
                set
                {
                    if (Equals(_CustoMedio, value)) return;
                    _CustoMedio = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(CustoMedio)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsSaldoFinal;
            public bool IsSaldoFinal
            {
                get => _IsSaldoFinal;
                set
                {
                    if (_IsSaldoFinal == value) return;
                    _IsSaldoFinal = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSaldoFinal)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsSaldoInicial;
            public bool IsSaldoInicial
            {
                get => _IsSaldoInicial;
                set
                {
                    if (_IsSaldoInicial == value) return;
                    _IsSaldoInicial = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSaldoInicial)));
                }
            }
            #endregion

            /// <summary>
            /// True only when a movement is linked, its Origem is exactly RequisicaoDeMateriais and
            /// its Natureza is exactly ENTRADA, in that casing. Any other origin, nature or casing
            /// gives false.
            /// </summary>
            public bool IsDevolucao
            {
                get
                {
                    // With no linked movement the row is never a return, and this guard keeps the
                    // comparisons below from reading members of a null reference.
                    if (Movimento == null) return false;
                    return Movimento.Origem == "RequisicaoDeMateriais"
                                && Movimento.Natureza == "ENTRADA";

                }
            }

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _ValorOriginalSaida;
            public decimal? ValorOriginalSaida
            {
                get => _ValorOriginalSaida;
                set
                {
                    if (Equals(_ValorOriginalSaida, value)) return;
                    _ValorOriginalSaida = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorOriginalSaida)));
                }
            }

            #endregion

            /// <summary>
            /// Keeps the event's delegate field out of field-based serialization, so subscribers
            /// such as bound views are not serialized along with the row.
            /// </summary>
            [field:NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The null-conditional call reads the handler once, so raising with no subscribers is
            /// a no-op. Handlers run synchronously before the setter returns.
            /// </summary>
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        #endregion

        #region

        /// <summary>
        /// The card's date range. Both ends pass through ToUtc on assignment, in the same way as
        /// DetalheDTO.DataReferencia.
        /// </summary>
        public class PeriodoDTO : INotifyPropertyChanged
        {
            #region

            private DateTime? dataInicial;
            /// <summary>
            /// As in DataReferencia, the equality check compares the raw input with the stored
            /// converted value before converting.
            /// </summary>
            public DateTime? DataInicial
            {
                get { return dataInicial; }
                set
                {
                    if (Equals(dataInicial, value)) return;
                    // datetimepicker resolve o calendario para LocalTime e a API recebe este valor como se fosse UTC.
                    // Corrigi para converter data do date timepicker para UTC.
                    dataInicial = value.ToUtc();
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataInicial)));
                }
            }
            #endregion

            #region

            private DateTime? dataFinal;
            /// <summary>
            /// Converted and compared in the same way as DataInicial, independently of it.
            /// </summary>
            public DateTime? DataFinal
            {
                get { return dataFinal; }
                set
                {
                    if (Equals(dataFinal, value)) return;
                    // datetimepicker resolve o calendario para LocalTime e a API recebe este valor como se fosse UTC.
                    // Corrigi para converter data do date timepicker para UTC.
                    dataFinal = value.ToUtc();
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataFinal)));
                }
            }
       
            #endregion

            [field:NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        #endregion
        #region

        /// <summary>
        /// Storage location identifier and name. The id is compared as an integer and the name
        /// ordinally before each change is raised.
        /// </summary>
        public class LocalDeArmazenagemDTO : INotifyPropertyChanged
        {
            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Id;
            public int Id
            {
                get => _Id;
                set
                {
                    if (_Id == value) return;
                    _Id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Nome;
            public string Nome
            {
                get => _Nome;
                set
                {
                    if (string.Equals(_Nome, value, StringComparison.Ordinal)) return;
                    _Nome = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
                }
            }

            #endregion

            [field:NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        #endregion

        #region

        /// <summary>
        /// Item identifier, name and unit abbreviation. The id changes by integer equality; the
        /// strings change by ordinal, case-sensitive comparison.
        /// </summary>
        public class ItemDeEstoqueDTO : INotifyPropertyChanged
        {
            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Id;
            public int Id
            {
                get => _Id;
                set
                {
                    if (_Id == value) return;
                    _Id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Nome;
            public string Nome
            {
                get => _Nome;
                set
                {
                    if (string.Equals(_Nome, value, StringComparison.Ordinal)) return;
                    _Nome = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _AbreviaturaDaUnidade;
            public string AbreviaturaDaUnidade
            {
                get => _AbreviaturaDaUnidade;
                set
                {
                    if (string.Equals(_AbreviaturaDaUnidade, value, StringComparison.Ordinal)) return;
                    _AbreviaturaDaUnidade = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(AbreviaturaDaUnidade)));
                }
            }

            #endregion

            [field:NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        #endregion

        #region

        /// <summary>
        /// Lot identifier, number and expiry date. DataDeValidade is stored after ToUtc conversion,
        /// like the other dates in this file.
        /// </summary>
        public class LoteDTO : INotifyPropertyChanged
        {
            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Id;
            public int Id
            {
                get => _Id;
                set
                {
                    if (_Id == value) return;
                    _Id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }

            #endregion

            #region

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Numero;
            public string Numero
            {
                get => _Numero;
                set
                {
                    if (string.Equals(_Numero, value, StringComparison.Ordinal)) return;
                    _Numero = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Numero)));
                }
            }

                #endregion

            #region

            private DateTime? dataDeValidade;
            public DateTime? DataDeValidade
            {
                get { return dataDeValidade; }
                set
                {
                    if (Equals(dataDeValidade, value)) return;
                    // datetimepicker resolve o calendario para LocalTime e a API recebe este valor como se fosse UTC.
                    // Corrigi para converter data do date timepicker para UTC.
                    dataDeValidade = value.ToUtc();
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeValidade)));
                }
            }

                #endregion

            [field:NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        #endregion

        /// <summary>
        /// The card's own change event, kept out of serialization like the nested ones. A single
        /// replacement of Detalhes raises it three times.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises synchronously on the caller's thread. With no subscribers, the null-conditional
        /// call does nothing.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
