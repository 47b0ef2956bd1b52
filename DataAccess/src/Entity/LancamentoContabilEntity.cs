/*
 * Holds one LancamentoContabil row as a LINQ to SQL entity. The row records an empresa and ano
 * agricola, a reference date with an optional original one, descriptive texts, an origin given by
 * name and id, two flags, an optional quantity and a decimal value. Each setter compares the
 * incoming value with its private field and, only on a difference, stores it and calls the
 * inherited SendPropertyChanged with the property's name. Id and TimeStamp override BasicEntity
 * members, letting base-typed code read the generated key and row version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LancamentoContabil table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LancamentoContabil")]
    public class LancamentoContabilEntity : BasicEntity
    {
        /// <summary>
        /// Hiding the backing fields from the debugger keeps each value from showing twice when an
        /// instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataReferenciaOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isPrevisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTransferenciaDeSaldo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _quantidadeTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL fills it in after the submit,
        /// so an unsaved entry reads 0.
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
        /// Version column for optimistic concurrency: updates and deletes are checked against it,
        /// and it is refreshed after a successful submit.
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
                // object.Equals on byte arrays is a reference test, so assigning a copy with the
                // same bytes is still treated as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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

        /// <summary>
        /// A non-nullable DateTime, so an entry never given a date carries DateTime.MinValue into
        /// the insert.
        /// </summary>
        [Column]
        public System.DateTime DataReferencia
        {
            get
            {
                return this._dataReferencia;
            }
            set
            {
                // Only ticks are compared, so setting the same instant with another DateTimeKind
                // leaves the stored value and its Kind unchanged.
                if (this._dataReferencia != value)
                {
                    this._dataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
                }
            }
        }

        /// <summary>
        /// Nullable, so the mapped column accepts NULL and the property can be left empty.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataReferenciaOriginal
        {
            get
            {
                return this._dataReferenciaOriginal;
            }
            set
            {
                // Lifted comparison: null against null is equal, while null against any date
                // differs, so clearing or first setting the value raises the notification.
                if (this._dataReferenciaOriginal != value)
                {
                    this._dataReferenciaOriginal = value;
                    this.SendPropertyChanged("DataReferenciaOriginal");
                }
            }
        }

        [Column]
        public string Historico
        {
            get
            {
                return this._historico;
            }
            set
            {
                // Ordinal content comparison: null and an empty string are different values here,
                // and the same holds for NumeroDocumento and Origem below.
                if (this._historico != value)
                {
                    this._historico = value;
                    this.SendPropertyChanged("Historico");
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
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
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
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        /// <summary>
        /// A plain int, so an entry with no origin id holds 0 rather than NULL.
        /// </summary>
        [Column]
        public int IdOrigem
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
        public bool IsPrevisao
        {
            get
            {
                return this._isPrevisao;
            }
            set
            {
                // The setter fires only when the flag actually flips, so repeating the same bool
                // raises nothing.
                if (this._isPrevisao != value)
                {
                    this._isPrevisao = value;
                    this.SendPropertyChanged("IsPrevisao");
                }
            }
        }

        [Column]
        public bool IsTransferenciaDeSaldo
        {
            get
            {
                return this._isTransferenciaDeSaldo;
            }
            set
            {
                if (this._isTransferenciaDeSaldo != value)
                {
                    this._isTransferenciaDeSaldo = value;
                    this.SendPropertyChanged("IsTransferenciaDeSaldo");
                }
            }
        }

        /// <summary>
        /// Optional quantity, which maps to a nullable decimal column.
        /// </summary>
        [Column]
        public System.Nullable<decimal> QuantidadeTotal
        {
            get
            {
                return this._quantidadeTotal;
            }
            set
            {
                // Null and 0 are different values here, so replacing null with 0 raises the
                // notification. Two non-null values compare without regard to scale, so 3.0 and
                // 3.00 count as the same.
                if (this._quantidadeTotal != value)
                {
                    this._quantidadeTotal = value;
                    this.SendPropertyChanged("QuantidadeTotal");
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
                // With 100.0 stored, assigning 100.00 is treated as unchanged and the stored scale
                // stays 100.0.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
