/*
 * Holds a list of entries, each a change-notifying record of ids, amounts, balances and timestamps
 * serialized through data-contract attributes with single-letter member names. Every setter
 * compares the incoming value with the stored one and returns early when they are equal. Otherwise
 * it stores the value and calls NotifyPropertyChanged from DTOBase with the matching PropertyNames
 * constant, so repeating an assignment never notifies. The three DateTime setters also mark the
 * stored value's Kind as Utc. IdAdiantamento is kept in memory only and left out of serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using System.Diagnostics;
using Constants;

namespace DataTransfer.DTO
{
    public class ConciliacaoFinanceiroIRPFDTO : DTOBase
    {
        /// <summary>
        /// Hidden from the debugger's variable view so only the property shows, as with the other
        /// fields marked the same way.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Lancamento> lancamentos;

        public List<Lancamento> Lancamentos
        {
            get
            {
                return this.lancamentos;
            }

            set
            {
                // List does not override Equals, so this is reference equality: reassigning the
                // same instance does nothing, while a new list with identical entries still
                // notifies. Adding or removing items in the current list never passes through this
                // setter.
                if (object.Equals(this.lancamentos, value))
                {
                    return;
                }

                this.lancamentos = value;
                this.NotifyPropertyChanged(PropertyNames.Lancamentos);
            }
        }

        /// <summary>
        /// The contract name and empty namespace fix the element names on the wire. Changing them,
        /// or any member Name below, stops payloads written with the current names from reading
        /// back.
        /// </summary>
        [DataContract(Name = "DC204", Namespace = "")]
        public class Lancamento : DTOBase
        {
            private DateTime? dataDeReferencia;

            private DateTime? dataEHoraAtualizacao;

            private DateTime? dataEHoraAtualizacaoOrigem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idMovimentacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string historico;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorEntrada;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorSaida;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorSaldoFinanceiro;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idLancamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idOrigem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorDebito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorCredito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorSaldoContabil;

            /// <summary>
            /// EmitDefaultValue false omits the member when it is null, so a missing element and a
            /// null value read back the same.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int? IdMovimentacao
            {
                get
                {
                    return this.idMovimentacao;
                }

                set
                {
                    // Nullable.Equals treats two nulls as equal and null versus a value as
                    // different, so setting null over 5 notifies but null over null returns early.
                    if (Nullable.Equals<int>(this.idMovimentacao, value))
                    {
                        return;
                    }

                    this.idMovimentacao = value;
                    this.NotifyPropertyChanged(PropertyNames.IdMovimentacao);
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime? Data
            {
                get
                {
                    return dataDeReferencia;
                }

                set
                {
                    // Compares through the getter, which returns the same stored field. DateTime
                    // equality checks ticks only, not Kind, so assigning the same clock time
                    // marked Local counts as unchanged and the stored Utc-marked value stays.
                    if (Nullable.Equals<DateTime>(this.Data, value))
                    {
                        return;
                    }

                    // SpecifyKind relabels without converting: 10:00 Local is stored as 10:00 Utc,
                    // not shifted by any offset.
                    this.dataDeReferencia = value.HasValue
                        ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc))
                        : null;
                    this.NotifyPropertyChanged(PropertyNames.Data);
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Historico
            {
                get
                {
                    return this.historico;
                }

                set
                {
                    // Ordinal comparison is case sensitive, so replacing "abc" with "ABC" stores
                    // the new text and notifies.
                    if (string.Equals(this.historico, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    this.historico = value;
                    this.NotifyPropertyChanged(PropertyNames.Historico);
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal? ValorEntrada
            {
                get
                {
                    return this.valorEntrada;
                }

                set
                {
                    if (Nullable.Equals<decimal>(this.valorEntrada, value))
                    {
                        return;
                    }

                    this.valorEntrada = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorEntrada);
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal? ValorSaida
            {
                get
                {
                    return this.valorSaida;
                }

                set
                {
                    if (Nullable.Equals<decimal>(this.valorSaida, value))
                    {
                        return;
                    }

                    this.valorSaida = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorSaida);
                }
            }

            /// <summary>
            /// A non-nullable decimal with EmitDefaultValue false is not written when it is 0.
            /// Reading it back leaves the field at its default 0, so the value still round-trips.
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal ValorSaldoFinanceiro
            {
                get
                {
                    return this.valorSaldoFinanceiro;
                }

                set
                {
                    // decimal.Equals ignores scale, so setting 1.00 over a stored 1.0 returns
                    // early and the stored value keeps one decimal place, which shows when it is
                    // formatted.
                    if (decimal.Equals(this.valorSaldoFinanceiro, value))
                    {
                        return;
                    }

                    this.valorSaldoFinanceiro = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorSaldoFinanceiro);
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdLancamento
            {
                get
                {
                    return this.idLancamento;
                }

                set
                {
                    if (Nullable.Equals<int>(this.idLancamento, value))
                    {
                        return;
                    }

                    this.idLancamento = value;
                    this.NotifyPropertyChanged(PropertyNames.IdLancamento);
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdOrigem
            {
                get
                {
                    return this.idOrigem;
                }

                set
                {
                    if (Nullable.Equals<int>(this.idOrigem, value))
                    {
                        return;
                    }

                    this.idOrigem = value;
                    this.NotifyPropertyChanged(PropertyNames.IdOrigem);
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal? ValorDebito
            {
                get
                {
                    return this.valorDebito;
                }

                set
                {
                    if (Nullable.Equals<decimal>(this.valorDebito, value))
                    {
                        return;
                    }

                    this.valorDebito = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorDebito);
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal? ValorCredito
            {
                get
                {
                    return this.valorCredito;
                }

                set
                {
                    if (Nullable.Equals<decimal>(this.valorCredito, value))
                    {
                        return;
                    }

                    this.valorCredito = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorCredito);
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorSaldoContabil
            {
                get
                {
                    return this.valorSaldoContabil;
                }

                set
                {
                    if (decimal.Equals(this.valorSaldoContabil, value))
                    {
                        return;
                    }

                    this.valorSaldoContabil = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorSaldoContabil);
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public DateTime? DataEHoraAtualizacao
            {
                get
                {
                    return dataEHoraAtualizacao;
                }

                set
                {
                    if (Nullable.Equals<DateTime>(this.dataEHoraAtualizacao, value))
                    {
                        return;
                    }

                    // Same relabel-to-Utc step as Data. Because the early return compares ticks
                    // only, a change of Kind alone never reaches this line.
                    this.dataEHoraAtualizacao = value.HasValue
                        ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc))
                        : null;
                    this.NotifyPropertyChanged(PropertyNames.DataEHoraAtualizacao);
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public DateTime? DataEHoraAtualizacaoOrigem
            {
                get
                {
                    return dataEHoraAtualizacaoOrigem;
                }

                set
                {
                    // As with the other two timestamps, Kind is ignored here, and the stored value
                    // ends up either null or marked Utc.
                    if (Nullable.Equals<DateTime>(this.dataEHoraAtualizacaoOrigem, value))
                    {
                        return;
                    }

                    this.dataEHoraAtualizacaoOrigem = value.HasValue
                        ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc))
                        : null;
                    this.NotifyPropertyChanged(PropertyNames.DataEHoraAtualizacaoOrigem);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idAdiantamento;

            /// <summary>
            /// IgnoreDataMember keeps this out of the contract, so an entry that is serialized and
            /// read back has IdAdiantamento null even if it was set. Setting it in memory still
            /// notifies like the other properties.
            /// </summary>
            [IgnoreDataMember]
            public int? IdAdiantamento
            {
                get
                {
                    return this.idAdiantamento;
                }

                set
                {
                    if (Nullable.Equals<int>(this.idAdiantamento, value))
                    {
                        return;
                    }

                    this.idAdiantamento = value;
                    this.NotifyPropertyChanged(PropertyNames.IdAdiantamento);
                }
            }
        }
    }
}
