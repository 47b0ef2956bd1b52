/*
 * Maps the MovimentacaoFinanceira table for LINQ to SQL with a generated key, a row version and
 * twenty further columns of int, Nullable<int>, DateTime, decimal and string types, each named
 * after its property. Each property wraps a debugger-hidden backing field. Its setter compares
 * with the C# inequality operator for that type and calls SendPropertyChanged from BasicEntity
 * only when the operator reports a difference. What counts as "different" therefore depends on the
 * type: references for the version array, contents for strings, ticks for dates, and numeric value
 * for the decimal amount.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MovimentacaoFinanceira table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MovimentacaoFinanceira")]
    public class MovimentacaoFinanceiraEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows so that each value appears once, through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoDocumento;
        /// <summary>
        /// decimal keeps the amount exact in base ten. For example, 0.1m + 0.2m is exactly 0.3m,
        /// with no binary rounding.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        /// <summary>
        /// Five backing fields here are Nullable&lt;int&gt;: this one, _idOrigem,
        /// _idContratoDeFinanciamento, _idTransferencia and _codigoDoTipoDeDocumento. Only these
        /// can hold a null column value. The other int fields have no missing state and read 0 when
        /// never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idConciliacaoDeSaldo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoDocumentoBancario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContratoDeFinanciamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTransferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _codigoDoTipoDeDocumento;

        /// <summary>
        /// IsDbGenerated excludes the key from the INSERT, and LINQ to SQL assigns the generated
        /// value back after the submit.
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
        /// Row version for optimistic concurrency. An update or delete succeeds only if the stored
        /// version still equals the value held here.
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
                // object.Equals on arrays compares references, so a new array with the same bytes
                // still raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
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
                // DateTime inequality compares ticks and ignores Kind, so changing only Kind
                // (Local to Utc at the same clock reading) is not treated as a change and is not
                // stored.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public System.DateTime DataVencimento
        {
            get
            {
                return this._dataVencimento;
            }
            set
            {
                // The setter does not check this date against Data, so any ordering between the
                // two dates is left to callers.
                if (this._dataVencimento != value)
                {
                    this._dataVencimento = value;
                    this.SendPropertyChanged("DataVencimento");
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
        public string NomeFavorecido
        {
            get
            {
                return this._nomeFavorecido;
            }
            set
            {
                // String comparison is ordinal and case-sensitive, so "Ana" replacing "ana"
                // notifies.
                if (this._nomeFavorecido != value)
                {
                    this._nomeFavorecido = value;
                    this.SendPropertyChanged("NomeFavorecido");
                }
            }
        }

        [Column]
        public int IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        [Column]
        public int IdOperacao
        {
            get
            {
                return this._idOperacao;
            }
            set
            {
                if (this._idOperacao != value)
                {
                    this._idOperacao = value;
                    this.SendPropertyChanged("IdOperacao");
                }
            }
        }

        [Column]
        public string NumeroDoDocumento
        {
            get
            {
                return this._numeroDoDocumento;
            }
            set
            {
                if (this._numeroDoDocumento != value)
                {
                    this._numeroDoDocumento = value;
                    this.SendPropertyChanged("NumeroDoDocumento");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // decimal inequality compares numeric value and ignores scale. Setting 10.00m over
                // a stored 10.0m reports no difference, so the field keeps 10.0m and nothing is
                // sent.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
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
        public System.Nullable<int> IdConciliacaoDeSaldo
        {
            get
            {
                return this._idConciliacaoDeSaldo;
            }
            set
            {
                // The comparison is lifted over Nullable<int>: null against null is equal, while
                // null against 0 differs. Clearing an id to null therefore notifies, and so does
                // setting 0 where null was held.
                if (this._idConciliacaoDeSaldo != value)
                {
                    this._idConciliacaoDeSaldo = value;
                    this.SendPropertyChanged("IdConciliacaoDeSaldo");
                }
            }
        }

        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                // Origem and IdOrigem are separate columns, and neither setter changes or checks
                // the other.
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // Non-nullable int, so an instance created without this value carries 0 into an
                // insert.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public string NumeroDoDocumentoBancario
        {
            get
            {
                return this._numeroDoDocumentoBancario;
            }
            set
            {
                if (this._numeroDoDocumentoBancario != value)
                {
                    this._numeroDoDocumentoBancario = value;
                    this.SendPropertyChanged("NumeroDoDocumentoBancario");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContratoDeFinanciamento
        {
            get
            {
                return this._idContratoDeFinanciamento;
            }
            set
            {
                // Same lifted comparison as the other Nullable<int> setters: assigning null twice
                // in a row notifies only the first time, and only if the field held a value
                // before.
                if (this._idContratoDeFinanciamento != value)
                {
                    this._idContratoDeFinanciamento = value;
                    this.SendPropertyChanged("IdContratoDeFinanciamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTransferencia
        {
            get
            {
                return this._idTransferencia;
            }
            set
            {
                if (this._idTransferencia != value)
                {
                    this._idTransferencia = value;
                    this.SendPropertyChanged("IdTransferencia");
                }
            }
        }

        [Column]
        public System.Nullable<int> CodigoDoTipoDeDocumento
        {
            get
            {
                return this._codigoDoTipoDeDocumento;
            }
            set
            {
                if (this._codigoDoTipoDeDocumento != value)
                {
                    this._codigoDoTipoDeDocumento = value;
                    // The compiler does not tie this literal to the property name, so renaming the
                    // property requires editing the string as well.
                    this.SendPropertyChanged("CodigoDoTipoDeDocumento");
                }
            }
        }
    }
}
