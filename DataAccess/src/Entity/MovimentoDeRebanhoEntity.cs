/*
 * Maps the MovimentoDeRebanho table for LINQ to SQL with a generated key, a row version, and
 * columns for a date, two required integer ids, a decimal unit price, three strings and four
 * optional integer ids. Each column is named after its property. Each property wraps a
 * debugger-hidden field, and its setter calls SendPropertyChanged from BasicEntity only when the
 * type's inequality operator reports a difference. Id and TimeStamp override base members, so code
 * that works on BasicEntity reads and writes these same fields.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MovimentoDeRebanho table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MovimentoDeRebanho")]
    public class MovimentoDeRebanhoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows so each value is shown once, through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeMovimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        /// <summary>
        /// decimal keeps the unit price exact in base ten. The unit it refers to is held separately
        /// in _unidadeDoPreco, and this class ties the two together in no way.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDoPreco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaGTA;
        /// <summary>
        /// The four Nullable&lt;int&gt; fields from here down are the only columns in this class
        /// that can hold null. _idLocal and _idTipoDeMovimento read 0 when never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEmpresaGTA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaDeFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagemVacinacao;

        /// <summary>
        /// IsDbGenerated: left out of the INSERT and copied back from the database afterwards, so a
        /// new instance reads 0 until it is submitted.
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
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes this the optimistic-concurrency column. Updates and deletes succeed only
        /// if the stored version still matches this value.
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
                // object.Equals compares the arrays by reference, so an identical copy still
                // replaces the field and notifies.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value differing just in Kind is
                // treated as equal and dropped.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public int IdLocal
        {
            get
            {
                return this._idLocal;
            }
            set
            {
                if (this._idLocal != value)
                {
                    this._idLocal = value;
                    this.SendPropertyChanged("IdLocal");
                }
            }
        }

        [Column]
        public int IdTipoDeMovimento
        {
            get
            {
                return this._idTipoDeMovimento;
            }
            set
            {
                if (this._idTipoDeMovimento != value)
                {
                    this._idTipoDeMovimento = value;
                    this.SendPropertyChanged("IdTipoDeMovimento");
                }
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get
            {
                return this._numeroDocumento;
            }
            set
            {
                // Ordinal, case-sensitive string comparison: null against "" and "a" against "A"
                // both count as changes.
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
                }
            }
        }

        [Column]
        public decimal PrecoUnitario
        {
            get
            {
                return this._precoUnitario;
            }
            set
            {
                // Numeric comparison ignoring scale, so 12.50m over a stored 12.5m raises nothing
                // and the stored scale is kept.
                if (this._precoUnitario != value)
                {
                    this._precoUnitario = value;
                    this.SendPropertyChanged("PrecoUnitario");
                }
            }
        }

        [Column]
        public string UnidadeDoPreco
        {
            get
            {
                return this._unidadeDoPreco;
            }
            set
            {
                if (this._unidadeDoPreco != value)
                {
                    this._unidadeDoPreco = value;
                    this.SendPropertyChanged("UnidadeDoPreco");
                }
            }
        }

        [Column]
        public string NumeroDaGTA
        {
            get
            {
                return this._numeroDaGTA;
            }
            set
            {
                // Same ordinal comparison as the other strings; this setter does not check the
                // value against IdEmpresaGTA.
                if (this._numeroDaGTA != value)
                {
                    this._numeroDaGTA = value;
                    this.SendPropertyChanged("NumeroDaGTA");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEmpresaGTA
        {
            get
            {
                return this._idEmpresaGTA;
            }
            set
            {
                // Lifted Nullable<int> comparison: null to null is unchanged, while null to 0 or 0
                // to null is a change.
                if (this._idEmpresaGTA != value)
                {
                    this._idEmpresaGTA = value;
                    this.SendPropertyChanged("IdEmpresaGTA");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdNotaDeFornecedor
        {
            get
            {
                return this._idNotaDeFornecedor;
            }
            set
            {
                if (this._idNotaDeFornecedor != value)
                {
                    this._idNotaDeFornecedor = value;
                    this.SendPropertyChanged("IdNotaDeFornecedor");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdNotaDeSaida
        {
            get
            {
                return this._idNotaDeSaida;
            }
            set
            {
                // No check links this id to IdNotaDeFornecedor, so both may be set, either may be
                // set, or neither.
                if (this._idNotaDeSaida != value)
                {
                    this._idNotaDeSaida = value;
                    this.SendPropertyChanged("IdNotaDeSaida");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPesagemVacinacao
        {
            get
            {
                return this._idPesagemVacinacao;
            }
            set
            {
                if (this._idPesagemVacinacao != value)
                {
                    this._idPesagemVacinacao = value;
                    // The literal is not checked against the property name, so a rename must
                    // update this string too.
                    this.SendPropertyChanged("IdPesagemVacinacao");
                }
            }
        }
    }
}
