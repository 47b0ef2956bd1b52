/*
 * Holds a list of Pluviometro entries and a list of GenericoVO entries for Fazendas. Each list is
 * replaced as a whole through a setter that skips the same reference and otherwise calls
 * OnPropertyChanged. Pluviometro is a data contract with short member names, and its setters
 * notify only when the value actually changes. NomeDaFazenda is left out of serialization, and
 * only NomeDaFazendaKey is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using Constants.VO;

namespace DataTransfer.DTO
{
    public class PluviometrosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Pluviometro> __pluviometros;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> __fazendas;

        public List<Pluviometro> Pluviometros
        {
            get { return this.__pluviometros; }
            set
            {
                if (this.__pluviometros == value) return;
                this.__pluviometros = value;
                OnPropertyChanged(PropertyNames.Pluviometros);
            }
        }

        public List<GenericoVO> Fazendas
        {
            get { return this.__fazendas; }
            set
            {
                if (this.__fazendas == value) return;
                this.__fazendas = value;
                OnPropertyChanged(PropertyNames.Fazendas);
            }
        }

        /// <summary>
        /// The contract is named DC141 with an empty namespace. Renaming the contract or any
        /// DataMember Name changes the serialized form, so both ends must agree.
        /// </summary>
        [DataContract(Name = "DC141", Namespace = "")]
        public class Pluviometro : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 __id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private String __nome;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Boolean __ativo;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private String __nomeDaFazenda;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32? __nomeDaFazendaKey;

            /// <summary>
            /// EmitDefaultValue false omits a member at its default: Id 0, Nome null, Ativo false
            /// and a null NomeDaFazendaKey are not written, and the reader leaves them at their
            /// defaults.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public Int32 Id
            {
                get { return this.__id; }
                set
                {
                    if (this.__id == value) return;
                    this.__id = value;
                    OnPropertyChanged(PropertyNames.Id);
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public String Nome
            {
                get { return this.__nome; }
                set
                {
                    // String.Equals here is ordinal and case-sensitive, so a change only in letter
                    // case still notifies, and two nulls count as equal.
                    if (String.Equals(this.__nome, value)) return;
                    this.__nome = value;
                    OnPropertyChanged(PropertyNames.Nome);
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public Boolean Ativo
            {
                get { return this.__ativo; }
                set
                {
                    if (this.__ativo == value) return;
                    this.__ativo = value;
                    OnPropertyChanged(PropertyNames.Ativo);
                }
            }

            /// <summary>
            /// This is not serialized, so after deserialization it stays null until code sets it.
            /// </summary>
            [IgnoreDataMember]
            public String NomeDaFazenda
            {
                get { return this.__nomeDaFazenda; }
                set
                {
                    if (String.Equals(this.__nomeDaFazenda, value)) return;
                    this.__nomeDaFazenda = value;
                    OnPropertyChanged(PropertyNames.NomeDaFazenda);
                }
            }

            [DataMember(Name = "1", EmitDefaultValue = false)]
            public Int32? NomeDaFazendaKey
            {
                get { return this.__nomeDaFazendaKey; }
                set
                {
                    // Nullable == is true for two nulls or for two equal values, so setting null
                    // over null raises nothing.
                    if (this.__nomeDaFazendaKey == value) return;
                    this.__nomeDaFazendaKey = value;
                    OnPropertyChanged(PropertyNames.NomeDaFazendaKey);
                }
            }
        }

    }
}
