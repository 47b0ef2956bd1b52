/*
 * Maps one Anotacao row through LINQ to SQL: a Texto with the ids IdVinculo, IdObjeto and
 * IdUsuario, a creation time, and an optional IdMotivo and change time. Each property reads and
 * writes its own private field and, when the value really differs, calls SendPropertyChanged.
 * IdMotivo and DataDeAlteracao are nullable and may stay null. The other ids default to 0 and
 * DataDeCriacao to DateTime.MinValue until they are set.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Anotacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Anotacao")]
    public class AnotacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Nullable, so a missing motive is null rather than 0; the lifted != treats null to null
        /// as no change and null to 0 as a change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMotivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVinculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idObjeto;
        /// <summary>
        /// Defaults to DateTime.MinValue when never set; nothing in this class fills it in when a
        /// note is created.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeCriacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeAlteracao;

        /// <summary>
        /// Key generated by the database on insert and copied back through the setter after
        /// SubmitChanges.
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
        /// Concurrency token: a stale TimeStamp makes an UPDATE or DELETE of this row match
        /// nothing, and LINQ to SQL reports a change conflict.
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
        public System.Nullable<int> IdMotivo
        {
            get
            {
                return this._idMotivo;
            }
            set
            {
                if (this._idMotivo != value)
                {
                    this._idMotivo = value;
                    this.SendPropertyChanged("IdMotivo");
                }
            }
        }

        [Column]
        public int IdVinculo
        {
            get
            {
                return this._idVinculo;
            }
            set
            {
                if (this._idVinculo != value)
                {
                    this._idVinculo = value;
                    this.SendPropertyChanged("IdVinculo");
                }
            }
        }

        [Column]
        public int IdObjeto
        {
            get
            {
                return this._idObjeto;
            }
            set
            {
                if (this._idObjeto != value)
                {
                    this._idObjeto = value;
                    this.SendPropertyChanged("IdObjeto");
                }
            }
        }

        [Column]
        public System.DateTime DataDeCriacao
        {
            get
            {
                return this._dataDeCriacao;
            }
            set
            {
                if (this._dataDeCriacao != value)
                {
                    this._dataDeCriacao = value;
                    this.SendPropertyChanged("DataDeCriacao");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        [Column]
        public string Texto
        {
            get
            {
                return this._texto;
            }
            set
            {
                // Ordinal content comparison: trimming spaces or changing case in Texto counts as
                // a change, while reassigning identical text raises nothing.
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }

        /// <summary>
        /// Stays null until assigned; nothing in this class sets it when Texto changes.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDeAlteracao
        {
            get
            {
                return this._dataDeAlteracao;
            }
            set
            {
                // Lifted comparison: null to a date or a date to null counts as a change, while
                // two dates with equal ticks but different Kind do not.
                if (this._dataDeAlteracao != value)
                {
                    this._dataDeAlteracao = value;
                    this.SendPropertyChanged("DataDeAlteracao");
                }
            }
        }
    }
}
