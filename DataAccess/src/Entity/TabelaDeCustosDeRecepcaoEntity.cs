/*
 * Gives LINQ to SQL a typed row of the TabelaDeCustosDeRecepcao table: a database-generated key, a
 * version stamp for concurrency checks, an IdItemDeEstoque reference, a name and an active flag.
 * Id and TimeStamp override inherited members, so code written against the base type reaches this
 * table's key and version through them. Each setter passes its own property name as a literal to
 * the inherited SendPropertyChanged, so renaming a property means updating that string too.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TabelaDeCustosDeRecepcao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TabelaDeCustosDeRecepcao")]
    public class TabelaDeCustosDeRecepcaoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable view, so an inspected instance
        /// shows only the properties, and each property reads and writes its field directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;

        /// <summary>
        /// LINQ to SQL leaves this column out of the INSERT and copies the database-generated key
        /// back into Id after SubmitChanges, so an unsaved instance that nobody assigned reads 0.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals on two arrays compares references, so assigning a fresh array with
                // the same bytes still counts as a change and raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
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
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                // A new instance starts with Ativa false, so assigning false to it raises nothing
                // because the field already holds that value.
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }
    }
}
