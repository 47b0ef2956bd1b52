/*
 * Holds one municipality record (numeric ids, a byte-array timestamp, names, codes and the state's
 * name and abbreviation) for data-contract serialization and raises PropertyChanged whenever a
 * stored value really changes. Each setter compares the old value with the new one, returns early
 * if they are equal, and otherwise stores the value and raises the event with a cached args
 * instance. The Nome and SiglaDoEstado setters also announce the computed NomeESiglaDoEstado.
 * Copia sends every stored field from one instance to another through these setters.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;


namespace DataTransfer.DTO
{
    /// <summary>
    /// The contract and member names come from NomesSerializados constants, so editing those
    /// constants changes the serialized shape that other parties must read.
    /// </summary>
    [DataContractAttribute(Name = NomesSerializados.DC004, Namespace = NomesSerializados.vazio)]
    public class MunicipioDTO : INotifyPropertyChanged
    {
        #region id
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Int32 id;
        [DataMemberAttribute(Name = NomesSerializados.A)]
        public Int32 Id
        {
            get { return id; }
            set
            {
                // The early return keeps assigning the same value silent, so bound listeners do
                // not refresh without need.
                if (id == value)
                    return;

                id = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }
        #endregion

        #region timestamp
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] timeStamp;
        [DataMemberAttribute(Name = NomesSerializados.B)]
        public byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // object.Equals on arrays compares references, so a new array with identical bytes
                // still counts as a change. Changing bytes inside the stored array raises nothing,
                // because only the reference is kept.
                if (object.Equals(timeStamp, value))
                    return;

                timeStamp = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }
        #endregion

        #region nome
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nome;
        [DataMemberAttribute(Name = NomesSerializados.C)]
        public string Nome
        {
            get { return nome; }
            set
            {
                // An ordinal comparison makes case matter: "sp" and "SP" differ. Two nulls are
                // equal, but null and "" are not.
                if (string.Equals(nome, value, StringComparison.Ordinal))
                    return;

                nome = value;
                // The field is already updated, so listeners reading the derived name here see the
                // new Nome.
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeESiglaDoEstado);
                RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
            }
        }
        #endregion

        #region codigo do municipio no IBGE
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string codigoIBGE;
        [DataMemberAttribute(Name = NomesSerializados.D)]
        public string CodigoIBGE
        {
            get { return codigoIBGE; }
            set
            {
                if (string.Equals(codigoIBGE, value, StringComparison.Ordinal))
                    return;

                codigoIBGE = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoIBGE);
            }
        }
        #endregion

        #region código de tom
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string codigoTom;
        [DataMemberAttribute(Name = NomesSerializados.E)]
        public string CodigoTom
        {
            get { return codigoTom; }
            set
            {
                if (string.Equals(codigoTom, value, StringComparison.Ordinal))
                    return;

                codigoTom = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoTom);
            }
        }
        #endregion

        #region id do estado
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Int32 idEstado;
        [DataMemberAttribute(Name = NomesSerializados.F)]
        public Int32 IdEstado
        {
            get { return idEstado; }
            set
            {
                if (idEstado == value)
                    return;

                idEstado = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.IdEstado);
            }
        }
        #endregion

        #region nome do estado
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDoEstado;
        [DataMemberAttribute(Name = NomesSerializados.G)]
        public string NomeDoEstado
        {
            get { return nomeDoEstado; }
            set
            {
                if (string.Equals(nomeDoEstado, value, StringComparison.Ordinal))
                    return;

                nomeDoEstado = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoEstado);
            }
        }
        #endregion

        #region sigla do estado
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string siglaDoEstado;
        [DataMemberAttribute(Name = NomesSerializados.H)]
        public string SiglaDoEstado
        {
            get { return siglaDoEstado; }
            set
            {
                if (string.Equals(siglaDoEstado, value, StringComparison.Ordinal))
                    return;

                siglaDoEstado = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeESiglaDoEstado);
                RaisePropertyChanged(PropertyChangedEventArgsCache.SiglaDoEstado);
            }
        }
        #endregion

        /// <summary>
        /// For example, Nome "Campinas" and SiglaDoEstado "SP" give "Campinas - SP". An empty or
        /// null Nome gives "" whatever the abbreviation is. A null abbreviation gives "Campinas -
        /// ". This property has no DataMember attribute, so it is not serialized.
        /// </summary>
        public string NomeESiglaDoEstado { get { return string.IsNullOrEmpty(Nome) ? string.Empty : Nome + " - " + SiglaDoEstado; } }

        /// <summary>
        /// Keeps the delegate's backing field out of binary serialization, so subscribers are not
        /// serialized along with the record.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }

        /// <summary>
        /// Throws NullReferenceException if either argument is null. Because Nome is set before
        /// SiglaDoEstado, NomeESiglaDoEstado can be raised twice, and the first notice pairs the
        /// new name with the old abbreviation.
        /// </summary>
        public static void Copia(MunicipioDTO origem, MunicipioDTO destino)
        {
            destino.CodigoIBGE = origem.CodigoIBGE;
            destino.CodigoTom = origem.CodigoTom;
            destino.Id = origem.Id;
            destino.IdEstado = origem.IdEstado;
            destino.Nome = origem.Nome;
            destino.NomeDoEstado = origem.NomeDoEstado;
            destino.SiglaDoEstado = origem.SiglaDoEstado;
            // The array reference is shared, not cloned, so both instances point at the same
            // bytes.
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
