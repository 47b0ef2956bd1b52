/*
 * Holds one scale's configuration as a data contract for transfer and as a bindable object,
 * raising PropertyChanged itself rather than through a shared base class. Every property follows
 * the same path: the setter compares the incoming value with its backing field, returns early when
 * they are equal, stores the new value and only then calls InformaQueAlterouOConteudoDaPropriedade
 * with an args instance taken from PropertyChangedEventArgsCache. Because the field is written
 * before the event fires, handlers that read the property back see the new value. No setter
 * validates, trims or converts its input, so null, empty text, negative numbers and any list are
 * stored exactly as given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The contract name and member names are short codes that form the wire format. Renaming any
    /// of them breaks exchange with peers that still use the old names.
    /// </summary>
    [DataContract(Name = "DC065", Namespace = "")]
    public class BalancaDTO : INotifyPropertyChanged
    {
        #region Id

        /// <summary>
        /// Defaults to 0 both on a new instance and after deserializing a payload with no element
        /// A, so the two cases cannot be told apart from this field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// With EmitDefaultValue false, 0, false and null are left out of the payload. The receiver
        /// still ends up with the same default, but such values are invisible in the serialized
        /// text.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get { return _id; }
            set
            {
                // Plain int comparison, so assigning 0 to a new instance, or any value equal to
                // the current one, raises nothing.
                if (_id == value)
                    return;

                _id = value;

                // Runs after the field is written, so a handler reading Id gets the new value.
                // Calling it before the assignment would hand handlers the old one.
                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Id);
            }
        }

        #endregion

        #region TimeStamp

        /// <summary>
        /// Null until assigned. A null array is left out of the payload, but an empty array is not
        /// null and is still written as element B.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        /// <summary>
        /// Object.Equals compares array references, so a new array with the same bytes still
        /// notifies. Changing bytes in place does not.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                if (Object.Equals(_timeStamp, value))
                    return;

                // The array reference itself is stored, not a copy, so the caller and this object
                // share the same bytes after the assignment.
                _timeStamp = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        #endregion
        #region IdEmpresa e NomeDaEmpresa

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaEmpresa;

        /// <summary>
        /// IdEmpresa and NomeDaEmpresa are separate members with separate setters. Setting one
        /// never updates the other, so keeping the id and the name matched is up to the caller.
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdEmpresa
        {
            get { return _idEmpresa; }
            set
            {
                if (_idEmpresa == value)
                    return;

                _idEmpresa = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string NomeDaEmpresa
        {
            get { return _nomeDaEmpresa; }
            set
            {
                // Ordinal comparison treats null and "" as different values. Going from null to ""
                // notifies, and on the wire null is omitted while "" is written as element D.
                if (string.Equals(_nomeDaEmpresa, value, StringComparison.Ordinal))
                    return;

                _nomeDaEmpresa = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.NomeDaEmpresa);
            }
        }
        #endregion
        #region Nome e Prefixo, Ativa, Porta, TaxaDeTransmissao, BitsDeDados, Paridade, BitsDeParada, ControleDeFluxo, Comunicacao e EnderecoIP, NumeroDaPorta, NumeroDoUltimoTicket, IdUsuarioBloqueador, NomeDoUsuarioBloqueador, DataEHoraDoBloqueio e CoeficienteDeCorrecao, IdBalancaAuxiliar, LayoutTicket, IdsUsuariosAutorizados e IdsFazendasAutorizadas

        /// <summary>
        /// Nome through PadraoDeLeitura are connection and display settings. Most of them are plain
        /// strings, so the class neither parses nor range-checks any of them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prefixo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _porta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _taxaDeTransmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bitsDeDados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _paridade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bitsDeParada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _controleDeFluxo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _comunicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoIP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _numeroDaPorta;
        /// <summary>
        /// Declared with the connection fields and serialized as element R. Like the strings around
        /// it, it is compared ordinally and stored as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _padraoDeLeitura;

        /// <summary>
        /// Ticket counter and lock fields. The lock fields are nullable so that "no lock" can be
        /// represented as null rather than as 0 or a minimum date.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoUltimoTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUsuarioBloqueador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoUsuarioBloqueador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dataEHoraDoBloqueio;

        /// <summary>
        /// Nullable, so "no auxiliary scale" is null. An id of 0 is a distinct, non-null value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idBalancaAuxiliar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _coeficienteDeCorrecao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _layoutTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Int32> _idsUsuariosAutorizados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Int32> _idsFazendasAutorizadas;

        /// <summary>
        /// Nome and Prefixo are independent strings. Nothing here combines them or checks them for
        /// emptiness or uniqueness.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string Nome
        {
            get { return _nome; }
            set
            {
                if (string.Equals(_nome, value, StringComparison.Ordinal))
                    return;

                _nome = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Nome);
            }
        }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string Prefixo
        {
            get { return _prefixo; }
            set
            {
                if (string.Equals(_prefixo, value, StringComparison.Ordinal))
                    return;

                _prefixo = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Prefixo);
            }
        }

        /// <summary>
        /// Because defaults are not emitted, an inactive scale is sent with no Ativa element at
        /// all.
        /// </summary>
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public bool Ativa
        {
            get { return _ativa; }
            set
            {
                if (_ativa == value)
                    return;

                _ativa = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Ativa);
            }
        }

        /// <summary>
        /// Porta is text, while NumeroDaPorta is a separate nullable int with its own wire name.
        /// Setting one leaves the other untouched.
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string Porta
        {
            get { return _porta; }
            set
            {
                if (string.Equals(_porta, value, StringComparison.Ordinal))
                    return;

                _porta = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Porta);
            }
        }

        /// <summary>
        /// TaxaDeTransmissao, BitsDeDados, Paridade, BitsDeParada and ControleDeFluxo are strings,
        /// so they are compared as text. For example, "8" and "08" count as different values, and
        /// both are stored unchanged.
        /// </summary>
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string TaxaDeTransmissao
        {
            get { return _taxaDeTransmissao; }
            set
            {
                if (string.Equals(_taxaDeTransmissao, value, StringComparison.Ordinal))
                    return;

                _taxaDeTransmissao = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.TaxaDeTransmissao);
            }
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string BitsDeDados
        {
            get { return _bitsDeDados; }
            set
            {
                if (string.Equals(_bitsDeDados, value, StringComparison.Ordinal))
                    return;

                _bitsDeDados = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.BitsDeDados);
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public string Paridade
        {
            get { return _paridade; }
            set
            {
                if (string.Equals(_paridade, value, StringComparison.Ordinal))
                    return;

                _paridade = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Paridade);
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public string BitsDeParada
        {
            get { return _bitsDeParada; }
            set
            {
                if (string.Equals(_bitsDeParada, value, StringComparison.Ordinal))
                    return;

                _bitsDeParada = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.BitsDeParada);
            }
        }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string ControleDeFluxo
        {
            get { return _controleDeFluxo; }
            set
            {
                if (string.Equals(_controleDeFluxo, value, StringComparison.Ordinal))
                    return;

                _controleDeFluxo = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.ControleDeFluxo);
            }
        }

        /// <summary>
        /// Nothing ties Comunicacao to the other connection members. Porta, EnderecoIP and
        /// NumeroDaPorta are all stored and serialized whatever Comunicacao holds.
        /// </summary>
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string Comunicacao
        {
            get { return _comunicacao; }
            set
            {
                if (string.Equals(_comunicacao, value, StringComparison.Ordinal))
                    return;

                _comunicacao = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.Comunicacao);
            }
        }

        /// <summary>
        /// Held as raw text. No address parsing or format check takes place, so any string,
        /// including an empty one, is accepted.
        /// </summary>
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public string EnderecoIP
        {
            get { return _enderecoIP; }
            set
            {
                if (string.Equals(_enderecoIP, value, StringComparison.Ordinal))
                    return;

                _enderecoIP = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.EnderecoIP);
            }
        }

        /// <summary>
        /// The default of int? is null, so only null is omitted from the payload. A port number of
        /// 0 is non-null and is written as element Q.
        /// </summary>
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public int? NumeroDaPorta
        {
            get { return _numeroDaPorta; }
            set
            {
                // This resolves to object equality on the boxed nullables. Null equals null, and
                // null versus 0 counts as a change.
                if (int.Equals(_numeroDaPorta, value))
                    return;

                _numeroDaPorta = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.NumeroDaPorta);
            }
        }

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public string PadraoDeLeitura
        {
            get { return _padraoDeLeitura; }
            set
            {
                if (string.Equals(_padraoDeLeitura, value, StringComparison.Ordinal))
                    return;

                _padraoDeLeitura = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.PadraoDeLeitura);
            }
        }

        /// <summary>
        /// A plain settable int. The setter neither increments it nor prevents it from moving
        /// backwards, so assigning 5 after 10 simply stores 5 and notifies. A value of 0 is not
        /// emitted.
        /// </summary>
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public int NumeroDoUltimoTicket
        {
            get { return _numeroDoUltimoTicket; }
            set
            {
                if (_numeroDoUltimoTicket == value)
                    return;

                _numeroDoUltimoTicket = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.NumeroDoUltimoTicket);
            }
        }

        /// <summary>
        /// IdUsuarioBloqueador, NomeDoUsuarioBloqueador and DataEHoraDoBloqueio describe one lock,
        /// but each is set and notified on its own. A reader may see a partially updated lock
        /// between assignments.
        /// </summary>
        [DataMember(Name = "T", EmitDefaultValue = false)]
        public Int32? IdUsuarioBloqueador
        {
            get { return _idUsuarioBloqueador; }
            set
            {
                // Lifted nullable comparison: null equals null, and null differs from any number,
                // including 0.
                if (_idUsuarioBloqueador == value)
                    return;

                // Stored before the notification. The other lock members keep their previous
                // values until they are assigned separately.
                _idUsuarioBloqueador = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdUsuarioBloqueador);
            }
        }

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string NomeDoUsuarioBloqueador
        {
            get { return _nomeDoUsuarioBloqueador; }
            set
            {
                // Null and empty names are distinct here. Clearing the lock with "" instead of
                // null still sends element U.
                if (string.Equals(_nomeDoUsuarioBloqueador, value, StringComparison.Ordinal))
                    return;

                _nomeDoUsuarioBloqueador = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.NomeDoUsuarioBloqueador);
            }
        }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public DateTime? DataEHoraDoBloqueio
        {
            get { return _dataEHoraDoBloqueio; }
            set
            {
                // The nullables are compared as objects. Two nulls are equal, and DateTime
                // equality compares ticks only, so values that differ only in Kind do not notify.
                if (DateTime.Equals(_dataEHoraDoBloqueio, value))
                    return;

                // The value is stored with whatever Kind it arrives with. Nothing converts it to
                // local or UTC time before storing or sending it.
                _dataEHoraDoBloqueio = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.DataEHoraDoBloqueio);
            }
        }

        /// <summary>
        /// Null is omitted from the payload and 0 is written as element W. Nothing checks that this
        /// id differs from this scale's own Id.
        /// </summary>
        [DataMember(Name = "W", EmitDefaultValue = false)]
        public int? IdBalancaAuxiliar
        {
            get { return _idBalancaAuxiliar; }
            set
            {
                if (_idBalancaAuxiliar == value)
                    return;

                _idBalancaAuxiliar = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdBalancaAuxiliar);
            }
        }

        [DataMember(Name = "X", EmitDefaultValue = false)]
        public int CoeficienteDeCorrecao
        {
            get { return _coeficienteDeCorrecao; }
            set
            {
                // Like every int member here, 0 is not emitted, so a zero coefficient is absent
                // from the payload.
                if (_coeficienteDeCorrecao == value)
                    return;

                _coeficienteDeCorrecao = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.CoeficienteDeCorrecao);
            }
        }

        /// <summary>
        /// The ticket layout is an opaque string. Any content is stored and sent as is, and null is
        /// omitted from the payload.
        /// </summary>
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public string LayoutTicket
        {
            get { return _layoutTicket; }
            set
            {
                if (string.Equals(_layoutTicket, value, StringComparison.Ordinal))
                    return;

                _layoutTicket = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.LayoutTicket);
            }
        }

        /// <summary>
        /// Only replacing the list notifies. Adding or removing an id in the existing list changes
        /// the data without any notification reaching bound screens.
        /// </summary>
        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public List<Int32> IdsUsuariosAutorizados
        {
            // Returns the stored list itself, so a caller that modifies the returned list changes
            // this object's data directly.
            get { return _idsUsuariosAutorizados; }
            set
            {
                if (Object.Equals(_idsUsuariosAutorizados, value))
                    return;

                // The caller's list reference is kept, so later changes made through that
                // reference show up here without a notification. A null list is omitted from the
                // payload, while an empty list is still written.
                _idsUsuariosAutorizados = value;

                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdsUsuariosAutorizados);
            }
        }

        /// <summary>
        /// Member names are case-sensitive, so "a" is a different member from "A" (Id).
        /// </summary>
        [DataMember(Name = "a", EmitDefaultValue = false)]
        public List<Int32> IdsFazendasAutorizadas
        {
            // Without an explicit Order, the data contract serializer writes members in ordinal
            // name order. Because lowercase letters sort after uppercase, "a" comes after "Z", and
            // this list is the last element written.
            get { return _idsFazendasAutorizadas; }
            set
            {
                // Reference comparison, so assigning the same list instance again is ignored, even
                // if its contents were changed in the meantime.
                if (Object.Equals(_idsFazendasAutorizadas, value))
                    return;

                _idsFazendasAutorizadas = value;

                // Reports a change of the list instance only. Subscribers are not told which ids
                // were added or removed.
                InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgsCache.IdsFazendasAutorizadas);
            }
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Marking the backing field NonSerialized keeps subscribed screens out of binary
        /// serialization. The data contract serializer ignores the event anyway, because it is not
        /// a DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with a caller-supplied, shared args instance, so the name
        /// reported is whatever that instance holds.
        /// </summary>
        [DebuggerNonUserCode]
        protected void InformaQueAlterouOConteudoDaPropriedade(PropertyChangedEventArgs eventArgs)
        {
            // Copying to a local first means an unsubscribe from another thread between the null
            // check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscriber, for example on a freshly created instance, the setter still
            // stores the value and this call does nothing. Otherwise handlers run synchronously
            // before the setter returns, so an exception from a handler surfaces from the property
            // assignment after the field has already changed.
            if (handler != null)
                handler.Invoke(this, eventArgs);
        }

        #endregion
    }
}
