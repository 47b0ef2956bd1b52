/*
 * Holds one export's header values and its item list as an object that notifies on change. Each
 * setter compares the new value with the stored one and returns early when they are equal.
 * Otherwise it stores the value and calls the inherited OnPropertyChanged with the argument from
 * PropertyChangedEventArgsCache for that property. Strings compare ordinally, dates by
 * DateTime.Equals and the item list by reference. The nested Item raises no notifications and is
 * serialized under short data-contract names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// One export with its header fields and the exported items.
    /// </summary>
    public class ExportacaoDeDadosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoUsuario;

        /// <summary>
        /// A plain int, unlike the nullable unit id on imports, so an export always carries a value
        /// and zero is what an unset unit looks like.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUnidadeDeNegocio;

        /// <summary>
        /// DataInicial and DataFinal bound the exported period; no check here keeps DataInicial at
        /// or before DataFinal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataInicial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataFinal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sumario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ExportacaoDeDadosDTO.Item> itens;

        public int Id
        {
            get { return this.id; }

            set
            {
                // The early return means assigning 5 over 5 raises nothing, while assigning 5 over
                // 7 raises exactly one notification.
                if (this.id == value)
                {
                    return;
                }
                this.id = value;
                // The field is written before the event is raised, so a handler that reads Id back
                // sees the new value.
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        public string Tipo
        {
            get { return this.tipo; }

            set
            {
                // Ordinal comparison treats "abc" and "ABC" as different, so changing only the
                // case notifies. String.Equals also holds two nulls equal, so assigning null to an
                // unset Tipo raises nothing.
                if (System.String.Equals(this.tipo, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.tipo = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Tipo);
            }
        }

        public System.DateTime DataEHora
        {
            get { return this.dataEHora; }

            set
            {
                // DateTime.Equals compares ticks only, so a value differing just in Kind counts as
                // unchanged and raises no notification.
                if (System.DateTime.Equals(this.dataEHora, value))
                {
                    return;
                }
                this.dataEHora = value;
                // Raised only when the ticks differ; setting the same instant with another Kind
                // leaves the stored Kind unchanged.
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataEHora);
            }
        }

        public int IdUsuario
        {
            get { return this.idUsuario; }

            set
            {
                if (this.idUsuario == value)
                {
                    return;
                }
                this.idUsuario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
            }
        }

        public string NomeDoUsuario
        {
            get { return this.nomeDoUsuario; }

            set
            {
                if (System.String.Equals(this.nomeDoUsuario, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.nomeDoUsuario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario);
            }
        }

        public int IdUnidadeDeNegocio
        {
            get { return this.idUnidadeDeNegocio; }

            set
            {
                if (this.idUnidadeDeNegocio == value)
                {
                    return;
                }
                this.idUnidadeDeNegocio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
            }
        }

        public System.DateTime DataInicial
        {
            get { return this.dataInicial; }

            set
            {
                // Same tick comparison as DataEHora. Both dates start as DateTime.MinValue, so
                // assigning MinValue to a fresh object raises nothing.
                if (System.DateTime.Equals(this.dataInicial, value))
                {
                    return;
                }
                this.dataInicial = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataInicial);
            }
        }

        public System.DateTime DataFinal
        {
            get { return this.dataFinal; }

            set
            {
                if (System.DateTime.Equals(this.dataFinal, value))
                {
                    return;
                }
                this.dataFinal = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataFinal);
            }
        }

        public string Sumario
        {
            get { return this.sumario; }

            set
            {
                // Null and an empty string are unequal under this comparison, so switching between
                // them raises a notification each time.
                if (System.String.Equals(this.sumario, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.sumario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Sumario);
            }
        }

        /// <summary>
        /// Compared by reference: mutating the current list raises nothing, only assigning a
        /// different list (or null) does.
        /// </summary>
        public System.Collections.Generic.List<ExportacaoDeDadosDTO.Item> Itens
        {
            get { return this.itens; }

            set
            {
                // Object.Equals accepts null on either side, so assigning null over null returns
                // early, and a null list can be replaced by a new list without any check failing.
                if (System.Object.Equals(this.itens, value))
                {
                    return;
                }
                this.itens = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }

        /// <summary>
        /// The data contract and member names are short codes; renaming them breaks reading of data
        /// already serialized under these names.
        /// </summary>
        [DataContract(Name = "DC269", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// EmitDefaultValue false omits zero ints and null strings, so a reader sees a missing
            /// member and gets the same default back.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Like Id, a zero here is left out of the serialized form and comes back as zero on
            /// reading.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdExportacao { get; set; }

            /// <summary>
            /// Sequencia orders the items within one export.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int Sequencia { get; set; }
            
            /// <summary>
            /// Only null is the default for a string, so null is omitted while an empty string is
            /// still written and read back as empty.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Dados { get; set; }
        }
    }
}
