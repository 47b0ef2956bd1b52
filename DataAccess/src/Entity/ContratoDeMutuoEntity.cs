/*
 * Holds one row of the ContratoDeMutuo table for LINQ to SQL. Each mapped property keeps its value
 * in a private field. When a set really changes the value, the setter calls SendPropertyChanged,
 * inherited from BasicEntity, with the property's name. The database fills Id on insert. TimeStamp
 * is a version column that LINQ to SQL checks on update and delete, so if the row was changed
 * elsewhere after it was read, the write fails with a change conflict. IdCedente and IdFavorecido,
 * and their IdContaContabil pair, are plain int ids with no navigation properties declared.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContratoDeMutuo table: a loan agreement between two companies of the group. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContratoDeMutuo")]
    public class ContratoDeMutuoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable windows, so only the
        /// properties show there. Each field holds the last value its property accepted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCedente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabilCedente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabilFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _permitePagamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCorrentePagamentos;

        /// <summary>
        /// IsDbGenerated means the database assigns this value on insert and it is then read back
        /// into Id. A new entity therefore keeps the int default of 0 until its insert has run.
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
                    // The field is written before the notice is sent, so a handler that reads Id
                    // during SendPropertyChanged already sees the new value.
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// As the version column, its stored value goes into the WHERE clause of updates and
        /// deletes, and LINQ to SQL refreshes it after each write.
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
                // object.Equals on two arrays compares references, not contents. A new array
                // holding the same bytes still counts as a change and raises the notice.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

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

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime != compares ticks only. A value that differs from the stored one just
                // in Kind is seen as equal, so the old Kind stays.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public int IdCedente
        {
            get
            {
                return this._idCedente;
            }
            set
            {
                if (this._idCedente != value)
                {
                    this._idCedente = value;
                    this.SendPropertyChanged("IdCedente");
                }
            }
        }

        [Column]
        public int IdFavorecido
        {
            get
            {
                return this._idFavorecido;
            }
            set
            {
                if (this._idFavorecido != value)
                {
                    this._idFavorecido = value;
                    this.SendPropertyChanged("IdFavorecido");
                }
            }
        }

        [Column]
        public int IdContaContabilCedente
        {
            get
            {
                return this._idContaContabilCedente;
            }
            set
            {
                if (this._idContaContabilCedente != value)
                {
                    this._idContaContabilCedente = value;
                    this.SendPropertyChanged("IdContaContabilCedente");
                }
            }
        }

        [Column]
        public int IdContaContabilFavorecido
        {
            get
            {
                return this._idContaContabilFavorecido;
            }
            set
            {
                if (this._idContaContabilFavorecido != value)
                {
                    this._idContaContabilFavorecido = value;
                    this.SendPropertyChanged("IdContaContabilFavorecido");
                }
            }
        }

        [Column]
        public bool PermitePagamentos
        {
            get
            {
                return this._permitePagamentos;
            }
            set
            {
                if (this._permitePagamentos != value)
                {
                    this._permitePagamentos = value;
                    this.SendPropertyChanged("PermitePagamentos");
                }
            }
        }

        /// <summary>
        /// This is the one nullable column here. Null leaves it unset, and the setter accepts null
        /// whatever PermitePagamentos holds.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCorrentePagamentos
        {
            get
            {
                return this._idContaCorrentePagamentos;
            }
            set
            {
                // The lifted != treats two nulls as equal. Setting null over null raises nothing,
                // while setting null over 5 or 5 over null does.
                if (this._idContaCorrentePagamentos != value)
                {
                    this._idContaCorrentePagamentos = value;
                    this.SendPropertyChanged("IdContaCorrentePagamentos");
                }
            }
        }
    }
}
