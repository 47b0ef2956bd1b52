/*
 * Holds one LancamentoIRPF row as a LINQ to SQL entity. The row links an empresa to a reference
 * date, a history text, an optional origin id, a document number, a decimal value and a closing
 * flag. Every setter compares the new value with its private field and, only when they differ,
 * stores it and calls the inherited SendPropertyChanged with the property's name. Id and TimeStamp
 * override BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LancamentoIRPF table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LancamentoIRPF")]
    public class LancamentoIRPFEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger displays, which show the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEncerramentoDeExercicio;

        /// <summary>
        /// The database assigns this key when the row is inserted, and LINQ to SQL writes it back
        /// afterwards, so it is 0 before the first submit.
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
        /// LINQ to SQL checks updates and deletes against this row version and refreshes it after
        /// each successful submit, so a stale copy fails with a change conflict.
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
                // Arrays are compared by reference: a new array with equal contents replaces the
                // old one and still raises the notification.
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
        public System.DateTime DataReferencia
        {
            get
            {
                return this._dataReferencia;
            }
            set
            {
                // Comparison uses ticks only, so a value that differs from the stored one only in
                // DateTimeKind is ignored.
                if (this._dataReferencia != value)
                {
                    this._dataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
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
                // Ordinal comparison of content: null and an empty string differ, so swapping one
                // for the other is reported.
                if (this._historico != value)
                {
                    this._historico = value;
                    this.SendPropertyChanged("Historico");
                }
            }
        }

        /// <summary>
        /// Nullable, so the column can hold NULL when there is no origin. Null and 0 are distinct
        /// values.
        /// </summary>
        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // Lifted inequality: null against null is equal, while null against a number
                // differs and raises the notification.
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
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
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal comparison ignores trailing zeros: 5.0 and 5.00 are equal, so the setter
                // keeps 5.0.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public bool IsEncerramentoDeExercicio
        {
            get
            {
                return this._isEncerramentoDeExercicio;
            }
            set
            {
                // Notification is raised only when the flag changes between true and false.
                if (this._isEncerramentoDeExercicio != value)
                {
                    this._isEncerramentoDeExercicio = value;
                    this.SendPropertyChanged("IsEncerramentoDeExercicio");
                }
            }
        }
    }
}
