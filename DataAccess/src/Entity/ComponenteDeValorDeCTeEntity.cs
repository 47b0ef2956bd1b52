/*
 * Maps one row of value components to an object for LINQ to SQL, with one private field per column
 * and a guarded property in front of it. Id and TimeStamp override members declared by
 * BasicEntity. The other three columns are plain scalars that take their column names from the
 * property names, since no Name is given.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ComponenteDeValorDeCTe table (parts of the service value of a transport bill). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ComponenteDeValorDeCTe")]
    public class ComponenteDeValorDeCTeEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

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
        /// Marks the row version used for optimistic concurrency. LINQ to SQL adds it to the WHERE
        /// clause of updates and deletes, so if another writer changed the row meanwhile, no row
        /// matches and SubmitChanges throws a ChangeConflictException. After a successful update,
        /// the new version is read back into this property.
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
        public int IdCTe
        {
            get
            {
                return this._idCTe;
            }
            set
            {
                if (this._idCTe != value)
                {
                    this._idCTe = value;
                    this.SendPropertyChanged("IdCTe");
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
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal inequality compares numeric value and ignores scale. Setting 10.00m
                // while 10.0m is held keeps 10.0m and raises nothing.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
