/*
 * Holds a list of Item records for transfer between client and server. Each Item stores one
 * record's fields and raises PropertyChanged only when a setter receives a value different from
 * the stored one. The outer class reports changes to Itens through the RaisePropertyChanged it
 * inherits from DTOBase, while each Item has its own event and raiser. Item is a data contract
 * with short wire names and omits default values, so zero, false and null members are left out of
 * serialized output. No setter validates, copies or range-checks its input; values are stored
 * exactly as given.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Classe auxiliar de serialização e transferência entre cliente e servidor
    /// </summary>
    public class ObrigacoesDTO : @DTOBase
    {
        #region Itens
        /// <summary>
        /// Backing list for Itens. The constructor does not create it, so it stays null until a
        /// list is assigned, and readers must handle null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ObrigacoesDTO.Item> _Itens;

        /// <summary>
        ///  Propriedade que expõe a lista de dados
        /// </summary>
        public System.Collections.Generic.List<ObrigacoesDTO.Item> Itens
        {
            get
            {
                return this._Itens;
            }

            set
            {
                // List does not override Equals, so this compares references. Assigning the same
                // instance, or null over null, raises nothing. A different list with identical
                // contents still raises. Adding or removing elements through the getter never
                // notifies, because only reassignment reaches this setter.
                if (object.Equals(this._Itens, value))
                    return;
                this._Itens = value;
                // Runs after the field is stored, so handlers that read Itens see the new list. It
                // uses the base class's notifier, not Item's.
                this.RaisePropertyChanged(nameof(this.Itens));
            }
        }
        #endregion
        #region Contrutores Serviços
        /// <summary>
        /// Construtor padrão
        /// </summary>
        public ObrigacoesDTO() { }
        #endregion

        #region Item
        /// <summary>
        /// Subclasse de serialização e transferência entre cliente e servidor
        /// </summary>
        [DataContract(Name = "DC217", Namespace = "")]
        public class Item : INotifyPropertyChanged
        {
            #region Id
            /// <summary>
            /// Start of Item's serialized members, mapped to wire names A through L in declaration
            /// order. With EmitDefaultValue off, an Id of 0 is not written, and a reader of that
            /// payload ends with the field's default of 0.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Id;

            /// <summary>
            /// Propriedade que expõe ao cliente o Id da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get
                {
                    return this._Id;
                }

                set
                {
                    // A plain value comparison. For example, changing Id from 0 to 7 raises "Id",
                    // and setting 7 again returns here without notifying.
                    if ((this._Id == value))
                        return;
                    this._Id = value;
                    // Notification follows the store, so handlers that read Id see the new value.
                    this.RaisePropertyChanged(nameof(this.Id));
                }
            }
            #endregion

            #region Nome
            /// <summary>
            /// Null until set. A null Nome is omitted from the payload and read back as null.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Nome;

            /// <summary>
            /// Propriedade que expõe ao cliente o Nome da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome
            {
                get
                {
                    return this._Nome;
                }

                set
                {
                    // An ordinal comparison is exact and case-sensitive. "Abc" over "abc" raises a
                    // change, and null over "" also counts as a change, while null over null does
                    // not.
                    if (string.Equals(this._Nome, value, System.StringComparison.Ordinal))
                        return;
                    this._Nome = value;
                    this.RaisePropertyChanged(nameof(this.Nome));
                }
            }
            #endregion

            #region Tipo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Tipo;

            /// <summary>
            /// Propriedade que expõe ao cliente o Tipo da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Tipo
            {
                get
                {
                    return this._Tipo;
                }

                set
                {
                    // Same ordinal rule as Nome: only an exact character-for-character match
                    // suppresses the event.
                    if (string.Equals(this._Tipo, value, System.StringComparison.Ordinal))
                        return;
                    this._Tipo = value;
                    this.RaisePropertyChanged(nameof(this.Tipo));
                }
            }
            #endregion

            #region IsRecorrente
            /// <summary>
            /// Because false is the default, an IsRecorrente of false is never written. The
            /// receiver still gets false, from the field's default.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsRecorrente;

            /// <summary>
            /// Propriedade que expõe ao cliente o IsRecorrente da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public bool IsRecorrente
            {
                get
                {
                    return this._IsRecorrente;
                }

                set
                {
                    // Booleans notify only on an actual flip, for example false to true.
                    if ((this._IsRecorrente == value))
                        return;
                    this._IsRecorrente = value;
                    this.RaisePropertyChanged(nameof(this.IsRecorrente));
                }
            }
            #endregion

            #region Periodicidade
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Periodicidade;

            /// <summary>
            /// Propriedade que expõe ao cliente o Periodicidade da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Periodicidade
            {
                get
                {
                    return this._Periodicidade;
                }

                set
                {
                    // Stored as free text with an ordinal equality check; nothing restricts which
                    // strings are accepted.
                    if (string.Equals(this._Periodicidade, value, System.StringComparison.Ordinal))
                        return;
                    this._Periodicidade = value;
                    this.RaisePropertyChanged(nameof(this.Periodicidade));
                }
            }
            #endregion

            #region IsDiaUtil
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsDiaUtil;

            /// <summary>
            /// Propriedade que expõe ao cliente o IsDiaUtil da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public bool IsDiaUtil
            {
                get
                {
                    return this._IsDiaUtil;
                }

                set
                {
                    if ((this._IsDiaUtil == value))
                        return;
                    this._IsDiaUtil = value;
                    this.RaisePropertyChanged(nameof(this.IsDiaUtil));
                }
            }
            #endregion

            #region Dia
            /// <summary>
            /// A Dia of 0 is omitted when serialized, and the reader cannot tell it apart from a
            /// Dia that was never set.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Dia;

            /// <summary>
            /// Propriedade que expõe ao cliente o Dia da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int Dia
            {
                get
                {
                    return this._Dia;
                }

                set
                {
                    if ((this._Dia == value))
                        return;
                    this._Dia = value;
                    this.RaisePropertyChanged(nameof(this.Dia));
                }
            }
            #endregion

            #region MesInicial
            /// <summary>
            /// Any int is accepted; values such as 0 or 13 are stored without complaint.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _MesInicial;

            /// <summary>
            /// Propriedade que expõe ao cliente o MesInicial da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int MesInicial
            {
                get
                {
                    return this._MesInicial;
                }

                set
                {
                    if ((this._MesInicial == value))
                        return;
                    this._MesInicial = value;
                    this.RaisePropertyChanged(nameof(this.MesInicial));
                }
            }
            #endregion

            #region AnoInicial
            /// <summary>
            /// As with MesInicial, no range is enforced, and 0 is dropped from the serialized
            /// output.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _AnoInicial;

            /// <summary>
            /// Propriedade que expõe ao cliente o AnoInicial da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int AnoInicial
            {
                get
                {
                    return this._AnoInicial;
                }

                set
                {
                    if ((this._AnoInicial == value))
                        return;
                    this._AnoInicial = value;
                    this.RaisePropertyChanged(nameof(this.AnoInicial));
                }
            }
            #endregion

            #region DiasPrimeiroAviso
            /// <summary>
            /// Negative counts are accepted as given. A value of 0 is not emitted.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _DiasPrimeiroAviso;

            /// <summary>
            /// Propriedade que expõe ao cliente o DiasPrimeiroAviso da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int DiasPrimeiroAviso
            {
                get
                {
                    return this._DiasPrimeiroAviso;
                }

                set
                {
                    if ((this._DiasPrimeiroAviso == value))
                        return;
                    this._DiasPrimeiroAviso = value;
                    this.RaisePropertyChanged(nameof(this.DiasPrimeiroAviso));
                }
            }
            #endregion

            #region IsPrazoPorCliente
            /// <summary>
            /// Default false, which is left out of the payload like the other flags.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsPrazoPorCliente;

            /// <summary>
            /// Propriedade que expõe ao cliente o IsPrazoPorCliente da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public bool IsPrazoPorCliente
            {
                get
                {
                    return this._IsPrazoPorCliente;
                }

                set
                {
                    if ((this._IsPrazoPorCliente == value))
                        return;
                    this._IsPrazoPorCliente = value;
                    this.RaisePropertyChanged(nameof(this.IsPrazoPorCliente));
                }
            }
            #endregion

            #region IsAtiva
            /// <summary>
            /// An IsAtiva of false is not serialized, so an inactive item arrives through the
            /// field's default rather than through an explicit member.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsAtiva;

            /// <summary>
            /// Propriedade que expõe ao cliente o IsAtiva da <strong>Obrigação</strong>
            /// </summary>
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public bool IsAtiva
            {
                get
                {
                    return this._IsAtiva;
                }

                set
                {
                    // Setting the same state again returns without notifying.
                    if ((this._IsAtiva == value))
                        return;
                    this._IsAtiva = value;
                    this.RaisePropertyChanged(nameof(this.IsAtiva));
                }
            }
            #endregion

            #region Contrutores Serviços
            /// <summary>
            /// Construtor padrão
            /// </summary>
            public Item() { }
            #endregion

            #region PropertyChanged
            /// <summary>
            /// Evento disparado quando uma propriedade é alterada
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Notifica a alteração de uma propriedade
            /// </summary>
            protected void RaisePropertyChanged(string propertyName)
            {
                // Copying the delegate to a local means a subscriber removed on another thread
                // between the check and the call cannot leave a null to invoke.
                PropertyChangedEventHandler handler = this.PropertyChanged;
                // The event is null while nobody is subscribed. When it is set, handlers run
                // synchronously on the thread that called the setter.
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
        #endregion
    }
}
