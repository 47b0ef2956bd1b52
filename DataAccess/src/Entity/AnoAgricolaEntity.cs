/*
 * Maps one AnoAgricola row through LINQ to SQL, exposing each column as a property whose setter
 * stores the value and notifies only on a real change. Id and TimeStamp override BasicEntity
 * members, so code holding only the base type can read the key and version. The remaining columns
 * are plain year, text, flag and date values.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AnoAgricola table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AnoAgricola")]
    public class AnoAgricolaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// AnoInicial, AnoFinal and AnoFormatado are stored independently: no setter here derives
        /// the formatted text from the years or checks that AnoFinal follows AnoInicial.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _anoInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _anoFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _anoFormatado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;

        /// <summary>
        /// Generated on insert; LINQ to SQL writes the new key back through this setter, which
        /// raises "Id" once the value moves from 0.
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
        /// Version column checked in each UPDATE and DELETE. The setter treats any different array
        /// instance as a change, because object.Equals compares array references.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int AnoInicial
        {
            get
            {
                return this._anoInicial;
            }
            set
            {
                if (this._anoInicial != value)
                {
                    this._anoInicial = value;
                    this.SendPropertyChanged("AnoInicial");
                }
            }
        }

        [Column]
        public int AnoFinal
        {
            get
            {
                return this._anoFinal;
            }
            set
            {
                if (this._anoFinal != value)
                {
                    this._anoFinal = value;
                    this.SendPropertyChanged("AnoFinal");
                }
            }
        }

        [Column]
        public string AnoFormatado
        {
            get
            {
                return this._anoFormatado;
            }
            set
            {
                if (this._anoFormatado != value)
                {
                    this._anoFormatado = value;
                    this.SendPropertyChanged("AnoFormatado");
                }
            }
        }

        /// <summary>
        /// Bool flag; setting it to its current value raises nothing, so listeners see only
        /// true-to-false or false-to-true moves.
        /// </summary>
        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only and ignores Kind. Replacing a local time with a UTC
        /// value of the same ticks therefore leaves the field, and its old Kind, unchanged and
        /// raises nothing.
        /// </summary>
        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                // No check ties DataFinal to DataInicial; a range that ends before it starts is
                // stored as given.
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }
    }
}
