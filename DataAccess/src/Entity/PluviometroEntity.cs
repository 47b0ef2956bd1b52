/*
 * LINQ to SQL row class holding a Nome, an owning IdFazenda and an Ativo flag, plus the database
 * key and version stamp. The properties carry no logic beyond the change check in each setter.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Pluviometro table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Pluviometro")]
    public class PluviometroEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger and are reached only through the
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;

        /// <summary>
        /// The database generates this key, so it is skipped in the INSERT and filled in after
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
        /// Marked IsVersion, this column guards updates and deletes against concurrent edits; a
        /// stale stamp makes the submit fail.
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
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String comparison is by value, so an equal text raises nothing. A null Nome is
                // allowed here, and any limit is left to the column.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public int IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                // IdFazenda defaults to 0, and a row saved without setting it stores 0.
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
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
                // A bool starts as false, so a new row is inserted with Ativo false unless set to
                // true. Assigning false to a fresh object raises no change.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }
    }
}
