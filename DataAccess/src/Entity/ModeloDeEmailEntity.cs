/*
 * Maps the ModeloDeEmail table for LINQ to SQL with a database-generated key, a row version, two
 * integer ids and three string columns, each named after its property. Each setter compares the
 * incoming value with its private backing field before it stores the value and calls
 * SendPropertyChanged from BasicEntity. Id and TimeStamp override members of that base class, so
 * code that works on BasicEntity reaches these same fields.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ModeloDeEmail table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ModeloDeEmail")]
    public class ModeloDeEmailEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger, so only the mapped properties appear
        /// when an instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _assunto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;

        /// <summary>
        /// LINQ to SQL fills this key from the database on insert and uses it to match the row on
        /// later updates and deletes.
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
        /// IsVersion marks the column that LINQ to SQL uses for optimistic concurrency. Updates and
        /// deletes are matched against the value read into this property, and if the row was
        /// changed in the meantime, the submit fails with a change conflict.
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
                // Compares array references, so a freshly read array with the same bytes as the
                // current one replaces it and notifies.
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
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        /// <summary>
        /// Declared as int rather than Nullable&lt;int&gt;, so the property cannot hold null. An
        /// instance whose value was never set carries 0 into an insert.
        /// </summary>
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

        /// <summary>
        /// Same rule as IdEmpresa: a non-nullable int, with 0 as the value when it was never
        /// assigned.
        /// </summary>
        [Column]
        public int IdConta
        {
            get
            {
                return this._idConta;
            }
            set
            {
                if (this._idConta != value)
                {
                    this._idConta = value;
                    this.SendPropertyChanged("IdConta");
                }
            }
        }

        [Column]
        public string Assunto
        {
            get
            {
                return this._assunto;
            }
            set
            {
                if (this._assunto != value)
                {
                    this._assunto = value;
                    // The compiler does not check this literal against the property, so renaming
                    // the property means editing the string too.
                    this.SendPropertyChanged("Assunto");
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
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }
    }
}
