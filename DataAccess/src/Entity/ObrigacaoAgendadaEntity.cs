/*
 * Carries one scheduled obligation row between LINQ to SQL and the application. It holds the
 * client, an optional obligation and user, the scheduled date, and a name, status and type kept as
 * text. It also holds a document number, an optional last-update time, a note and a flag for a
 * required document. Each setter compares the incoming value with its private field using the
 * type's own equality. Only on a difference does it store the value and call SendPropertyChanged
 * with the property's name. Status and type are plain strings, so this class checks no set of
 * allowed values.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ObrigacaoAgendada table: one due date of an obligation for a client. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ObrigacaoAgendada")]
    public class ObrigacaoAgendadaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields, hidden from debugger views; all reads and writes pass through the
        /// properties below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataAgendada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDaUltimaAtualizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _documentoObrigatorio;

        /// <summary>
        /// Key filled in by the database on insert. LINQ to SQL copies it back after submit, and
        /// new objects hold 0 until then.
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
        /// Row version that LINQ to SQL checks on update and delete and refreshes after each save.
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
                // Arrays compare by reference, so a new array with the same bytes is treated as a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // Non-nullable, so every schedule row carries a client id, which is 0 on a new
                // object until set.
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// Nullable here, so a schedule can exist with no obligation id.
        /// </summary>
        [Column]
        public System.Nullable<int> IdObrigacao
        {
            get
            {
                return this._idObrigacao;
            }
            set
            {
                // Null to null makes no call, while null to 8 and 8 to null both do.
                if (this._idObrigacao != value)
                {
                    this._idObrigacao = value;
                    this.SendPropertyChanged("IdObrigacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUsuario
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
        /// Non-nullable date, so a new object holds DateTime.MinValue until set.
        /// </summary>
        [Column]
        public System.DateTime DataAgendada
        {
            get
            {
                return this._dataAgendada;
            }
            set
            {
                // Ticks-only comparison, so changing only the Kind of a date makes no call.
                if (this._dataAgendada != value)
                {
                    this._dataAgendada = value;
                    this.SendPropertyChanged("DataAgendada");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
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
                // String != is ordinal and case-sensitive, so changing only the letter case of the
                // status counts as a change.
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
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

        /// <summary>
        /// Nullable date: two nulls compare equal, and a null compared with any date is unequal.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDaUltimaAtualizacao
        {
            get
            {
                return this._dataDaUltimaAtualizacao;
            }
            set
            {
                // A date compared with null counts as different, so the first date assigned always
                // raises the change.
                if (this._dataDaUltimaAtualizacao != value)
                {
                    this._dataDaUltimaAtualizacao = value;
                    this.SendPropertyChanged("DataDaUltimaAtualizacao");
                }
            }
        }

        [Column]
        public string Observacao
        {
            get
            {
                return this._observacao;
            }
            set
            {
                if (this._observacao != value)
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
                }
            }
        }

        /// <summary>
        /// The type is free text like Situacao; nothing here limits it to known values.
        /// </summary>
        [Column]
        public string TipoDeObrigacao
        {
            get
            {
                return this._tipoDeObrigacao;
            }
            set
            {
                if (this._tipoDeObrigacao != value)
                {
                    this._tipoDeObrigacao = value;
                    this.SendPropertyChanged("TipoDeObrigacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable bit column, so a new object starts as false.
        /// </summary>
        [Column]
        public bool DocumentoObrigatorio
        {
            get
            {
                return this._documentoObrigatorio;
            }
            set
            {
                // Only a flip between true and false makes the call.
                if (this._documentoObrigatorio != value)
                {
                    this._documentoObrigatorio = value;
                    this.SendPropertyChanged("DocumentoObrigatorio");
                }
            }
        }
    }
}
