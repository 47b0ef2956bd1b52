/*
 * LINQ to SQL row class that ties an IdPerfil to an IdElementoDeInterface together with an
 * IdVersao. Id is generated by the database and TimeStamp is the concurrency stamp, both
 * overriding BasicEntity members. The three link values are plain integers with no checks of their
 * own.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PermissaoPorFuncionalidade table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PermissaoPorFuncionalidade")]
    public class PermissaoPorFuncionalidadeEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger, and LINQ to SQL goes through the
        /// properties to reach them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPerfil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idElementoDeInterface;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVersao;

        /// <summary>
        /// Id is an identity column that is left out of INSERT statements. LINQ to SQL writes the
        /// generated value back after submitting.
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
        /// This is the only column marked IsVersion, so it alone drives conflict detection. The
        /// object.Equals check compares array references, not their contents.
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

        /// <summary>
        /// The setter accepts any int, including 0 or negative values, and nothing here checks that
        /// the IdPerfil exists.
        /// </summary>
        [Column]
        public int IdPerfil
        {
            get
            {
                return this._idPerfil;
            }
            set
            {
                if (this._idPerfil != value)
                {
                    this._idPerfil = value;
                    this.SendPropertyChanged("IdPerfil");
                }
            }
        }

        [Column]
        public int IdElementoDeInterface
        {
            get
            {
                return this._idElementoDeInterface;
            }
            set
            {
                if (this._idElementoDeInterface != value)
                {
                    this._idElementoDeInterface = value;
                    this.SendPropertyChanged("IdElementoDeInterface");
                }
            }
        }

        /// <summary>
        /// IdVersao is an ordinary int column and plays no role in concurrency; IsVersion sits on
        /// TimeStamp only. Like the other ints, it defaults to 0.
        /// </summary>
        [Column]
        public int IdVersao
        {
            get
            {
                return this._idVersao;
            }
            set
            {
                if (this._idVersao != value)
                {
                    this._idVersao = value;
                    this.SendPropertyChanged("IdVersao");
                }
            }
        }
    }
}
