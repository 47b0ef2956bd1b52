/*
 * Holds a list of reconciliation entries, each pairing financial movement figures (entry, exit,
 * financial balance) with ledger figures (debit, credit, accounting balance), plus ids, a
 * description text and an origin text. Every setter compares the incoming value with the stored
 * one and returns early when they are equal. As a result, NotifyPropertyChanged from DTOBase fires
 * only on an actual change, using the matching PropertyNames constant. Nested entries serialize
 * through their DataContract with short member names and omit default values. Properties have no
 * ordering dependency and can be set in any order.
 */
using Constants;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Financial versus accounting ledger reconciliation; same shape and notification rules as the
    /// income-tax variant, but with its own contract name and a text origin field.
    /// </summary>
    public class ConciliacaoFinanceiroContabilDTO : DTOBase
    {
        /// <summary>
        /// No initializer, so Lancamentos returns null until a list is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Lancamento> lancamentos;

        /// <summary>
        /// object.Equals(null, null) is true, so assigning null while the list is still null raises
        /// no notification.
        /// </summary>
        public List<Lancamento> Lancamentos
        {
            get
            {
                return this.lancamentos;
            }

            set
            {
                // Reference comparison only: edits inside the same list do not notify.
                if (object.Equals(this.lancamentos, value))
                {
                    return;
                }

                this.lancamentos = value;
                // The field is updated before notifying, so a handler that reads Lancamentos
                // already sees the new list.
                this.NotifyPropertyChanged(PropertyNames.Lancamentos);
            }
        }

        /// <summary>
        /// Single-letter member names and this contract name form the serialized format; keep them
        /// stable to stay compatible.
        /// </summary>
        [DataContract(Name = "DC201", Namespace = "")]
        public class Lancamento : DTOBase
        {
            /// <summary>
            /// Always holds a value of UTC kind or null, because the Data setter is its only
            /// writer. Unlike the other fields, it stays visible in the debugger.
            /// </summary>
            private DateTime? dataDeReferencia;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idMovimentacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string historico;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorEntrada;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorSaida;

            /// <summary>
            /// Non-nullable, so an unset balance and a zero balance are indistinguishable.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorSaldoFinanceiro;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idLancamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string origemDoLancamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorDebito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorCredito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorSaldoContabil;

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
                    // different, so clearing a set id notifies once and clearing it again does
                    // nothing.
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

                // Kind is replaced with UTC without shifting the time value.
                set
                {
                    // DateTime equality compares ticks and ignores Kind. If 10:00 UTC is stored
                    // and 10:00 Local is assigned, they compare equal, the method returns here,
                    // and the stored kind stays UTC.
                    if (Nullable.Equals<DateTime>(this.Data, value))
                    {
                        return;
                    }

                    // Null is kept as null rather than being turned into a default date.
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
                    // Ordinal, case-sensitive comparison decides whether a notification fires.
                    if (string.Equals(this.historico, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    // Under ordinal comparison null and the empty string differ, so changing null
                    // to "" stores it and notifies.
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
                    // Null means no amount and differs from zero. Because the default of a
                    // nullable decimal is null, only null is omitted on serialization and an
                    // explicit 0 is still written.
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
            /// Not derived from ValorEntrada or ValorSaida here; callers must keep this balance
            /// consistent themselves.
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
                    // decimal.Equals compares numeric value only. With 1.0 stored, assigning 1.00
                    // returns here, so the stored value keeps scale 1 and no notification fires.
                    if (decimal.Equals(this.valorSaldoFinanceiro, value))
                    {
                        return;
                    }

                    this.valorSaldoFinanceiro = value;
                    // Fires only for a numeric change, e.g. 1.00 to 1.01.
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
                    // Same null handling as IdMovimentacao: null and a value count as different,
                    // two nulls as equal.
                    if (Nullable.Equals<int>(this.idLancamento, value))
                    {
                        return;
                    }

                    this.idLancamento = value;
                    this.NotifyPropertyChanged(PropertyNames.IdLancamento);
                }
            }

            /// <summary>
            /// Text origin occupies member H, which the income-tax variant uses for an integer id,
            /// so the two entry types are not interchangeable on the wire.
            /// </summary>
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string OrigemDoLancamento
            {
                get
                {
                    return this.origemDoLancamento;
                }

                set
                {
                    // Ordinal comparison, so "Banco" to "banco" counts as a change. Null and ""
                    // also differ here.
                    if (string.Equals(this.origemDoLancamento, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    this.origemDoLancamento = value;
                    this.NotifyPropertyChanged(PropertyNames.OrigemDoLancamento);
                }
            }

            /// <summary>
            /// Debit and credit are independent nullable amounts; nothing here computes
            /// ValorSaldoContabil from them.
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal? ValorDebito
            {
                get
                {
                    return this.valorDebito;
                }

                set
                {
                    // Null versus 0 counts as a change, so setting 0 on an unset debit notifies.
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
                    // Same rule as ValorDebito: null to 0 notifies, 0 to 0 does not.
                    if (Nullable.Equals<decimal>(this.valorCredito, value))
                    {
                        return;
                    }

                    this.valorCredito = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorCredito);
                }
            }

            /// <summary>
            /// Zero balance is not emitted and comes back as the default zero.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorSaldoContabil
            {
                get
                {
                    return this.valorSaldoContabil;
                }

                set
                {
                    // Numeric equality as in ValorSaldoFinanceiro; a change of scale alone is
                    // ignored.
                    if (decimal.Equals(this.valorSaldoContabil, value))
                    {
                        return;
                    }

                    this.valorSaldoContabil = value;
                    this.NotifyPropertyChanged(PropertyNames.ValorSaldoContabil);
                }
            }

            /// <summary>
            /// Declared after the serialized members, but placement has no effect on the contract
            /// because its property is excluded.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idAdiantamento;

            /// <summary>
            /// Kept out of serialization; survives only in the local object.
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
                    // Same null rules as the other int ids.
                    if (Nullable.Equals<int>(this.idAdiantamento, value))
                    {
                        return;
                    }

                    this.idAdiantamento = value;
                    // Change notification still fires even though the value is never serialized,
                    // so local listeners track it like any other property.
                    this.NotifyPropertyChanged(PropertyNames.IdAdiantamento);
                }
            }
        }
    }
}
