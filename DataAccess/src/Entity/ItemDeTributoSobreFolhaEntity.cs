/*
 * Holds one ItemDeTributoSobreFolha row as a LINQ to SQL entity. Each mapped property reads its
 * private field. Each setter compares the old and new values, stores the new one only if they
 * differ, and then calls the inherited SendPropertyChanged with the property's name. Besides Id
 * and TimeStamp, which it overrides from BasicEntity, it carries two integer links and a decimal
 * Valor.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeTributoSobreFolha table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeTributoSobreFolha")]
    public class ItemDeTributoSobreFolhaEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable windows, so only the
        /// properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTributoSobreFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idReceitaESocial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL copies it back after the
        /// submit, so a new item holds 0 until then.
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
        /// Row version used for optimistic concurrency: LINQ to SQL checks it when updating or
        /// deleting the row and reloads it afterwards.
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
                // object.Equals compares arrays by reference, so a new array with identical bytes
                // still counts as a change and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Column carries no Name, so it maps to a column with the property's own name, and
        /// renaming the property changes the expected column.
        /// </summary>
        [Column]
        public int IdTributoSobreFolha
        {
            get
            {
                return this._idTributoSobreFolha;
            }
            set
            {
                if (this._idTributoSobreFolha != value)
                {
                    this._idTributoSobreFolha = value;
                    this.SendPropertyChanged("IdTributoSobreFolha");
                }
            }
        }

        [Column]
        public int IdReceitaESocial
        {
            get
            {
                return this._idReceitaESocial;
            }
            set
            {
                if (this._idReceitaESocial != value)
                {
                    this._idReceitaESocial = value;
                    this.SendPropertyChanged("IdReceitaESocial");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale: with 2.5 stored, setting 2.50 counts as no
                // change, so the field keeps 2.5 and nothing is raised.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
