/*
 * Carries a storage place between program layers: its identity, company and business-unit links,
 * which kinds of goods it stores, and the list of user IDs allowed to use it. Properties are
 * serialized through a data contract with short member names and raise changes through
 * OnPropertyChanged, inherited from DTOBase, only when a value differs. Copia copies every
 * property this class declares from one instance to another, and Clona uses it to build a new
 * copy. The same instance can serve as an IEqualityComparer that treats two places as equal when
 * their Id values match.
 */
namespace DataTransfer.DTO
{
    /// <summary>
    /// The contract name and the one-letter member names below are what appear in serialized data,
    /// not the C# names. C# properties can be renamed freely, but changing any Name value breaks
    /// exchange with peers that still use the old one.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "DC073", Namespace = "")]
    public class LocalDeArmazenagemDTO : global::DataTransfer.DTO.DTOBase, global::System.Collections.Generic.IEqualityComparer<global::DataTransfer.DTO.LocalDeArmazenagemDTO>
    {
        /// <summary>
        /// As in the other DTO, the backing fields are hidden from the debugger, and in the code
        /// shown each one is written only through its property setter.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdEmpresa;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _Nome;

        /// <summary>
        /// A null value here is a real state, separate from 0, and the setter below keeps the two
        /// apart.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Nullable<int> _IdUnidadeDeNegocio;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _ArmazenaGraos;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _ArmazenaInsumos;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _ArmazenaCombustivel;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _ArmazenaRacoes;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _CalculaCustosDeArmazenagem;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _InscricaoEstadual;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeDaEmpresa;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeDaUnidadeDeNegocio;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Nullable<int> _CodigoNuntec;

        /// <summary>
        /// No initializer is present, so this list is null until it is assigned or copied in.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<int> _IdsUsuariosAutorizados;

