/*
 * Holds a field service order as a data contract, together with nested contract types for its
 * plots, supplies, machines, operators, machine time entries and labour entries. The order and the
 * first four child types use notifying setters: each compares the new value with the stored one,
 * stores it and raises PropertyChanged, and also raises the derived read-only members built from
 * that value. Derived members such as display texts, balances and filtered lists are recomputed on
 * every read and never cached. Copia copies scalars through the setters and then rebuilds each
 * child list from Clona copies, so a cloned order shares no child object with its source. The
 * short member names make up the wire contract that the other side expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Order of service exchanged as a data contract. Members marked with EmitDefaultValue = false
    /// are left out of the payload when they hold 0, false or null, so the receiver sees the type's
    /// default for them.
    /// </summary>
    [DataContract(Name = "DC112")]
    public class OrdemDeServicoDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// One field plot attached to the order. Setters raise PropertyChanged only when the value
        /// really changes.
        /// </summary>
        [DataContract(Name = "DC112a")]
        public class Lavoura : INotifyPropertyChanged
        {
            #region campos da tabela

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            /// <summary>
            /// Wire name "A". With EmitDefaultValue = false an Id of 0 is not written, and the
            /// receiver still reads 0 because that is the int default, so the value survives the
            /// round trip.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    // An equal value returns before the store. No PropertyChanged fires, which
                    // keeps repeated assignments of an identical value silent, such as those Copia
                    // makes onto an object that already matches.
                    if (id == value)
                        return;
                    id = value;
                    // nameof keeps the raised name in step with the property if it is renamed,
                    // which a literal string would not.
                    NotifyPropertyChanged(nameof(Id));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;
            /// <summary>
            /// An array is a reference type, so EmitDefaultValue = false skips only a null
            /// TimeStamp. An empty array is still written.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    // Object.Equals on arrays compares references. A new array with the same bytes
                    // still counts as a change and raises the notification.
                    if (Object.Equals(timeStamp, value))
                        return;
                    // Only the reference is stored and the bytes are not copied. A later change to
                    // the array's contents through another holder shows here as well and raises
                    // nothing.
                    timeStamp = value;
                    NotifyPropertyChanged(nameof(TimeStamp));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrdemDeServico;
            /// <summary>
            /// Links the plot to its order by id only. When the order is cloned, this value is
            /// copied as it stands and is not reset to the new order's Id.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdOrdemDeServico
            {
                get => idOrdemDeServico;
                set
                {
                    if (idOrdemDeServico == value)
                        return;
                    idOrdemDeServico = value;
                    NotifyPropertyChanged(nameof(IdOrdemDeServico));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int sequencia;
            /// <summary>
            /// Zero is omitted from the payload like every int member here, so the receiver cannot
            /// tell a sequence of 0 from one that was never set.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    // Plain int comparison. Setting the same number again is silent, and any other
                    // number notifies, with no range check.
                    if (sequencia == value)
                        return;
                    sequencia = value;
                    NotifyPropertyChanged(nameof(Sequencia));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idLavoura;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdLavoura
            {
                get => idLavoura;
                set
                {
                    // Stored as given. Nothing in this class checks that it matches IdFazenda or
                    // IdCultura.
                    if (idLavoura == value)
                        return;
                    idLavoura = value;
                    NotifyPropertyChanged(nameof(IdLavoura));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmpresa;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdEmpresa
            {
                get => idEmpresa;
                set
                {
                    if (idEmpresa == value)
                        return;
                    idEmpresa = value;
                    NotifyPropertyChanged(nameof(IdEmpresa));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idAnoAgricola;
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int IdAnoAgricola
            {
                get => idAnoAgricola;
                set
                {
                    if (idAnoAgricola == value)
                        return;
                    idAnoAgricola = value;
                    NotifyPropertyChanged(nameof(IdAnoAgricola));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string safra;
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Safra
            {
                get => safra;
                set
                {
                    // string.Equals handles null on either side. Null to null is no change, while
                    // null to empty counts as a change and notifies.
                    if (string.Equals(safra, value, StringComparison.Ordinal))
                        return;
                    safra = value;
                    NotifyPropertyChanged(nameof(Safra));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCultura;
            /// <summary>
            /// Held apart from NomeDaCultura. Changing the id raises nothing for the name, so the
            /// two stay as each was last assigned.
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int IdCultura
            {
                get => idCultura;
                set
                {
                    if (idCultura == value)
                        return;
                    idCultura = value;
                    NotifyPropertyChanged(nameof(IdCultura));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idFazenda;
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int IdFazenda
            {
                get => idFazenda;
                set
                {
                    if (idFazenda == value)
                        return;
                    idFazenda = value;
                    NotifyPropertyChanged(nameof(IdFazenda));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal area;
            /// <summary>
            /// Wire name "K". An Area of 0 is not written, and the receiver gets 0 back as the
            /// decimal default.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal Area
            {
                get => area;
                set
                {
                    // decimal.Equals compares numeric value and ignores scale. After 12.5 is
                    // stored, assigning 12.50 returns here and keeps 12.5, although the display
                    // text formats both as "12.50".
                    if (decimal.Equals(area, value))
                        return;
                    area = value;
                    // The display text includes Area, so it is notified too. Otherwise bound views
                    // keep showing the old area.
                    NotifyPropertyChanged(nameof(NomeDoTalhaoENomeDaVariedadeEArea));
                    // By the time either name is raised the field already holds the new area, so a
                    // handler for either name reads the current value.
                    NotifyPropertyChanged(nameof(Area));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal areaDaLavoura;
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal AreaDaLavoura
            {
                get => areaDaLavoura;
                set
                {
                    // Unlike Area, this value is not used in the display text, so only its own
                    // name is raised.
                    if (decimal.Equals(areaDaLavoura, value))
                        return;
                    areaDaLavoura = value;
                    NotifyPropertyChanged(nameof(AreaDaLavoura));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCentroDeCusto;
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int IdCentroDeCusto
            {
                get => idCentroDeCusto;
                set
                {
                    if (idCentroDeCusto == value)
                        return;
                    idCentroDeCusto = value;
                    NotifyPropertyChanged(nameof(IdCentroDeCusto));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;
            /// <summary>
            /// For an int? member the default is null, not 0, so a null is omitted on the wire
            /// while an explicit 0 is still written.
            /// </summary>
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio
            {
                get => idUnidadeDeNegocio;
                set
                {
                    // Nullable.Equals treats two nulls as equal and null against any value as
                    // different. Clearing a set value therefore notifies once, and clearing it
                    // again does not.
                    if (Nullable.Equals(idUnidadeDeNegocio, value))
                        return;
                    idUnidadeDeNegocio = value;
                    NotifyPropertyChanged(nameof(IdUnidadeDeNegocio));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaCultura;
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string NomeDaCultura
            {
                get => nomeDaCultura;
                set
                {
                    // Ordinal comparison, so a change in letter case alone counts as a change and
                    // notifies.
                    if (string.Equals(nomeDaCultura, value, StringComparison.Ordinal))
                        return;
                    nomeDaCultura = value;
                    NotifyPropertyChanged(nameof(NomeDaCultura));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaVariedade;
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string NomeDaVariedade
            {
                get => nomeDaVariedade;
                set
                {
                    if (string.Equals(nomeDaVariedade, value, StringComparison.Ordinal))
                        return;
                    nomeDaVariedade = value;
                    // NomeDaVariedade is part of the display text, so that text is re-notified
                    // here.
                    NotifyPropertyChanged(nameof(NomeDoTalhaoENomeDaVariedadeEArea));
                    NotifyPropertyChanged(nameof(NomeDaVariedade));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoDoTalhao;
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public string CodigoDoTalhao
            {
                get => codigoDoTalhao;
                set
                {
                    // The plot code feeds the order's CodigosDosTalhoes, but a change here raises
                    // nothing on the order. The order's text picks it up only on its next read.
                    if (string.Equals(codigoDoTalhao, value, StringComparison.Ordinal))
                        return;
                    codigoDoTalhao = value;
                    NotifyPropertyChanged(nameof(CodigoDoTalhao));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoTalhao;
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NomeDoTalhao
            {
                get => nomeDoTalhao;
                set
                {
                    if (string.Equals(nomeDoTalhao, value, StringComparison.Ordinal))
                        return;
                    nomeDoTalhao = value;
                    // NomeDoTalhao is part of the display text, so that text is re-notified here.
                    NotifyPropertyChanged(nameof(NomeDoTalhaoENomeDaVariedadeEArea));
                    NotifyPropertyChanged(nameof(NomeDoTalhao));
                }
            }

            #endregion

            #region campos derivados
            /// <summary>
            /// Display text built as "plot variety area ha". For example, NomeDoTalhao "T1",
            /// NomeDaVariedade "V2" and Area 12.5 give "T1 V2 12.50 ha". A null name leaves an
            /// empty slot between the spaces. The decimal separator follows the current culture.
            /// </summary>
            public string NomeDoTalhaoENomeDaVariedadeEArea
            {
                get
                {
                    // Built fresh on each read through string interpolation. Null names become
                    // empty slots. The area uses at least one integer digit and exactly two
                    // decimals, so 0 gives "0.00" and 1234.5 gives "1234.50" with no group
                    // separator.
                    return $"{NomeDoTalhao} {NomeDaVariedade} {Area:##0.00} ha";
                }
            }
            #endregion

            #region construtores
            /// <summary>
            /// Copies each field through its setter, so destino raises PropertyChanged for every
            /// value that differs. TimeStamp is copied by reference, so both objects share the same
            /// array. Both arguments must be non-null.
            /// </summary>
            public static void Copia(Lavoura origem, Lavoura destino)
            {
                // The final state does not depend on the order of these assignments, because no
                // setter reads another property. Only the sequence of raised notifications follows
                // this order.
                destino.Id = origem.Id;
                destino.TimeStamp = origem.TimeStamp;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                // Area on destino also raises the display text. At this point NomeDaVariedade and
                // NomeDoTalhao have not been copied yet, so a handler reading the text sees the
                // new area with the old names.
                destino.Area = origem.Area;
                destino.AreaDaLavoura = origem.AreaDaLavoura;
                destino.CodigoDoTalhao = origem.CodigoDoTalhao;
                destino.IdAnoAgricola = origem.IdAnoAgricola;
                destino.IdCentroDeCusto = origem.IdCentroDeCusto;
                destino.IdCultura = origem.IdCultura;
                destino.IdEmpresa = origem.IdEmpresa;
                destino.IdFazenda = origem.IdFazenda;
                destino.IdLavoura = origem.IdLavoura;
                destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
                destino.NomeDaCultura = origem.NomeDaCultura;
                // Each of these two name copies raises the display text again when the value
                // differs, so destino can raise that text up to three times in one Copia.
                destino.NomeDaVariedade = origem.NomeDaVariedade;
                destino.NomeDoTalhao = origem.NomeDoTalhao;
                destino.Safra = origem.Safra;
                destino.Sequencia = origem.Sequencia;
                // TimeStamp was already assigned above. This second assignment finds the same
                // reference, returns early and raises nothing.
                destino.TimeStamp = origem.TimeStamp;
            }

            /// <summary>
            /// Returns a new Lavoura with the same values. The copy has no PropertyChanged
            /// subscribers.
            /// </summary>
            public Lavoura Clona()
            {
                // A fresh Lavoura holds only defaults, and nothing is subscribed yet. Copia's
                // notifications during cloning therefore reach no handler.
                var result = new Lavoura();
                Copia(this, result);
                return result;
            }
            #endregion

            /// <summary>
            /// The event is kept out of serialization, so handlers never travel with the data.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Called only after the backing field is stored, so any handler that reads the
            /// property back gets the new value.
            /// </summary>
            protected void NotifyPropertyChanged(string propertyName)
            {
                // The null-conditional invoke reads the event field once. With no handler
                // attached, nothing is called and no event args are allocated.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Supply item of the order, with its dose and stock withdrawal quantities.
        /// </summary>
        [DataContract(Name = "DC112b")]
        public class Insumo : INotifyPropertyChanged
        {
            #region campos da tabela

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    // Same early return as the other setters. The supply's Id is compared as an
                    // int, and 0 is a valid value here.
                    if (id == value)
                        return;
                    id = value;
                    NotifyPropertyChanged(nameof(Id));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    // Reference comparison. Two distinct arrays with identical bytes count as a
                    // change and notify.
                    if (Object.Equals(timeStamp, value))
                        return;
                    timeStamp = value;
                    NotifyPropertyChanged(nameof(TimeStamp));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrdemDeServico;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdOrdemDeServico
            {
                get => idOrdemDeServico;
                set
                {
                    if (idOrdemDeServico == value)
                        return;
                    idOrdemDeServico = value;
                    NotifyPropertyChanged(nameof(IdOrdemDeServico));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeEstoque;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    // Only the stock item id is stored. NomeDoItem and NomeDaUnidade are separate
                    // members and are not refreshed when this id changes.
                    if (idItemDeEstoque == value)
                        return;
                    idItemDeEstoque = value;
                    NotifyPropertyChanged(nameof(IdItemDeEstoque));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal dose;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Dose
            {
                get => dose;
                set
                {
                    // Dose is not read by SaldoARetirar or by any other derived member in this
                    // class, so only its own name is raised.
                    if (decimal.Equals(dose, value))
                        return;
                    dose = value;
                    NotifyPropertyChanged(nameof(Dose));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidadeTotal;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal QuantidadeTotal
            {
                get => quantidadeTotal;
                set
                {
                    // decimal.Equals ignores scale, so 100 and 100.00 count as equal, and the
                    // second assignment neither stores nor notifies.
                    if (decimal.Equals(quantidadeTotal, value))
                        return;
                    quantidadeTotal = value;
                    // SaldoARetirar depends on this quantity, so it is notified together with it.
                    NotifyPropertyChanged(nameof(SaldoARetirar));
                    // The balance is raised first, then the quantity. Both handlers read values
                    // computed from the field already stored.
                    NotifyPropertyChanged(nameof(QuantidadeTotal));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoItem;
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NomeDoItem
            {
                get => nomeDoItem;
                set
                {
                    if (string.Equals(nomeDoItem, value, StringComparison.Ordinal))
                        return;
                    nomeDoItem = value;
                    NotifyPropertyChanged(nameof(NomeDoItem));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidade;
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string NomeDaUnidade
            {
                get => nomeDaUnidade;
                set
                {
                    if (string.Equals(nomeDaUnidade, value, StringComparison.Ordinal))
                        return;
                    nomeDaUnidade = value;
                    NotifyPropertyChanged(nameof(NomeDaUnidade));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoAlvoBiologico;
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NomeDoAlvoBiologico
            {
                get => nomeDoAlvoBiologico;
                set
                {
                    if (string.Equals(nomeDoAlvoBiologico, value, StringComparison.Ordinal))
                        return;
                    nomeDoAlvoBiologico = value;
                    NotifyPropertyChanged(nameof(NomeDoAlvoBiologico));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idContaDebito;
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? IdContaDebito
            {
                get => idContaDebito;
                set
                {
                    // A null debit account is omitted on the wire and arrives as null, while an id
                    // of 0 is written because the default of int? is null.
                    if (Nullable.Equals(idContaDebito, value))
                        return;
                    idContaDebito = value;
                    NotifyPropertyChanged(nameof(IdContaDebito));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaContaDebito;
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string NomeDaContaDebito
            {
                get => nomeDaContaDebito;
                set
                {
                    if (string.Equals(nomeDaContaDebito, value, StringComparison.Ordinal))
                        return;
                    // Held apart from IdContaDebito. Setting one raises nothing for the other.
                    nomeDaContaDebito = value;
                    NotifyPropertyChanged(nameof(NomeDaContaDebito));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal dosePorTanque;
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal DosePorTanque
            {
                get => dosePorTanque;
                set
                {
                    // Like Dose, this takes no part in SaldoARetirar, so only its own name is
                    // raised.
                    if (decimal.Equals(dosePorTanque, value))
                        return;
                    dosePorTanque = value;
                    NotifyPropertyChanged(nameof(DosePorTanque));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidadeRetirada;
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal QuantidadeRetirada
            {
                get => quantidadeRetirada;
                set
                {
                    // An increase here lowers SaldoARetirar one for one. With total 100, raising
                    // the withdrawn amount from 60 to 70 moves the balance from 40 to 30 when
                    // nothing was returned.
                    if (decimal.Equals(quantidadeRetirada, value))
                        return;
                    quantidadeRetirada = value;
                    // SaldoARetirar depends on this quantity, so it is notified together with it.
                    NotifyPropertyChanged(nameof(SaldoARetirar));
                    NotifyPropertyChanged(nameof(QuantidadeRetirada));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidadeDevolvida;
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal QuantidadeDevolvida
            {
                get => quantidadeDevolvida;
                set
                {
                    // An increase here raises SaldoARetirar one for one. With total 100 and 60
                    // withdrawn, returning 10 moves the balance from 40 to 50.
                    if (decimal.Equals(quantidadeDevolvida, value))
                        return;
                    quantidadeDevolvida = value;
                    // SaldoARetirar depends on this quantity, so it is notified together with it.
                    NotifyPropertyChanged(nameof(SaldoARetirar));
                    NotifyPropertyChanged(nameof(QuantidadeDevolvida));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private short sequencia;
            /// <summary>
            /// Declared as short, so callers can only assign values from -32768 to 32767. A
            /// sequence of 0 is omitted on the wire like the other numeric defaults.
            /// </summary>
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public short Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                        return;
                    sequencia = value;
                    NotifyPropertyChanged(nameof(Sequencia));
                }
            }

            #endregion

            #region campos derivados
            /// <summary>
            /// Balance still to be withdrawn. Returned quantities add back to the balance. For
            /// example, total 100, withdrawn 60 and returned 10 give 100 - 60 + 10 = 50. The result
            /// can be negative when more was withdrawn than the total.
            /// </summary>
            public decimal SaldoARetirar
            {
                get
                {
                    // Computed on every read from the three stored quantities, with nothing
                    // cached. decimal arithmetic throws OverflowException instead of wrapping if a
                    // result exceeds the decimal range.
                    return QuantidadeTotal - QuantidadeRetirada + QuantidadeDevolvida;
                }
            }
            #endregion

            #region construtores

            /// <summary>
            /// Copies each field through its setter. The quantities raise their own notification
            /// and SaldoARetirar on destino. TimeStamp is shared by reference.
            /// </summary>
            public static void Copia(Insumo origem, Insumo destino)
            {
                // Through the setters, destino raises PropertyChanged only for the values that
                // differ from its current ones.
                destino.Id = origem.Id;
                destino.TimeStamp = origem.TimeStamp;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.Dose = origem.Dose;
                destino.DosePorTanque = origem.DosePorTanque;
                destino.IdContaDebito = origem.IdContaDebito;
                destino.IdItemDeEstoque = origem.IdItemDeEstoque;
                destino.NomeDaContaDebito = origem.NomeDaContaDebito;
                destino.NomeDaUnidade = origem.NomeDaUnidade;
                destino.NomeDoAlvoBiologico = origem.NomeDoAlvoBiologico;
                destino.NomeDoItem = origem.NomeDoItem;
                // The quantities are copied in the order returned, withdrawn, total, and each one
                // raises SaldoARetirar. For a fresh destino and a source of 100, 60 and 10, a
                // listener reads 10, then -50, then 50.
                destino.QuantidadeDevolvida = origem.QuantidadeDevolvida;
                destino.QuantidadeRetirada = origem.QuantidadeRetirada;
                destino.QuantidadeTotal = origem.QuantidadeTotal;
                destino.Sequencia = origem.Sequencia;
            }

            /// <summary>
            /// Returns a new Insumo with the same values and no subscribers.
            /// </summary>
            public Insumo Clona()
            {
                // The clone starts with zero quantities and no subscribers. After Copia its
                // SaldoARetirar equals the source's, because the three inputs are copied.
                var result = new Insumo();
                Copia(this, result);
                return result;
            }
            #endregion

            /// <summary>
            /// The field: target applies NonSerialized to the compiler-generated delegate field,
            /// which keeps handlers out of binary serialization. The event is not a DataMember
            /// either, so the data contract never carries it.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(string propertyName)
            {
                // Same raising pattern as on Lavoura. A handler that throws propagates out of the
                // setter after the field has already been changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Machine or implement on the order. ConsomeCombustivel separates the two in
        /// MaquinasComMotor and Implementos.
        /// </summary>
        [DataContract(Name = "DC112c")]
        public class Maquina : INotifyPropertyChanged
        {
            #region campos da tabela

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;
                    id = value;
                    NotifyPropertyChanged(nameof(Id));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    if (Object.Equals(timeStamp, value))
                        return;
                    timeStamp = value;
                    NotifyPropertyChanged(nameof(TimeStamp));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrdemDeServico;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdOrdemDeServico
            {
                get => idOrdemDeServico;
                set
                {
                    if (idOrdemDeServico == value)
                        return;
                    idOrdemDeServico = value;
                    NotifyPropertyChanged(nameof(IdOrdemDeServico));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeImobilizado;
            /// <summary>
            /// The fixed-asset id is held apart from CodigoDeFrota and Descricao. No text here is
            /// refreshed when it changes.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdItemDeImobilizado
            {
                get => idItemDeImobilizado;
                set
                {
                    if (idItemDeImobilizado == value)
                        return;
                    idItemDeImobilizado = value;
                    NotifyPropertyChanged(nameof(IdItemDeImobilizado));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoDeFrota;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string CodigoDeFrota
            {
                get => codigoDeFrota;
                set
                {
                    // Ordinal comparison. The fleet code is kept exactly as given, including case
                    // and surrounding spaces.
                    if (string.Equals(codigoDeFrota, value, StringComparison.Ordinal))
                        return;
                    codigoDeFrota = value;
                    NotifyPropertyChanged(nameof(CodigoDeFrota));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricao;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Descricao
            {
                get => descricao;
                set
                {
                    if (string.Equals(descricao, value, StringComparison.Ordinal))
                        return;
                    descricao = value;
                    NotifyPropertyChanged(nameof(Descricao));
                }
            }


            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool consomeCombustivel;
            /// <summary>
            /// false is the default, and with EmitDefaultValue = false it is not written. A machine
            /// received without this member reads false and is counted among Implementos on the
            /// order.
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public bool ConsomeCombustivel
            {
                get => consomeCombustivel;
                set
                {
                    if (consomeCombustivel == value)
                        return;
                    consomeCombustivel = value;
                    // Changing this flag moves the machine between MaquinasComMotor and
                    // Implementos on the order, but the order raises neither name for it. Only
                    // replacing the whole Maquinas list does.
                    NotifyPropertyChanged(nameof(ConsomeCombustivel));
                }
            }
            #endregion

            #region construtores

            /// <summary>
            /// Copies each field through its setter. TimeStamp is shared by reference.
            /// </summary>
            public static void Copia(Maquina origem, Maquina destino)
            {
                // Each assignment goes through a setter, so destino notifies for every value that
                // differs. None of these setters raises another name.
                destino.Id = origem.Id;
                destino.TimeStamp = origem.TimeStamp;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.IdItemDeImobilizado = origem.IdItemDeImobilizado;
                destino.CodigoDeFrota = origem.CodigoDeFrota;
                destino.ConsomeCombustivel = origem.ConsomeCombustivel;
                destino.Descricao = origem.Descricao;
            }

            /// <summary>
            /// Builds a new Maquina filled through Copia. The TimeStamp array is shared with this
            /// instance, while the other members are value types or strings.
            /// </summary>
            public Maquina Clona()
            {
                var result = new Maquina();
                Copia(this, result);
                return result;
            }
            #endregion

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(string propertyName)
            {
                // A handler sees this Maquina as sender, not the order holding it. The order's
                // filtered lists are not refreshed by this event.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Operator assigned to the order. It can be linked to an employee through IdFuncionario.
        /// </summary>
        [DataContract(Name = "DC112d")]
        public class Operador : INotifyPropertyChanged
        {
            #region campos da tabela

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;
                    id = value;
                    NotifyPropertyChanged(nameof(Id));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    if (Object.Equals(timeStamp, value))
                        return;
                    timeStamp = value;
                    NotifyPropertyChanged(nameof(TimeStamp));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrdemDeServico;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdOrdemDeServico
            {
                get => idOrdemDeServico;
                set
                {
                    if (idOrdemDeServico == value)
                        return;
                    idOrdemDeServico = value;
                    NotifyPropertyChanged(nameof(IdOrdemDeServico));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOperador;
            /// <summary>
            /// Held and notified apart from Id. Each of the two is compared and raised on its own.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdOperador
            {
                get => idOperador;
                set
                {
                    if (idOperador == value)
                        return;
                    idOperador = value;
                    NotifyPropertyChanged(nameof(IdOperador));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nome;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Nome
            {
                get => nome;
                set
                {
                    // NomesDosOperadores on the order is built from this name, but renaming here
                    // raises nothing on the order. The order's text changes only on its next read.
                    if (string.Equals(nome, value, StringComparison.Ordinal))
                        return;
                    nome = value;
                    NotifyPropertyChanged(nameof(Nome));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idFuncionario;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdFuncionario
            {
                get => idFuncionario;
                set
                {
                    // Clearing the employee link to null notifies once. NomeDoFuncionario is left
                    // as it was and must be cleared separately.
                    if (Nullable.Equals(idFuncionario, value))
                        return;
                    idFuncionario = value;
                    NotifyPropertyChanged(nameof(IdFuncionario));
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoFuncionario;
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NomeDoFuncionario
            {
                get => nomeDoFuncionario;
                set
                {
                    if (string.Equals(nomeDoFuncionario, value, StringComparison.Ordinal))
                        return;
                    nomeDoFuncionario = value;
                    NotifyPropertyChanged(nameof(NomeDoFuncionario));
                }
            }
            #endregion

            #region construtores

            /// <summary>
            /// Copies each field through its setter. TimeStamp is shared by reference.
            /// </summary>
            public static void Copia(Operador origem, Operador destino)
            {
                // Here TimeStamp is copied last, not second as in the other Copia methods. Since
                // no setter reads another property, the order only affects the sequence of
                // notifications.
                destino.Id = origem.Id;
                destino.IdFuncionario = origem.IdFuncionario;
                destino.IdOperador = origem.IdOperador;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.Nome = origem.Nome;
                destino.NomeDoFuncionario = origem.NomeDoFuncionario;
                destino.TimeStamp = origem.TimeStamp;
            }

            public Operador Clona()
            {
                // New Operador with no subscribers, filled through Copia. It shares only the
                // TimeStamp array with this instance.
                var result = new Operador();
                Copia(this, result);
                return result;
            }
            #endregion

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Machine time entry. Unlike the other nested types it has plain auto-properties and
        /// raises no change notifications.
        /// </summary>
        [DataContract(Name = "DC112e")]
        public class Apontamento
        {
            #region campos da tabela

            /// <summary>
            /// An auto-property. Assignments are stored without comparison and raise nothing, so
            /// bound views do not refresh when entries change.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Same EmitDefaultValue rule as elsewhere: a null array is omitted and an empty one is
            /// written.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdOrdemDeServico { get; set; }

            /// <summary>
            /// Nullable link ids. A null is left out of the payload and arrives as null, while an
            /// explicit 0 is still sent.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? IdLavoura { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int? IdOperador { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdMaquina { get; set; }

            /// <summary>
            /// The first implement's id. Its display text comes from CodigoDeFrotaDoImplemento1 and
            /// DescricaoDoImplemento1, not from this id.
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdImplemento1 { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdImplemento2 { get; set; }

            /// <summary>
            /// Stored as given. Unlike the order's own dates, no DateTimeKind is applied here.
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public DateTime? DataEHoraInicio { get; set; }

            /// <summary>
            /// When this entry is last in the order's list, this value feeds DataDeFinalizacao with
            /// its Kind as stored, because no relabelling happens here.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public DateTime? DataEHoraTermino { get; set; }


            /// <summary>
            /// Stored readings only. HorasTrabalhadas is not computed from the difference between
            /// the two readings in this class.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal? HorimetroInicial { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal? HorimetroFinal { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal? HorasTrabalhadas { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal? AreaRealizada { get; set; }


            /// <summary>
            /// Stored as given, with no range check. Nothing here relates it to AreaRealizada or to
            /// the plot area.
            /// </summary>
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal? PercentagemRealizada { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string Observacoes { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public string CodigoDoTalhao { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NomeDoOperador { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public string DescricaoDaMaquina { get; set; }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public string CodigoDeFrotaDaMaquina { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public string DescricaoDoImplemento1 { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public string CodigoDeFrotaDoImplemento1 { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public string DescricaoDoImplemento2 { get; set; }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string CodigoDeFrotaDoImplemento2 { get; set; }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public int? IdCombustivel { get; set; }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int? IdLocalDeAbastecimento { get; set; }
                        
            /// <summary>
            /// Member names continue in lowercase after "Z". Data contract member names are
            /// case-sensitive, so "a" here and "A" are different members.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public decimal? QuantidadeDeCombustivel { get; set; }
                        
            [DataMember(Name = "b", EmitDefaultValue = false)]
            public decimal? UmidadeRelativa { get; set; }
                        
            [DataMember(Name = "c", EmitDefaultValue = false)]
            public decimal? Temperatura { get; set; }
                        
            /// <summary>
            /// All four field readings are nullable, so an entry can omit any of them and the
            /// receiver reads null for each one missing.
            /// </summary>
            [DataMember(Name = "d", EmitDefaultValue = false)]
            public decimal? VelocidadeDoVento { get; set; }
            #endregion

            #region campos derivados

            /// <summary>
            /// Period text. For example, a start and an end give "05/03/2024 07:30 A 05/03/2024
            /// 11:00". With only an end, the text starts with " A ". With neither, it is empty. The
            /// "/" in the format is replaced by the current culture's date separator.
            /// </summary>
            public string DescricaoDoPeriodo
            {
                get
                {
                    // Each half is formatted only when its date has a value. HH gives a 24-hour
                    // clock, and ":" in a custom format is replaced by the culture's time
                    // separator.
                    var parteInicial = !DataEHoraInicio.HasValue ? String.Empty :
                        $"{DataEHoraInicio.Value:dd/MM/yyyy HH:mm}";
                    var parteFinal = !DataEHoraTermino.HasValue ? String.Empty :
                        $" A {DataEHoraTermino.Value:dd/MM/yyyy HH:mm}";
                    // Plain concatenation with no trimming, so the result is never null. With
                    // neither date set, two empty parts give an empty string.
                    return parteInicial + parteFinal;
                }
            }

            /// <summary>
            /// Empty when both values are empty, and the description alone when there is no code. A
            /// code without a description yields "code - ".
            /// </summary>
            public string CodigoEDescricaoDaMaquina
            {
                get
                {
                    // IsNullOrEmpty treats null and empty alike but counts whitespace as present.
                    // A code of " " with description "Trator" gives "  - Trator".
                    if (String.IsNullOrEmpty(CodigoDeFrotaDaMaquina) && String.IsNullOrEmpty(DescricaoDaMaquina))
                        return String.Empty;
                    else if (String.IsNullOrEmpty(CodigoDeFrotaDaMaquina))
                        return DescricaoDaMaquina;
                    else
                        return CodigoDeFrotaDaMaquina + " - " + DescricaoDaMaquina;
                }
            }

            /// <summary>
            /// Same rule as CodigoEDescricaoDaMaquina, applied to the first implement.
            /// </summary>
            public string CodigoEDescricaoDoImplemento1
            {
                get
                {
                    // Same checks in the same order as for the machine. A description without a
                    // code is returned alone, with no separator.
                    if (String.IsNullOrEmpty(CodigoDeFrotaDoImplemento1) && String.IsNullOrEmpty(DescricaoDoImplemento1))
                        return String.Empty;
                    else if (String.IsNullOrEmpty(CodigoDeFrotaDoImplemento1))
                        return DescricaoDoImplemento1;
                    else
                        return CodigoDeFrotaDoImplemento1 + " - " + DescricaoDoImplemento1;
                }
            }

            /// <summary>
            /// Same rule as CodigoEDescricaoDaMaquina, applied to the second implement.
            /// </summary>
            public string CodigoEDescricaoDoImplemento2
            {
                get
                {
                    // Identical rule for the second implement. A whitespace code still counts as
                    // present and produces the " - " separator.
                    if (String.IsNullOrEmpty(CodigoDeFrotaDoImplemento2) && String.IsNullOrEmpty(DescricaoDoImplemento2))
                        return String.Empty;
                    else if (String.IsNullOrEmpty(CodigoDeFrotaDoImplemento2))
                        return DescricaoDoImplemento2;
                    else
                        return CodigoDeFrotaDoImplemento2 + " - " + DescricaoDoImplemento2;
                }
            }

            /// <summary>
            /// One line per non-empty entry, in the order machine, implement 1, implement 2. Empty
            /// entries are skipped, so no blank lines appear. It is empty when all three are empty.
            /// </summary>
            public string DescricoesDasMaquinasEImplementos
            {
                get
                {
                    // Each helper property is evaluated twice, once for the check and once for the
                    // Add. Both reads give the same text because they only combine strings.
                    var descricoes = new List<string>();
                    if (!String.IsNullOrEmpty(CodigoEDescricaoDaMaquina))
                        descricoes.Add(CodigoEDescricaoDaMaquina);
                    if (!String.IsNullOrEmpty(CodigoEDescricaoDoImplemento1))
                        descricoes.Add(CodigoEDescricaoDoImplemento1);
                    if (!String.IsNullOrEmpty(CodigoEDescricaoDoImplemento2))
                        descricoes.Add(CodigoEDescricaoDoImplemento2);
                    // Lines are joined with Environment.NewLine, which differs between platforms.
                    // FromList is only reached when at least one entry is present.
                    return descricoes.Any() ? Infra.TypeExtension.MyString.FromList(descricoes, Environment.NewLine) : String.Empty;
                }
            }
            #endregion

            #region construtores
            /// <summary>
            /// Copies every field. Id and IdOrdemDeServico are assigned twice, with the same
            /// result. TimeStamp is shared by reference.
            /// </summary>
            public static void Copia(Apontamento origem, Apontamento destino)
            {
                destino.Id = origem.Id;
                destino.TimeStamp = origem.TimeStamp;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.AreaRealizada = origem.AreaRealizada;
                destino.CodigoDeFrotaDaMaquina = origem.CodigoDeFrotaDaMaquina;
                destino.CodigoDeFrotaDoImplemento1 = origem.CodigoDeFrotaDoImplemento1;
                destino.CodigoDeFrotaDoImplemento2 = origem.CodigoDeFrotaDoImplemento2;
                destino.CodigoDoTalhao = origem.CodigoDoTalhao;
                // Dates are copied with their Kind as they are, since these auto-properties do no
                // UTC relabelling.
                destino.DataEHoraInicio = origem.DataEHoraInicio;
                destino.DataEHoraTermino = origem.DataEHoraTermino;
                destino.DescricaoDaMaquina = origem.DescricaoDaMaquina;
                destino.DescricaoDoImplemento1 = origem.DescricaoDoImplemento1;
                destino.DescricaoDoImplemento2 = origem.DescricaoDoImplemento2;
                destino.HorasTrabalhadas = origem.HorasTrabalhadas;
                destino.HorimetroFinal = origem.HorimetroFinal;
                destino.HorimetroInicial = origem.HorimetroInicial;
                destino.Id = origem.Id;
                destino.IdImplemento1 = origem.IdImplemento1;
                destino.IdImplemento2 = origem.IdImplemento2;
                destino.IdLavoura = origem.IdLavoura;
                destino.IdMaquina = origem.IdMaquina;
                destino.IdOperador = origem.IdOperador;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.NomeDoOperador = origem.NomeDoOperador;
                destino.Observacoes = origem.Observacoes;
                destino.PercentagemRealizada = origem.PercentagemRealizada;
                destino.IdCombustivel = origem.IdCombustivel;
                destino.IdLocalDeAbastecimento = origem.IdLocalDeAbastecimento;
                destino.QuantidadeDeCombustivel = origem.QuantidadeDeCombustivel;
                destino.Temperatura = origem.Temperatura;
                destino.UmidadeRelativa = origem.UmidadeRelativa;
                // Plain assignments raise no events, so copying an entry is silent for any
                // listener.
                destino.VelocidadeDoVento = origem.VelocidadeDoVento;
            }

            public Apontamento Clona()
            {
                // A fresh entry filled through Copia. It shares only the TimeStamp array with this
                // instance.
                var result = new Apontamento();
                Copia(this, result);
                return result;
            } 
            #endregion
        }

        /// <summary>
        /// Labour entry for one reference date. It has plain auto-properties with no change
        /// notifications.
        /// </summary>
        [DataContract(Name = "DC112f")]
        public class ApontamentoDeMaoDeObra
        {
            #region campos da tabela

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Labour entries have no TimeStamp member, unlike the other child types, so Copia has
            /// no array to share here.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeServico { get; set; }

            /// <summary>
            /// A non-nullable date. With EmitDefaultValue = false, DateTime.MinValue is left out of
            /// the payload.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataDeReferencia { get; set; }

            /// <summary>
            /// An int count. Zero is omitted on the wire and arrives as 0.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int NumeroDeFuncionarios { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal HorasTrabalhadas { get; set; }


            /// <summary>
            /// The target and the two rates are stored values. No member in this class applies them
            /// to ProducaoTotal.
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal Meta { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal RemuneracaoPorUnidade { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal RemuneracaoPorUnidadeAcimaDaMeta { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ProducaoTotal { get; set; }

            /// <summary>
            /// Stored, not computed. Nothing here ties it to ProducaoTotal, Meta or the rates, so
            /// it stays exactly as sent or assigned.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal RemuneracaoTotal { get; set; }
            #endregion


            #region construtores
            /// <summary>
            /// Copies every field, including stored totals. Nothing is recalculated.
            /// </summary>
            public static void Copia(ApontamentoDeMaoDeObra origem, ApontamentoDeMaoDeObra destino)
            {
                destino.Id = origem.Id;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                // Copied with its Kind as it is. Unlike the order's dates, no UTC relabel happens
                // here.
                destino.DataDeReferencia = origem.DataDeReferencia;
                destino.NumeroDeFuncionarios = origem.NumeroDeFuncionarios;
                destino.HorasTrabalhadas = origem.HorasTrabalhadas;
                destino.Meta = origem.Meta;
                destino.RemuneracaoPorUnidade = origem.RemuneracaoPorUnidade;
                destino.RemuneracaoPorUnidadeAcimaDaMeta = origem.RemuneracaoPorUnidadeAcimaDaMeta;
                destino.ProducaoTotal = origem.ProducaoTotal;
                destino.RemuneracaoTotal = origem.RemuneracaoTotal;
            }

            public ApontamentoDeMaoDeObra Clona()
            {
                // New entry filled through Copia. All members are value types, so the copy shares
                // nothing with this instance.
                var result = new ApontamentoDeMaoDeObra();
                Copia(this, result);
                return result;
            } 
            #endregion
        }

        #region metodos auxiliares de construcao

        /// <summary>
        /// Deep copy of the order. Scalars go through the setters, so destino raises notifications.
        /// Each child list is replaced by a new list of Clona copies, so edits to the copy never
        /// reach origem's children. Every list on origem must be non-null, or the foreach throws.
        /// </summary>
        public static void Copia(OrdemDeServicoDTO origem, OrdemDeServicoDTO destino)
        {
            // Scalar members come first, in no dependency order. Each setter on destino compares
            // and notifies on its own.
            destino.AnoFormatado = origem.AnoFormatado;
            destino.AreaTotal = origem.AreaTotal;
            destino.CapacidadeDoTanque = origem.CapacidadeDoTanque;
            // Reads the backing field. The setter on destino still re-applies the UTC kind.
            destino.DataCancelamento = origem.dataCancelamento;
            // Copied through the public getter. The setter on destino relabels the value as UTC
            // again, which leaves a value already marked UTC unchanged.
            destino.DataDeEmissao = origem.DataDeEmissao;
            // DataExecucaoFinal also raises DataDeFinalizacao on destino. At that moment destino
            // still holds its old Apontamentos, so a listener then reads a value mixing the new
            // date with the old entries.
            destino.DataExecucaoFinal = origem.DataExecucaoFinal;
            destino.DataExecucaoInicial = origem.DataExecucaoInicial;
            // Like DataCancelamento, this reads the backing field. The result is the same as using
            // the getter, which returns that field unchanged.
            destino.DataLiquidacao = origem.dataLiquidacao;
            destino.DescricaoDoContrato = origem.DescricaoDoContrato;
            destino.Id = origem.Id;
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.IdOrdemDeCompra = origem.IdOrdemDeCompra;
            destino.IdCoordenadorDeCampo = origem.IdCoordenadorDeCampo;
            destino.IdCultura = origem.IdCultura;
            destino.IdFaseDaCultura = origem.IdFaseDaCultura;
            destino.IdFazenda = origem.IdFazenda;
            destino.IdFornecedor = origem.IdFornecedor;
            destino.IdOperacaoAgricola = origem.IdOperacaoAgricola;
            destino.IdRequisicaoDeMaterial = origem.IdRequisicaoDeMaterial;
            destino.IdResponsavelTecnico = origem.IdResponsavelTecnico;
            destino.IdUsuario = origem.IdUsuario;
            destino.MotivoCancelamento = origem.MotivoCancelamento;
            destino.NomeDaCultura = origem.NomeDaCultura;
            destino.NomeDaFaseDaCultura = origem.NomeDaFaseDaCultura;
            destino.NomeDaFazenda = origem.NomeDaFazenda;
            destino.NomeDaOperacao = origem.NomeDaOperacao;
            destino.NomeDoCoordenadorDeCampo = origem.NomeDoCoordenadorDeCampo;
            destino.NomeDoResponsavelTecnico = origem.NomeDoResponsavelTecnico;
            destino.Numero = origem.Numero;
            destino.NumeroDoPedido = origem.NumeroDoPedido;
            destino.NumeroDeTanques = origem.NumeroDeTanques;
            destino.Observacao = origem.Observacao;
            destino.QuantidadeDeAgua = origem.QuantidadeDeAgua;
            destino.QuantidadeDeLavouras = origem.QuantidadeDeLavouras;
            destino.Safra = origem.Safra;
            destino.Situacao = origem.Situacao;
            // TimeStamp is shared by reference with origem, unlike the child lists, which are
            // rebuilt below.
            destino.TimeStamp = origem.TimeStamp;
            destino.ValorPorHa = origem.ValorPorHa;
            destino.Vazao = origem.Vazao;
            destino.MarchaDoTrator = origem.MarchaDoTrator;
            destino.RotacaoDoMotor = origem.RotacaoDoMotor;
            destino.PressaoNoPulverizador = origem.PressaoNoPulverizador;
            destino.TipoDeBico = origem.TipoDeBico;
            destino.UnidadeDePressao = origem.UnidadeDePressao;

            // A new list instance differs by reference, so this always raises Operadores and
            // NomesDosOperadores on destino. The other list assignments below behave the same way.
            destino.Operadores = new List<Operador>();
            // When origem.Operadores is null the foreach throws NullReferenceException. destino
            // already holds its new empty list by then, so it is left partly copied.
            foreach (var o in origem.Operadores)
            {
                // Adding to the list raises nothing. NomesDosOperadores was notified while the
                // list was still empty, so a handler reading it then got an empty text.
                destino.Operadores.Add(o.Clona());
            }

            // Assigning the empty list raises MaquinasComMotor and Implementos, and a handler
            // reading them at that moment gets two empty lists.
            destino.Maquinas = new List<Maquina>();
            foreach(var m in origem.Maquinas)
            {
                destino.Maquinas.Add(m.Clona());
            }

            // The plot texts are raised on this assignment while the list is empty. The clones
            // added next do not raise them again.
            destino.Lavouras = new List<Lavoura>();
            foreach(var t in origem.Lavouras)
            {
                destino.Lavouras.Add(t.Clona());
            }

            // Each cloned supply carries its own quantities, so SaldoARetirar on each copy matches
            // the source supply.
            destino.Insumos = new List<Insumo>();
            foreach(var p in origem.Insumos)
            {
                destino.Insumos.Add(p.Clona());
            }

            // DataDeFinalizacao is raised here with an empty list and falls back to
            // DataExecucaoFinal. After the loop it may read the last clone's end time instead,
            // with no further notification.
            destino.Apontamentos = new List<Apontamento>();
            foreach(var a in origem.Apontamentos)
            {
                destino.Apontamentos.Add(a.Clona());
            }

            destino.ApontamentosDeMaoDeObra = new List<ApontamentoDeMaoDeObra>();
            // The last list. After this loop destino holds no child object shared with origem,
            // though every child with a TimeStamp still shares its array.
            foreach(var m in origem.ApontamentosDeMaoDeObra)
            {
                destino.ApontamentosDeMaoDeObra.Add(m.Clona());
            }
        }

        /// <summary>
        /// Returns an independent copy of the order and all its child lists, with no subscribers.
        /// </summary>
        public OrdemDeServicoDTO Clona()
        {
            // A new order starts with null lists and default scalars. Copia assigns a new list for
            // each of the six collections, so a clone that completes never has a null list.
            var result = new OrdemDeServicoDTO();
            Copia(this, result);
            return result;
        }
        #endregion

        #region campos da tabela

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        /// <summary>
        /// EmitDefaultValue = false omits an Id of 0, and the receiver still reads 0 as the int
        /// default.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                NotifyPropertyChanged(nameof(Id));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // Reference comparison, as on the child types. Assigning a new array with the same
                // bytes notifies.
                if (Object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                NotifyPropertyChanged(nameof(TimeStamp));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                // Plain int comparison. A change here raises nothing for AnoFormatado or Safra.
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                NotifyPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string anoFormatado;
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string AnoFormatado
        {
            get => anoFormatado;
            set
            {
                // Held apart from IdAnoAgricola. Changing either raises nothing for the other.
                if (string.Equals(anoFormatado, value, StringComparison.Ordinal))
                    return;
                anoFormatado = value;
                NotifyPropertyChanged(nameof(AnoFormatado));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string safra;
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string Safra
        {
            get => safra;
            set
            {
                if (string.Equals(safra, value, StringComparison.Ordinal))
                    return;
                safra = value;
                NotifyPropertyChanged(nameof(Safra));
            }
        }

        /// <summary>
        /// Carries no DebuggerBrowsable attribute, unlike the other backing fields, so it shows in
        /// the debugger.
        /// </summary>
        private DateTime dataDeEmissao;
        /// <summary>
        /// Non-nullable date with EmitDefaultValue = false, so DateTime.MinValue is not written.
        /// The serializer assigns received values through this setter, so they are relabelled as
        /// UTC too.
        /// </summary>
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public DateTime DataDeEmissao
        {
            get => dataDeEmissao;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. A value equal in ticks but
                // with a different Kind returns here and keeps the stored Kind.
                if (DateTime.Equals(dataDeEmissao, value))
                    return;
                // SpecifyKind relabels the value without converting it. A local 10:00 is stored as
                // 10:00 UTC. Callers must pass a value that is already UTC.
                dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                NotifyPropertyChanged(nameof(DataDeEmissao));
            }
        }

        /// <summary>
        /// This field has no DebuggerBrowsable attribute either, so it and its property both show
        /// in the debugger.
        /// </summary>
        private DateTime dataExecucaoInicial;
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public DateTime DataExecucaoInicial
        {
            get => dataExecucaoInicial;
            set
            {
                // Ticks compare equal whatever the Kind, so setting the same clock value as Local
                // after a UTC one returns here and keeps the UTC kind.
                if (DateTime.Equals(dataExecucaoInicial, value))
                    return;
                // Same UTC relabeling as DataDeEmissao. The clock value is not shifted.
                dataExecucaoInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                NotifyPropertyChanged(nameof(DataExecucaoInicial));
            }
        }

        private DateTime dataExecucaoFinal;
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public DateTime DataExecucaoFinal
        {
            get => dataExecucaoFinal;
            set
            {
                if (DateTime.Equals(dataExecucaoFinal, value))
                    return;
                // Relabelled as UTC with no shift, the same as the start date.
                dataExecucaoFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                // DataDeFinalizacao falls back to this date, so it is notified together with it.
                NotifyPropertyChanged(nameof(DataDeFinalizacao));
                // Raised after DataDeFinalizacao. Both handlers read from the field already
                // stored.
                NotifyPropertyChanged(nameof(DataExecucaoFinal));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value)
                    return;
                idUsuario = value;
                NotifyPropertyChanged(nameof(IdUsuario));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFazenda;
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public int IdFazenda
        {
            get => idFazenda;
            set
            {
                if (idFazenda == value)
                    return;
                idFazenda = value;
                NotifyPropertyChanged(nameof(IdFazenda));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idOperacaoAgricola;
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int IdOperacaoAgricola
        {
            get => idOperacaoAgricola;
            set
            {
                if (idOperacaoAgricola == value)
                    return;
                idOperacaoAgricola = value;
                NotifyPropertyChanged(nameof(IdOperacaoAgricola));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCultura;
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public int IdCultura
        {
            get => idCultura;
            set
            {
                if (idCultura == value)
                    return;
                idCultura = value;
                NotifyPropertyChanged(nameof(IdCultura));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idFaseDaCultura;
        /// <summary>
        /// Member names "L1" and "X1" sit beside "L" and "X". Renaming any Name breaks the exchange
        /// with the other side of the contract.
        /// </summary>
        [DataMember(Name = "L1", EmitDefaultValue = false)]
        public int? IdFaseDaCultura
        {
            // Nullable id. A null is omitted on the wire and arrives as null.
            get => idFaseDaCultura;
            set
            {
                if (Nullable.Equals(idFaseDaCultura, value))
                    return;
                idFaseDaCultura = value;
                NotifyPropertyChanged(nameof(IdFaseDaCultura));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;
        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string Situacao
        {
            get => situacao;
            set
            {
                // Free text compared ordinally, so a change in case alone notifies.
                if (string.Equals(situacao, value, StringComparison.Ordinal))
                    return;
                situacao = value;
                NotifyPropertyChanged(nameof(Situacao));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int quantidadeDeLavouras;
        /// <summary>
        /// A stored count, not read from Lavouras. Replacing or editing the list leaves this number
        /// as it was.
        /// </summary>
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public int QuantidadeDeLavouras
        {
            get => quantidadeDeLavouras;
            set
            {
                if (quantidadeDeLavouras == value)
                    return;
                quantidadeDeLavouras = value;
                NotifyPropertyChanged(nameof(QuantidadeDeLavouras));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal areaTotal;
        /// <summary>
        /// Stored as given. It is not summed from the plots' Area values in this class.
        /// </summary>
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public decimal AreaTotal
        {
            get => areaTotal;
            set
            {
                if (decimal.Equals(areaTotal, value))
                    return;
                areaTotal = value;
                NotifyPropertyChanged(nameof(AreaTotal));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacao;
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public string Observacao
        {
            get => observacao;
            set
            {
                if (string.Equals(observacao, value, StringComparison.Ordinal))
                    return;
                observacao = value;
                NotifyPropertyChanged(nameof(Observacao));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numero;
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public string Numero
        {
            get => numero;
            set
            {
                if (string.Equals(numero, value, StringComparison.Ordinal))
                    return;
                numero = value;
                NotifyPropertyChanged(nameof(Numero));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? valorPorHa;
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public decimal? ValorPorHa
        {
            get => valorPorHa;
            set
            {
                // Nullable.Equals on decimal? compares numeric values, so 10.0 followed by 10.00
                // returns here and keeps the first scale.
                if (Nullable.Equals(valorPorHa, value))
                    return;
                valorPorHa = value;
                NotifyPropertyChanged(nameof(ValorPorHa));
            }
        }

        /// <summary>
        /// No DebuggerBrowsable attribute here, so this field shows in the debugger. Copia reads it
        /// directly instead of going through the getter.
        /// </summary>
        private DateTime? dataLiquidacao;
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public DateTime? DataLiquidacao
        {
            get => dataLiquidacao;
            set
            {
                // When both sides have a value, the comparison is on ticks only, so a value that
                // differs only in Kind is not stored.
                if (Nullable.Equals(dataLiquidacao, value))
                    return;
                // Null stays null. Any other value is relabeled as UTC without conversion.
                dataLiquidacao = value == null ? default(DateTime?) :
                    DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                NotifyPropertyChanged(nameof(DataLiquidacao));
            }
        }

        private DateTime? dataCancelamento;
        [DataMember(Name = "T", EmitDefaultValue = false)]
        public DateTime? DataCancelamento
        {
            get => dataCancelamento;
            set
            {
                // Clearing a set date to null notifies once. MotivoCancelamento is left as it was
                // and must be cleared on its own.
                if (Nullable.Equals(dataCancelamento, value))
                    return;
                // Null stays null. Any other value is relabeled as UTC without conversion.
                dataCancelamento = value == null ? default(DateTime?) :
                    DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                NotifyPropertyChanged(nameof(DataCancelamento));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string motivoCancelamento;
        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string MotivoCancelamento
        {
            get => motivoCancelamento;
            set
            {
                if (string.Equals(motivoCancelamento, value, StringComparison.Ordinal))
                    return;
                motivoCancelamento = value;
                NotifyPropertyChanged(nameof(MotivoCancelamento));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idOrdemDeCompra;
        [DataMember(Name = "V", EmitDefaultValue = false)]
        public int? IdOrdemDeCompra
        {
            get => idOrdemDeCompra;
            set
            {
                // Nullable id. Null is omitted on the wire, and any value, 0 included, is written.
                if (Nullable.Equals(idOrdemDeCompra, value))
                    return;
                idOrdemDeCompra = value;
                NotifyPropertyChanged(nameof(IdOrdemDeCompra));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoPedido;
        [DataMember(Name = "W", EmitDefaultValue = false)]
        public string NumeroDoPedido
        {
            get => numeroDoPedido;
            set
            {
                // Held apart from IdOrdemDeCompra. The two are set and notified independently.
                if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                    return;
                numeroDoPedido = value;
                NotifyPropertyChanged(nameof(NumeroDoPedido));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaCultura;
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public string NomeDaCultura
        {
            get => nomeDaCultura;
            set
            {
                if (string.Equals(nomeDaCultura, value, StringComparison.Ordinal))
                    return;
                nomeDaCultura = value;
                NotifyPropertyChanged(nameof(NomeDaCultura));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaFaseDaCultura;
        [DataMember(Name = "X1", EmitDefaultValue = false)]
        public string NomeDaFaseDaCultura
        {
            get => nomeDaFaseDaCultura;
            set
            {
                if (string.Equals(nomeDaFaseDaCultura, value, StringComparison.Ordinal))
                    return;
                nomeDaFaseDaCultura = value;
                NotifyPropertyChanged(nameof(NomeDaFaseDaCultura));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaFazenda;
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public string NomeDaFazenda
        {
            get => nomeDaFazenda;
            set
            {
                if (string.Equals(nomeDaFazenda, value, StringComparison.Ordinal))
                    return;
                nomeDaFazenda = value;
                NotifyPropertyChanged(nameof(NomeDaFazenda));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaOperacao;
        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public string NomeDaOperacao
        {
            get => nomeDaOperacao;
            set
            {
                if (string.Equals(nomeDaOperacao, value, StringComparison.Ordinal))
                    return;
                nomeDaOperacao = value;
                NotifyPropertyChanged(nameof(NomeDaOperacao));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricaoDoContrato;
        [DataMember(Name = "a", EmitDefaultValue = false)]
        public string DescricaoDoContrato
        {
            get => descricaoDoContrato;
            set
            {
                if (string.Equals(descricaoDoContrato, value, StringComparison.Ordinal))
                    return;
                descricaoDoContrato = value;
                NotifyPropertyChanged(nameof(DescricaoDoContrato));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idRequisicaoDeMaterial;
        [DataMember(Name = "b", EmitDefaultValue = false)]
        public int? IdRequisicaoDeMaterial
        {
            get => idRequisicaoDeMaterial;
            set
            {
                // Same nullable pattern: two nulls are equal, and null against a value notifies.
                if (Nullable.Equals(idRequisicaoDeMaterial, value))
                    return;
                idRequisicaoDeMaterial = value;
                NotifyPropertyChanged(nameof(IdRequisicaoDeMaterial));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal vazao;
        [DataMember(Name = "c", EmitDefaultValue = false)]
        public decimal Vazao
        {
            get => vazao;
            set
            {
                // decimal.Equals ignores scale, so reassigning the same amount with more trailing
                // zeros raises nothing.
                if (decimal.Equals(vazao, value))
                    return;
                vazao = value;
                NotifyPropertyChanged(nameof(Vazao));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int capacidadeDoTanque;
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public int CapacidadeDoTanque
        {
            get => capacidadeDoTanque;
            set
            {
                // Held as int, while NumeroDeTanques is decimal. Nothing here computes one from
                // the other or from QuantidadeDeAgua.
                if (capacidadeDoTanque == value)
                    return;
                capacidadeDoTanque = value;
                NotifyPropertyChanged(nameof(CapacidadeDoTanque));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal numeroDeTanques;
        [DataMember(Name = "e", EmitDefaultValue = false)]
        public decimal NumeroDeTanques
        {
            get => numeroDeTanques;
            set
            {
                // As a decimal, fractional counts such as 2.5 are kept. The value is stored, not
                // computed from the tank capacity.
                if (decimal.Equals(numeroDeTanques, value))
                    return;
                numeroDeTanques = value;
                NotifyPropertyChanged(nameof(NumeroDeTanques));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? quantidadeDeAgua;
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public int? QuantidadeDeAgua
        {
            get => quantidadeDeAgua;
            set
            {
                // Nullable int. A null is omitted on the wire and 0 is still sent.
                if (Nullable.Equals(quantidadeDeAgua, value))
                    return;
                quantidadeDeAgua = value;
                NotifyPropertyChanged(nameof(QuantidadeDeAgua));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idFornecedor;
        [DataMember(Name = "g", EmitDefaultValue = false)]
        public int? IdFornecedor
        {
            get => idFornecedor;
            set
            {
                if (Nullable.Equals(idFornecedor, value))
                    return;
                idFornecedor = value;
                NotifyPropertyChanged(nameof(IdFornecedor));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string marchaDoTrator;
        [DataMember(Name = "h", EmitDefaultValue = false)]
        public string MarchaDoTrator
        {
            get => marchaDoTrator;
            set
            {
                // Free text compared ordinally. Surrounding spaces are kept as given.
                if (string.Equals(marchaDoTrator, value, StringComparison.Ordinal))
                    return;
                marchaDoTrator = value;
                NotifyPropertyChanged(nameof(MarchaDoTrator));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? rotacaoDoMotor;
        [DataMember(Name = "i", EmitDefaultValue = false)]
        public int? RotacaoDoMotor
        {
            get => rotacaoDoMotor;
            set
            {
                // Nullable, so 0 is written while null is omitted, because the default of int? is
                // null.
                if (Nullable.Equals(rotacaoDoMotor, value))
                    return;
                rotacaoDoMotor = value;
                NotifyPropertyChanged(nameof(RotacaoDoMotor));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? pressaoNoPulverizador;
        [DataMember(Name = "j", EmitDefaultValue = false)]
        public int? PressaoNoPulverizador
        {
            get => pressaoNoPulverizador;
            set
            {
                // Stored as an int? with no unit. UnidadePressao is a separate string and is not
                // checked against it.
                if (Nullable.Equals(pressaoNoPulverizador, value))
                    return;
                pressaoNoPulverizador = value;
                NotifyPropertyChanged(nameof(PressaoNoPulverizador));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipoDeBico;
        [DataMember(Name = "k", EmitDefaultValue = false)]
        public string TipoDeBico
        {
            get => tipoDeBico;
            set
            {
                if (string.Equals(tipoDeBico, value, StringComparison.Ordinal))
                    return;
                tipoDeBico = value;
                NotifyPropertyChanged(nameof(TipoDeBico));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCoordenadorDeCampo;
        [DataMember(Name = "l", EmitDefaultValue = false)]
        public int? IdCoordenadorDeCampo
        {
            get => idCoordenadorDeCampo;
            set
            {
                // Held apart from NomeDoCoordenadorDeCampo. Setting the id leaves the name as it
                // was.
                if (Nullable.Equals(idCoordenadorDeCampo, value))
                    return;
                idCoordenadorDeCampo = value;
                NotifyPropertyChanged(nameof(IdCoordenadorDeCampo));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoCoordenadorDeCampo;
        [DataMember(Name = "m", EmitDefaultValue = false)]
        public string NomeDoCoordenadorDeCampo
        {
            get => nomeDoCoordenadorDeCampo;
            set
            {
                if (string.Equals(nomeDoCoordenadorDeCampo, value, StringComparison.Ordinal))
                    return;
                nomeDoCoordenadorDeCampo = value;
                NotifyPropertyChanged(nameof(NomeDoCoordenadorDeCampo));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idResponsavelTecnico;
        [DataMember(Name = "n", EmitDefaultValue = false)]
        public int? IdResponsavelTecnico
        {
            get => idResponsavelTecnico;
            set
            {
                // Same pairing as the field coordinator: the id and NomeDoResponsavelTecnico are
                // set and notified independently.
                if (Nullable.Equals(idResponsavelTecnico, value))
                    return;
                idResponsavelTecnico = value;
                NotifyPropertyChanged(nameof(IdResponsavelTecnico));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoResponsavelTecnico;
        [DataMember(Name = "o", EmitDefaultValue = false)]
        public string NomeDoResponsavelTecnico
        {
            get => nomeDoResponsavelTecnico;
            set
            {
                if (string.Equals(nomeDoResponsavelTecnico, value, StringComparison.Ordinal))
                    return;
                nomeDoResponsavelTecnico = value;
                NotifyPropertyChanged(nameof(NomeDoResponsavelTecnico));
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string unidadeDePressao;
        [DataMember(Name = "p", EmitDefaultValue = false)]
        public string UnidadeDePressao
        {
            get => unidadeDePressao;
            set
            {
                if (string.Equals(unidadeDePressao, value, StringComparison.Ordinal))
                    return;
                unidadeDePressao = value;
                NotifyPropertyChanged(nameof(UnidadeDePressao));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Lavoura> lavouras;
        /// <summary>
        /// A null list is omitted while an empty list is written, so the receiver can tell an empty
        /// list from a missing one.
        /// </summary>
        [DataMember(Name = "q", EmitDefaultValue = false)]
        public List<Lavoura> Lavouras
        {
            get => lavouras;
            set
            {
                // Reference comparison. Adding to or removing from the same list raises nothing,
                // and neither do the derived texts. Only assigning a different list notifies.
                if (Object.Equals(lavouras, value))
                    return;
                lavouras = value;
                // Both plot texts are built from this list, so they are notified with it.
                NotifyPropertyChanged(nameof(CodigosDosTalhoes));
                NotifyPropertyChanged(nameof(NomesDosTalhoes));
                // The list's own name is raised last, after both derived texts. All three read the
                // newly stored list.
                NotifyPropertyChanged(nameof(Lavouras));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Insumo> insumos;
        [DataMember(Name = "r", EmitDefaultValue = false)]
        public List<Insumo> Insumos
        {
            get => insumos;
            set
            {
                // No derived member on the order reads Insumos, so only its own name is raised.
                // Balances notify on each supply itself.
                if (Object.Equals(insumos, value))
                    return;
                insumos = value;
                NotifyPropertyChanged(nameof(Insumos));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Maquina> maquinas;
        [DataMember(Name = "s", EmitDefaultValue = false)]
        public List<Maquina> Maquinas
        {
            get => maquinas;
            set
            {
                if (Object.Equals(maquinas, value))
                    return;
                maquinas = value;
                // Both filtered views are built from this list, so they are notified with it.
                NotifyPropertyChanged(nameof(MaquinasComMotor));
                NotifyPropertyChanged(nameof(Implementos));
                // Raised after the two filtered views. Every handler reads the new list, because
                // the field was stored first.
                NotifyPropertyChanged(nameof(Maquinas));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Operador> operadores;
        [DataMember(Name = "t", EmitDefaultValue = false)]
        public List<Operador> Operadores
        {
            get => operadores;
            set
            {
                if (Object.Equals(operadores, value))
                    return;
                operadores = value;
                // The operator names text is built from this list, so it is notified with it.
                NotifyPropertyChanged(nameof(NomesDosOperadores));
                // Raised after NomesDosOperadores. Adding or renaming operators later raises
                // neither name.
                NotifyPropertyChanged(nameof(Operadores));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Apontamento> apontamentos;
        [DataMember(Name = "u", EmitDefaultValue = false)]
        public List<Apontamento> Apontamentos
        {
            get => apontamentos;
            set
            {
                // Reference comparison. Adding entries to the same list leaves DataDeFinalizacao
                // unnotified even when the new last entry changes it.
                if (Object.Equals(apontamentos, value))
                    return;
                apontamentos = value;
                // DataDeFinalizacao reads the last entry, so replacing the list can change it.
                NotifyPropertyChanged(nameof(DataDeFinalizacao));
                NotifyPropertyChanged(nameof(Apontamentos));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ApontamentoDeMaoDeObra> apontamentosDeMaoDeObra;
        [DataMember(Name = "v", EmitDefaultValue = false)]
        public List<ApontamentoDeMaoDeObra> ApontamentosDeMaoDeObra
        {
            get => apontamentosDeMaoDeObra;
            set
            {
                // No derived member reads labour entries, so only the list's own name is raised.
                if (Object.Equals(apontamentosDeMaoDeObra, value))
                    return;
                apontamentosDeMaoDeObra = value;
                NotifyPropertyChanged(nameof(ApontamentosDeMaoDeObra));
            }
        }
        #endregion

        #region campos derivados

        /// <summary>
        /// Plot codes joined with ", ". It is empty for a null or empty list. Null codes are passed
        /// to FromList as they are.
        /// </summary>
        public string CodigosDosTalhoes
        {
            get
            {
                // Both checks are needed: Any on a null list would throw ArgumentNullException,
                // and the first test short-circuits before it.
                if (Lavouras == null || !Lavouras.Any())
                    return string.Empty;
                // Codes are gathered in list order. Plots "A1" then "B2" give the list "A1", "B2"
                // before joining, and a null plot throws NullReferenceException in the lambda.
                var codigos = Lavouras.Select(l => l.CodigoDoTalhao).ToList();
                return Infra.TypeExtension.MyString.FromList(codigos, ", ");
            }
        }

        /// <summary>
        /// Plot names joined with ", ". It is empty for a null or empty list.
        /// </summary>
        public string NomesDosTalhoes
        {
            get
            {
                if (Lavouras == null || !Lavouras.Any())
                    return string.Empty;
                // Plot names are gathered in list order and passed to the same join with ", ".
                var codigos = Lavouras.Select(l => l.NomeDoTalhao).ToList();
                return Infra.TypeExtension.MyString.FromList(codigos, ", ");
            }
        }

        /// <summary>
        /// Operator names joined with ", ". It is empty for a null or empty list.
        /// </summary>
        public string NomesDosOperadores
        {
            get
            {
                if (Operadores == null || !Operadores.Any())
                    return string.Empty;
                // Operator names are taken in list order. A null operator throws
                // NullReferenceException in the lambda.
                var nomes = Operadores.Select(o => o.Nome).ToList();
                return Infra.TypeExtension.MyString.FromList(nomes, ", ");
            }
        }

        /// <summary>
        /// End date taken from the last entry in list order, not the latest end time. If the last
        /// entry has no end, DataExecucaoFinal is used even when earlier entries have one.
        /// </summary>
        public DateTime DataDeFinalizacao
        {
            get
            {
                // Entries ending at 11:00 then 09:00, in that order, give 09:00. The last entry's
                // date keeps its stored Kind, while the fallback carries UTC once
                // DataExecucaoFinal has been assigned.
                return Apontamentos != null && Apontamentos.Any() && Apontamentos.Last().DataEHoraTermino.HasValue ?
                    Apontamentos.Last().DataEHoraTermino.Value : DataExecucaoFinal;
            }
        }

        /// <summary>
        /// A new filtered list on every read. Adding to it does not change Maquinas, and it is null
        /// when Maquinas is null.
        /// </summary>
        public List<Maquina> MaquinasComMotor
        {
            get
            {
                // ToList evaluates the filter immediately, so the result reflects
                // ConsomeCombustivel at read time. A null machine throws NullReferenceException in
                // the lambda.
                return this.Maquinas == null ? null :
                    this.Maquinas.Where(m => m.ConsomeCombustivel).ToList();
            }
        }

        /// <summary>
        /// Machines that do not consume fuel, as a new list on every read. It is null when Maquinas
        /// is null.
        /// </summary>
        public List<Maquina> Implementos
        {
            get
            {
                // The predicate is the negation of MaquinasComMotor's, so together the two lists
                // place every non-null machine in exactly one of them.
                return this.Maquinas == null ? null :
                    this.Maquinas.Where(m => !m.ConsomeCombustivel).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Handlers are never serialized with the order.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The sender is the order itself. Child objects raise their own events, which are not
            // forwarded here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
