/*
 * Maps one ItemDeFichaTecnicaPacking row for LINQ to SQL: a database-generated Id, a TimeStamp row
 * version, and IdFichaTecnica, IdItemDeEstoque and Quantidade as plain columns. No Column names a
 * Storage field, so LINQ to SQL reads and writes through the properties, and loaded values pass
 * through the setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeFichaTecnicaPacking table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeFichaTecnicaPacking")]
    public class ItemDeFichaTecnicaPackingEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFichaTecnica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL writes it back. A value set on a
        /// new entity is not part of the insert.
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
                // This is a reference comparison. The refreshed version array from the database is
                // a new instance, so it raises the change even when its bytes match.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Neither id has a declared association. Both default to 0 on a new entity and are written
        /// as 0 unless they are set.
        /// </summary>
        [Column]
        public int IdFichaTecnica
        {
            get
            {
                return this._idFichaTecnica;
            }
            set
            {
                if (this._idFichaTecnica != value)
                {
                    this._idFichaTecnica = value;
                    this.SendPropertyChanged("IdFichaTecnica");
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
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal equality ignores scale: 3 and 3.000 compare equal, so the stored value
                // keeps its earlier scale.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
