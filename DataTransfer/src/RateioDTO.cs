/*
 * Holds one serializable record made of three integer ids, an optional id, a reference date and
 * two lists of nested entries, named Origem and Destino. Every property setter first compares the
 * new value with the stored one and returns early on a match. Otherwise it stores the value and
 * raises a change notification, passing a shared args object from PropertyChangedEventArgsCache.
 * The wire names are the short DataContract and DataMember names, not the C# names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// DataContractSerializer writes the contract name "DC090" and the member names "A" to "G".
    /// Renaming a C# property keeps the serialized form, but changing a Name value breaks data
    /// exchanged with the other side.
    /// </summary>
    [DataContract(Name = "DC090")]
    public class RateioDTO : DTOBase
    {
        [DataMember(Name = "A")]
        public int IdEmpresa
        {
            get => this.idEmpresa;
            set
            {
                // Setting the value it already holds, for example 5 over 5, raises no
                // notification, so listeners only see real changes.
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        /// <summary>
        /// Hiding the backing field keeps the debugger view to the property alone.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DataMember(Name = "B")]
        public int IdAnoAgricola
        {
            get => this.idAnoAgricola;
            set
            {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;

        [DataMember(Name = "C")]
        public int IdCentroDeCustos
        {
            get => this.idCentroDeCustos;
            set
            {
                if (idCentroDeCustos == value)
                    return;
                idCentroDeCustos = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCustos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCentroDeCustos;

        [DataMember(Name = "D")]
        public int? IdUnidadeDeNegocio
        {
            get => this.idUnidadeDeNegocio;
            set
            {
                // Nullable.Equals treats two nulls as equal and null against any number as
                // different. So null to null is silent, while null to 3 or 3 to null notifies.
                if (Nullable.Equals<int>(idUnidadeDeNegocio, value))
                    return;
                idUnidadeDeNegocio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;

        [DataMember(Name = "E")]
        public DateTime DataDeReferencia
        {
            get
            {
                return this.dataDeReferencia;
            }

            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. A value with the same
                // ticks but a Local or Unspecified kind is therefore skipped, and the stored Kind
                // stays as it was.
                if (DateTime.Equals(dataDeReferencia, value))
                    return;
                // SpecifyKind only relabels the value and does not convert the clock time. For
                // example, 10:00 Local is stored as 10:00 Utc, so callers must pass a time that is
                // already UTC.
                dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeReferencia);
            }
        }

        /// <summary>
        /// Unlike the other backing fields, this one has no DebuggerBrowsable attribute, so it
        /// shows in the debugger next to the property.
        /// </summary>
        private DateTime dataDeReferencia;

        [DataMember(Name = "F")]
        public List<Origem> Origens
        {
            get => this.origens;
            set
            {
                // List does not override Equals, so this is a reference check. Assigning a
                // different list with the same items notifies, while adding items to the current
                // list raises nothing here.
                if (object.Equals(origens, value))
                    return;
                origens = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Origens);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Origem> origens;

        [DataMember(Name = "G")]
        public List<Destino> Destinos
        {
            get => this.destinos;
            set
            {
                if (object.Equals(destinos, value))
                    return;
                destinos = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Destinos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Destino> destinos;

        /// <summary>
        /// Raises its own PropertyChanged through the event below instead of deriving from DTOBase
        /// like Destino.
        /// </summary>
        [DataContract(Name = "DC091")]
        public class Origem : INotifyPropertyChanged
        {
            [DataMember(Name = "A")]
            public int IdContaContabil
            {
                get => this.idContaContabil;
                set
                {
                    if (idContaContabil == value)
                        return;
                    idContaContabil = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaContabil);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaContabil;

            [DataMember(Name = "B")]
            public decimal ValorARatear
            {
                get => this.valorARatear;
                set
                {
                    // decimal.Equals compares numeric value, so 1.0m and 1.00m count as equal. The
                    // setter then keeps the old scale.
                    if (decimal.Equals(valorARatear, value))
                        return;
                    valorARatear = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorARatear);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorARatear;

            /// <summary>
            /// The field target puts NonSerialized on the event's generated delegate field, so
            /// formatters that honor it skip the subscribers. The event is not a DataMember, so the
            /// data contract never carries it.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The null-conditional call reads the delegate once, so having no subscribers is a
            /// no-op.
            /// </summary>
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) => this.PropertyChanged?.Invoke(this, eventArgs);
        }

        [DataContract(Name = "DC092")]
        public class Destino : DTOBase
        {
            [DataMember(Name = "A")]
            public int TipoDeDestino
            {
                get => this.tipoDeDestino;
                set
                {
                    if (tipoDeDestino == value)
                        return;
                    tipoDeDestino = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeDestino);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int tipoDeDestino;

            [DataMember(Name = "B")]
            public int IdDestino
            {
                get => this.idDestino;
                set
                {
                    if (idDestino == value)
                        return;
                    idDestino = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdDestino);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idDestino;

            [DataMember(Name = "C")]
            public int? IdUnidadeDeNegocio
            {
                get => this.idUnidadeDeNegocio;
                set
                {
                    if (Nullable.Equals<int>(idUnidadeDeNegocio, value))
                        return;
                    idUnidadeDeNegocio = value;
                    // Uses the same cache entry as the outer IdUnidadeDeNegocio property, so
                    // listeners tell the two apart by the sender.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;

            [DataMember(Name = "D")]
            public decimal Percentagem
            {
                get => this.percentagem;
                set
                {
                    // No range is enforced here, so negative values or values above 100 are stored
                    // and notified like any other decimal.
                    if (decimal.Equals(percentagem, value))
                        return;
                    percentagem = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Percentagem);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal percentagem;
        }
    }
}
