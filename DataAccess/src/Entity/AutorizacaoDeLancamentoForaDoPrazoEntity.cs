/*
 * Gives LINQ to SQL a typed row for an out-of-period posting authorization, binding the class and
 * its properties to the table's columns through mapping attributes, each value kept in a private
 * field hidden from the debugger. Id and TimeStamp override BasicEntity members so base-type code
 * can reach the key and row version. Two date pairs sit side by side, DataDeReferencia and
 * DataDeVigencia, and the class checks no order within either pair. Creation time and creator are
 * required values, while the cancellation time and canceller are nullable, so a row can be stored
 * without them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AutorizacaoDeLancamentoForaDoPrazo table: a temporary permission for a user to post entries dated in a closed period, valid for a span of days, until cancelled. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AutorizacaoDeLancamentoForaDoPrazo")]
    public class AutorizacaoDeLancamentoForaDoPrazoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// A new instance holds Guid.Empty until a caller assigns a value; nothing in this class
        /// generates one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferenciaInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferenciaFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVigenciaInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVigenciaFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHoraDaCriacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuarioCriador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioCancelador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _motivo;

        /// <summary>
        /// Generated by the database on insert and copied back after SubmitChanges; reads 0 on a
        /// new instance.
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
        /// Row version used by LINQ to SQL to detect conflicting updates and deletes; it is
        /// refreshed after each write.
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
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
                }
            }
        }

        /// <summary>
        /// IdUsuario and IdUsuarioCriador are separate columns, so the user the permission is for
        /// and the user who created it may be the same or different.
        /// </summary>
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

        /// <summary>
        /// Holds DateTime.MinValue in a new instance until set. The != compares the full value
        /// including time of day, so 08:00 and 00:00 of the same day are different.
        /// </summary>
        [Column]
        public System.DateTime DataDeReferenciaInicial
        {
            get
            {
                return this._dataDeReferenciaInicial;
            }
            set
            {
                if (this._dataDeReferenciaInicial != value)
                {
                    this._dataDeReferenciaInicial = value;
                    this.SendPropertyChanged("DataDeReferenciaInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferenciaFinal
        {
            get
            {
                return this._dataDeReferenciaFinal;
            }
            set
            {
                if (this._dataDeReferenciaFinal != value)
                {
                    this._dataDeReferenciaFinal = value;
                    this.SendPropertyChanged("DataDeReferenciaFinal");
                }
            }
        }

        /// <summary>
        /// Only the two ends of the validity are stored; no day count is kept, and either end can
        /// be changed without the other.
        /// </summary>
        [Column]
        public System.DateTime DataDeVigenciaInicial
        {
            get
            {
                return this._dataDeVigenciaInicial;
            }
            set
            {
                if (this._dataDeVigenciaInicial != value)
                {
                    this._dataDeVigenciaInicial = value;
                    this.SendPropertyChanged("DataDeVigenciaInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataDeVigenciaFinal
        {
            get
            {
                return this._dataDeVigenciaFinal;
            }
            set
            {
                if (this._dataDeVigenciaFinal != value)
                {
                    this._dataDeVigenciaFinal = value;
                    this.SendPropertyChanged("DataDeVigenciaFinal");
                }
            }
        }

        /// <summary>
        /// Required: reads DateTime.MinValue until the creation time is assigned, and is written on
        /// insert either way.
        /// </summary>
        [Column]
        public System.DateTime DataEHoraDaCriacao
        {
            get
            {
                return this._dataEHoraDaCriacao;
            }
            set
            {
                if (this._dataEHoraDaCriacao != value)
                {
                    this._dataEHoraDaCriacao = value;
                    this.SendPropertyChanged("DataEHoraDaCriacao");
                }
            }
        }

        /// <summary>
        /// Lifted != on Nullable&lt;DateTime&gt;: going from null to a time, or from a time back to
        /// null, raises the change; null to null raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataEHoraDoCancelamento
        {
            get
            {
                return this._dataEHoraDoCancelamento;
            }
            set
            {
                if (this._dataEHoraDoCancelamento != value)
                {
                    this._dataEHoraDoCancelamento = value;
                    this.SendPropertyChanged("DataEHoraDoCancelamento");
                }
            }
        }

        [Column]
        public int IdUsuarioCriador
        {
            get
            {
                return this._idUsuarioCriador;
            }
            set
            {
                if (this._idUsuarioCriador != value)
                {
                    this._idUsuarioCriador = value;
                    this.SendPropertyChanged("IdUsuarioCriador");
                }
            }
        }

        /// <summary>
        /// Independent of DataEHoraDoCancelamento; the class does not require the two to be set or
        /// cleared together.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUsuarioCancelador
        {
            get
            {
                return this._idUsuarioCancelador;
            }
            set
            {
                if (this._idUsuarioCancelador != value)
                {
                    this._idUsuarioCancelador = value;
                    this.SendPropertyChanged("IdUsuarioCancelador");
                }
            }
        }

        /// <summary>
        /// Compared by content; null and an empty string are different values to this setter.
        /// </summary>
        [Column]
        public string Motivo
        {
            get
            {
                return this._motivo;
            }
            set
            {
                if (this._motivo != value)
                {
                    this._motivo = value;
                    this.SendPropertyChanged("Motivo");
                }
            }
        }
    }
}
