/*
 * Holds one ImportacaoDeDados row as a LINQ to SQL entity. The Table and Column attributes from
 * System.Data.Linq.Mapping map each public property to the column with the same name. Each
 * property wraps a private field hidden from the debugger. A setter stores a new value and passes
 * the property name to SendPropertyChanged from BasicEntity, and does nothing when the value
 * compares equal. The database fills Id on insert, and TimeStamp is the row version LINQ to SQL
 * checks on update and delete.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ImportacaoDeDados table: one import of outside data (customers, payables, receivables) with its summary.
    /// </summary>
    [Table(Name = "ImportacaoDeDados")]
    public class ImportacaoDeDadosEntity : BasicEntity
    {
        /// <summary>
        /// Each backing field carries DebuggerBrowsable Never, so debugger windows list only the
        /// properties. A field added without the attribute appears next to its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaTransacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sumario;

        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave Id out of the INSERT and write the generated value
        /// back here after SubmitChanges. A new object holds 0 until then.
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
        /// IsVersion puts this value into the match for updates and deletes. If another writer
        /// changed the row first, no row matches and SubmitChanges reports a change conflict
        /// instead of overwriting.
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
                // object.Equals on two arrays compares references. A new array with the same bytes
                // counts as a change, while null against null counts as equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // For strings object.Equals compares contents. Equal text held in a different
                // string object raises nothing.
                if (!object.Equals(this._tipo, value))
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        [Column]
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                // DateTime != compares ticks only and ignores Kind. The same clock reading marked
                // Utc instead of Local counts as equal, so the stored Kind stays as it was.
                if (this._dataEHora != value)
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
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
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                // Nullable != is lifted. Null to null raises nothing, but null to 0 or 0 to null
                // is a change, so clearing IdUnidadeDeNegocio is reported.
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        [Column]
        public System.DateTime DataDaTransacao
        {
            get
            {
                return this._dataDaTransacao;
            }
            set
            {
                // DataDaTransacao is independent of DataEHora. Setting one never touches the
                // other.
                if (this._dataDaTransacao != value)
                {
                    this._dataDaTransacao = value;
                    this.SendPropertyChanged("DataDaTransacao");
                }
            }
        }

        [Column]
        public string Sumario
        {
            get
            {
                return this._sumario;
            }
            set
            {
                // No length or content check happens before storing. Null is accepted, and any
                // size limit is left to the database column.
                if (!object.Equals(this._sumario, value))
                {
                    this._sumario = value;
                    this.SendPropertyChanged("Sumario");
                }
            }
        }
    }
}
