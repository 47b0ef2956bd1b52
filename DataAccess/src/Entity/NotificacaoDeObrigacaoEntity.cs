/*
 * Holds one obligation notice row for LINQ to SQL: when it was sent and when the obligation falls
 * due, the obligation, client and optional user it concerns, its notice number and its text
 * fields. Every property wraps a private field. Its setter stores the value and calls
 * SendPropertyChanged with the property's name only when the new value differs by the == rule of
 * its type. Among the ids only IdUsuario is nullable, so the obligation and client ids are plain
 * ints that hold 0 until assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotificacaoDeObrigacao table: a warning sent to a client or a user about an obligation falling due. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotificacaoDeObrigacao")]
    public class NotificacaoDeObrigacaoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields, hidden from debugger windows so values are inspected through the
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEnvio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoAviso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _destinatarios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;

        /// <summary>
        /// Key generated by the database on insert. LINQ to SQL fills it in after the insert is
        /// submitted, and a new notice holds 0 until then.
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
        /// Row version for optimistic concurrency. LINQ to SQL compares it when updating or
        /// deleting and refreshes it after each save.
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
                // Arrays compare by reference here, so assigning a fresh copy of the same version
                // bytes still stores it and raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataEnvio
        {
            get
            {
                return this._dataEnvio;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind, so replacing a local time with a
                // UTC time of the same ticks makes no call.
                if (this._dataEnvio != value)
                {
                    this._dataEnvio = value;
                    this.SendPropertyChanged("DataEnvio");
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
                if (this._dataVencimento != value)
                {
                    this._dataVencimento = value;
                    this.SendPropertyChanged("DataVencimento");
                }
            }
        }

        [Column]
        public int IdObrigacao
        {
            get
            {
                return this._idObrigacao;
            }
            set
            {
                if (this._idObrigacao != value)
                {
                    this._idObrigacao = value;
                    this.SendPropertyChanged("IdObrigacao");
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
        public System.Nullable<int> IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                // Null equals null, so clearing an already empty user makes no call. Changing 3 to
                // null does.
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        [Column]
        public int NumeroDoAviso
        {
            get
            {
                return this._numeroDoAviso;
            }
            set
            {
                // Plain int comparison: setting 2 over 2 makes no call, and 2 to 3 does.
                if (this._numeroDoAviso != value)
                {
                    this._numeroDoAviso = value;
                    this.SendPropertyChanged("NumeroDoAviso");
                }
            }
        }

        [Column]
        public string NomeDaObrigacao
        {
            get
            {
                return this._nomeDaObrigacao;
            }
            set
            {
                // String != compares contents, not references, and null differs from the empty
                // string, so changing null to "" raises a change.
                if (this._nomeDaObrigacao != value)
                {
                    this._nomeDaObrigacao = value;
                    this.SendPropertyChanged("NomeDaObrigacao");
                }
            }
        }

        [Column]
        public string Destinatarios
        {
            get
            {
                return this._destinatarios;
            }
            set
            {
                // The whole recipients text is compared as one string, so a change only in order
                // or spacing still counts as a change.
                if (this._destinatarios != value)
                {
                    this._destinatarios = value;
                    this.SendPropertyChanged("Destinatarios");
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
                // Same string rule as the other text columns: equal contents, including two nulls,
                // make no call.
                if (this._observacao != value)
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
                }
            }
        }
    }
}
