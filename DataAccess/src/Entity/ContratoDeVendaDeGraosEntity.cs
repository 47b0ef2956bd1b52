/*
 * Holds one row of the ContratoDeVendaDeGraos table for LINQ to SQL. Each column is a property
 * over a hidden private field. A setter stores a differing value and then calls
 * SendPropertyChanged from BasicEntity with the property name. The database generates Id on
 * insert. TimeStamp is the version column that guards updates and deletes against rows changed
 * since they were read. The string setters use the string != operator, which compares by value
 * like the object.Equals used in the other entities. VolumeNegociado is an int, while PrecoDeVenda
 * and Custos are decimals. The class derives nothing from them and checks no range, so zero or
 * negative values pass through. IdCorretor is the only nullable id.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContratoDeVendaDeGraos table (grain sale contracts). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContratoDeVendaDeGraos")]
    public class ContratoDeVendaDeGraosEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are kept out of debugger variable windows, so the properties are what
        /// a maintainer inspects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _criterio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _responsabilidadeDoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _localDeEntrega;
        /// <summary>
        /// Held as an int, so only whole quantities fit. Setting the property from a fractional
        /// value needs an explicit conversion by the caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _volumeNegociado;
        /// <summary>
        /// Decimals keep exact base-10 values, so prices and costs avoid binary rounding.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoDeVenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _custos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoContratoDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCorretor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _dispensaFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _possuiPrevisaoFinanceira;

        /// <summary>
        /// The database assigns this value on insert and LINQ to SQL writes it back. Until then a
        /// new entity holds 0.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    // The notice follows the assignment, so a handler that reads Id inside
                    // SendPropertyChanged sees the new key.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// LINQ to SQL puts this value in the WHERE clause of updates and deletes and reloads it
        /// after each write. A mismatch raises a change conflict instead of overwriting.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals on byte arrays is reference equality. Assigning a fresh array with
                // the same bytes still raises the notice.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public System.DateTime DataDoContrato
        {
            get
            {
                return this._dataDoContrato;
            }
            set
            {
                // DateTime != compares ticks only. A value equal in ticks but different in Kind
                // raises nothing, and the old Kind is kept.
                if (this._dataDoContrato != value)
                {
                    this._dataDoContrato = value;
                    this.SendPropertyChanged("DataDoContrato");
                }
            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                // The string != operator compares content ordinally and case-sensitively. "A" over
                // "a" is a change, null over "" is a change, and an equal string from another
                // instance is not.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        [Column]
        public string Criterio
        {
            get
            {
                return this._criterio;
            }
            set
            {
                if (this._criterio != value)
                {
                    this._criterio = value;
                    this.SendPropertyChanged("Criterio");
                }
            }
        }

        [Column]
        public string ResponsabilidadeDoFrete
        {
            get
            {
                return this._responsabilidadeDoFrete;
            }
            set
            {
                if (this._responsabilidadeDoFrete != value)
                {
                    this._responsabilidadeDoFrete = value;
                    this.SendPropertyChanged("ResponsabilidadeDoFrete");
                }
            }
        }

        [Column]
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Non-nullable ids default to 0 on a new entity until a caller sets them. This class does
        /// not reject 0.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public string LocalDeEntrega
        {
            get
            {
                return this._localDeEntrega;
            }
            set
            {
                if (this._localDeEntrega != value)
                {
                    this._localDeEntrega = value;
                    this.SendPropertyChanged("LocalDeEntrega");
                }
            }
        }

        [Column]
        public int VolumeNegociado
        {
            get
            {
                return this._volumeNegociado;
            }
            set
            {
                if (this._volumeNegociado != value)
                {
                    // Any int is accepted, including 0 and negatives. The setter only checks
                    // whether the value changed.
                    this._volumeNegociado = value;
                    this.SendPropertyChanged("VolumeNegociado");
                }
            }
        }

        [Column]
        public decimal PrecoDeVenda
        {
            get
            {
                return this._precoDeVenda;
            }
            set
            {
                // Decimal != ignores trailing zeros. With 10.5m stored, setting 10.50m counts as
                // equal, so no notice is sent and the field keeps 10.5m with its original scale.
                if (this._precoDeVenda != value)
                {
                    this._precoDeVenda = value;
                    this.SendPropertyChanged("PrecoDeVenda");
                }
            }
        }

        [Column]
        public decimal Custos
        {
            get
            {
                return this._custos;
            }
            set
            {
                // The same rule applies here: 0m and 0.00m are equal, so switching between them is
                // not treated as a change.
                if (this._custos != value)
                {
                    this._custos = value;
                    this.SendPropertyChanged("Custos");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public string NumeroDoContratoDoCliente
        {
            get
            {
                return this._numeroDoContratoDoCliente;
            }
            set
            {
                if (this._numeroDoContratoDoCliente != value)
                {
                    this._numeroDoContratoDoCliente = value;
                    this.SendPropertyChanged("NumeroDoContratoDoCliente");
                }
            }
        }

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// IdCorretor is nullable. Null means no IdCorretor is linked to the contract.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCorretor
        {
            get
            {
                return this._idCorretor;
            }
            set
            {
                // The lifted != treats two nulls as equal and null against any number as
                // different. Clearing a set IdCorretor raises one notice, and clearing it again
                // raises none.
                if (this._idCorretor != value)
                {
                    this._idCorretor = value;
                    this.SendPropertyChanged("IdCorretor");
                }
            }
        }

        /// <summary>
        /// DispensaFatura and PossuiPrevisaoFinanceira are stored flags only. Nothing in this class
        /// reads them or ties them to other columns.
        /// </summary>
        [Column]
        public bool DispensaFatura
        {
            get
            {
                return this._dispensaFatura;
            }
            set
            {
                if (this._dispensaFatura != value)
                {
                    this._dispensaFatura = value;
                    this.SendPropertyChanged("DispensaFatura");
                }
            }
        }

        [Column]
        public bool PossuiPrevisaoFinanceira
        {
            get
            {
                return this._possuiPrevisaoFinanceira;
            }
            set
            {
                if (this._possuiPrevisaoFinanceira != value)
                {
                    this._possuiPrevisaoFinanceira = value;
                    this.SendPropertyChanged("PossuiPrevisaoFinanceira");
                }
            }
        }
    }
}
