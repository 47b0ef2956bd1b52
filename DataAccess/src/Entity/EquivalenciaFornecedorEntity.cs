/*
 * Holds one EquivalenciaFornecedor row for LINQ to SQL: two int columns and two string columns
 * beside the generated key and the row version, each mapped to the column of its property's name
 * and backed by a private field. A setter stores its value and passes the property name to
 * SendPropertyChanged only when the new value differs from the field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EquivalenciaFornecedor table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EquivalenciaFornecedor")]
    public class EquivalenciaFornecedorEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _classe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEquivalente;

        /// <summary>
        /// On insert the database fills this key, so a new object shows 0 until the generated value
        /// is read back.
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
                // Arrays compare by reference, so any freshly assigned array raises a change even
                // when its bytes are equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A plain int column with no association declared in this class; the setter accepts any
        /// value, 0 included.
        /// </summary>
        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public string Classe
        {
            get
            {
                return this._classe;
            }
            set
            {
                // String comparison here is ordinal and case-sensitive, and null and the empty
                // string are different values.
                if (this._classe != value)
                {
                    this._classe = value;
                    this.SendPropertyChanged("Classe");
                }
            }
        }

        [Column]
        public string Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public int IdEquivalente
        {
            get
            {
                return this._idEquivalente;
            }
            set
            {
                // Like IdFornecedor, an unchecked int; 0 is both the default and a value that
                // raises no change on a new object.
                if (this._idEquivalente != value)
                {
                    this._idEquivalente = value;
                    this.SendPropertyChanged("IdEquivalente");
                }
            }
        }
    }
}