        /// <summary>
        /// Data members here are marked "A" through "O", one letter per property, in declaration
        /// order. A new property needs a letter that is not already used.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "A")]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if (this._Id != value)
                {
                    this._Id = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Id"));
                }
            }
        }

        /// <summary>
        /// As in the inventory DTO, the comparison is by array reference. An equal-content array
        /// from a fresh load still raises TimeStamp.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "B")]
        public byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if (!object.Equals(this._TimeStamp, value))
                {
                    this._TimeStamp = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("TimeStamp"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "C")]
        public int IdEmpresa
        {
            get
            {
                return this._IdEmpresa;
            }
            set
            {
                if (this._IdEmpresa != value)
                {
                    this._IdEmpresa = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("IdEmpresa"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "D")]
        public string Nome
        {
            get
            {
                return this._Nome;
            }
            set
            {
                if (!string.Equals(this._Nome, value, global::System.StringComparison.Ordinal))
                {
                    this._Nome = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("Nome"));
                }
            }
        }

        /// <summary>
        /// Nullable.Equals treats two nulls as equal and null as different from 0. Replacing null
        /// with 0 raises the event, while null over null does not.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "E")]
        public global::System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._IdUnidadeDeNegocio;
            }
            set
            {
                if (!global::System.Nullable.Equals<int>(this._IdUnidadeDeNegocio, value))
                {
                    this._IdUnidadeDeNegocio = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("IdUnidadeDeNegocio"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "F")]
        public bool ArmazenaGraos
        {
            get
            {
                return this._ArmazenaGraos;
            }
            set
            {
                if (this._ArmazenaGraos != value)
                {
                    this._ArmazenaGraos = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ArmazenaGraos"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "G")]
        public bool ArmazenaInsumos
        {
            get
            {
                return this._ArmazenaInsumos;
            }
            set
            {
                if (this._ArmazenaInsumos != value)
                {
                    this._ArmazenaInsumos = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ArmazenaInsumos"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "H")]
        public bool ArmazenaCombustivel
        {
            get
            {
                return this._ArmazenaCombustivel;
            }
            set
            {
                if (this._ArmazenaCombustivel != value)
                {
                    this._ArmazenaCombustivel = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ArmazenaCombustivel"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "I")]
        public bool ArmazenaRacoes
        {
            get
            {
                return this._ArmazenaRacoes;
            }
            set
            {
                if (this._ArmazenaRacoes != value)
                {
                    this._ArmazenaRacoes = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("ArmazenaRacoes"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "J")]
        public bool CalculaCustosDeArmazenagem
        {
            get
            {
                return this._CalculaCustosDeArmazenagem;
            }
            set
            {
                if (this._CalculaCustosDeArmazenagem != value)
                {
                    this._CalculaCustosDeArmazenagem = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("CalculaCustosDeArmazenagem"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "K")]
        public string InscricaoEstadual
        {
            get
            {
                return this._InscricaoEstadual;
            }
            set
            {
                if (!string.Equals(this._InscricaoEstadual, value, global::System.StringComparison.Ordinal))
                {
                    this._InscricaoEstadual = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("InscricaoEstadual"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "L")]
        public string NomeDaEmpresa
        {
            get
            {
                return this._NomeDaEmpresa;
            }
            set
            {
                if (!string.Equals(this._NomeDaEmpresa, value, global::System.StringComparison.Ordinal))
                {
                    this._NomeDaEmpresa = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("NomeDaEmpresa"));
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "M")]
        public string NomeDaUnidadeDeNegocio
        {
            get
            {
                return this._NomeDaUnidadeDeNegocio;
            }
            set
            {
                if (!string.Equals(this._NomeDaUnidadeDeNegocio, value, global::System.StringComparison.Ordinal))
                {
                    this._NomeDaUnidadeDeNegocio = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("NomeDaUnidadeDeNegocio"));
                }
            }
        }

        /// <summary>
        /// CodigoNuntec follows the same nullable rule as IdUnidadeDeNegocio.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "N")]
        public global::System.Nullable<int> CodigoNuntec
        {
            get
            {
                return this._CodigoNuntec;
            }
            set
            {
                if (!global::System.Nullable.Equals<int>(this._CodigoNuntec, value))
                {
                    this._CodigoNuntec = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("CodigoNuntec"));
                }
            }
        }

        /// <summary>
        /// Only assigning a different list raises the event. Adding or removing IDs inside the
        /// current list raises nothing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "O")]
        public global::System.Collections.Generic.List<int> IdsUsuariosAutorizados
        {
            get
            {
                return this._IdsUsuariosAutorizados;
            }
            set
            {
                if (!object.Equals(this._IdsUsuariosAutorizados, value))
                {
                    this._IdsUsuariosAutorizados = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs("IdsUsuariosAutorizados"));
                }
            }
        }

        /// <summary>
        /// Assigns each of the 15 properties this class declares through its setter, so destino
        /// raises one change event for each value that actually differs. Nothing from DTOBase is
        /// copied. A null origem or destino throws NullReferenceException at the first access.
        /// </summary>
        public static void Copia(DataTransfer.DTO.LocalDeArmazenagemDTO origem, DataTransfer.DTO.LocalDeArmazenagemDTO destino)
        {
            destino.ArmazenaCombustivel = origem.ArmazenaCombustivel;
            destino.ArmazenaGraos = origem.ArmazenaGraos;
            destino.ArmazenaInsumos = origem.ArmazenaInsumos;
            destino.ArmazenaRacoes = origem.ArmazenaRacoes;
            destino.CalculaCustosDeArmazenagem = origem.CalculaCustosDeArmazenagem;
            destino.CodigoNuntec = origem.CodigoNuntec;
            destino.Id = origem.Id;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            // The list is assigned by reference, so after copying, both objects share one list of
            // user IDs and an Add on either is seen by both.
            destino.IdsUsuariosAutorizados = origem.IdsUsuariosAutorizados;
            destino.InscricaoEstadual = origem.InscricaoEstadual;
            destino.Nome = origem.Nome;
            // TimeStamp is also shared as the same array reference, not as a copy of its bytes.
            destino.TimeStamp = origem.TimeStamp;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
        }

        /// <summary>
        /// Makes a shallow copy: value fields and strings are copied, while IdsUsuariosAutorizados
        /// and TimeStamp are shared with this instance. To edit the clone's user list without
        /// touching the original, assign the clone a new list first.
        /// </summary>
        public DataTransfer.DTO.LocalDeArmazenagemDTO Clona()
        {
            global::DataTransfer.DTO.LocalDeArmazenagemDTO result = new global::DataTransfer.DTO.LocalDeArmazenagemDTO();
            global::DataTransfer.DTO.LocalDeArmazenagemDTO.Copia(this, result);
            return result;
        }

        /// <summary>
        /// Equality rests only on Id, so two instances with Id 7 and different names or flags count
        /// as equal. Neither argument is null-checked; passing null throws NullReferenceException.
        /// </summary>
        public bool Equals(global::DataTransfer.DTO.LocalDeArmazenagemDTO localDeArmazenagem1, global::DataTransfer.DTO.LocalDeArmazenagemDTO localDeArmazenagem2)
        {
            return localDeArmazenagem1.Id == localDeArmazenagem2.Id;
        }

        /// <summary>
        /// Returning Id keeps the hash consistent with Equals, since equal Ids always give equal
        /// hashes. Changing Id while the object sits in a hash-based set or dictionary that uses
        /// this comparer leaves it stored under its old hash.
        /// </summary>
        public int GetHashCode(global::DataTransfer.DTO.LocalDeArmazenagemDTO localDeArmazenagem)
        {
            return localDeArmazenagem.Id;
        }
    }
}
