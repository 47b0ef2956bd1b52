/*
 * Represents one row of the table as a LINQ to SQL entity pairing two int references, IdBalanca
 * and IdUsuario, with its own key and row version. Each setter stores the value, then calls
 * SendPropertyChanged from BasicEntity. LINQ to SQL loads rows through these setters, since no
 * Storage field is named.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the UsuarioAutorizadoABalanca table: a user allowed to operate the scale IdBalanca. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "UsuarioAutorizadoABalanca")]
    public class UsuarioAutorizadoABalancaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBalanca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;

        /// <summary>
        /// Key assigned by the database on insert; a new object reports 0 until SubmitChanges
        /// writes the value back.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdBalanca
        {
            get
            {
                return this._idBalanca;
            }
            set
            {
                // Plain int, so it cannot hold NULL. Setting the same number again is silent, and
                // the setter accepts any number, 0 and negatives included.
                if (this._idBalanca != value)
                {
                    this._idBalanca = value;
                    this.SendPropertyChanged("IdBalanca");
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
    }
}
