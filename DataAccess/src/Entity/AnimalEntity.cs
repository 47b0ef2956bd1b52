/*
 * Maps one Animal row to an object through LINQ to SQL attributes, with one private field behind
 * each mapped property. No Column attribute names a Storage field, so LINQ to SQL reads and writes
 * each column through its property, and loading a row also passes through these setters. Each
 * setter compares the new value with the stored one, stores it and only then calls
 * SendPropertyChanged. A repeated assignment of an equal value leaves the field untouched and
 * notifies nothing.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Animal table: the herd's animals by code (with two more codes and the code it had before), category, breed and origin. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Animal")]
    public class AnimalEntity : BasicEntity
    {
        /// <summary>
        /// Hiding the backing fields from the debugger leaves only the properties in watch windows,
        /// so each value shows once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _categoria;
        /// <summary>
        /// Plain int, so an animal whose IdRaca was never set holds 0 rather than null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _procedencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoAntigo;

        /// <summary>
        /// The database assigns Id on insert, so LINQ to SQL leaves it out of the INSERT and writes
        /// the new key back through this setter; until then a new entity holds 0.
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
        /// Version column for optimistic concurrency: LINQ to SQL puts its current value in the
        /// WHERE of each UPDATE and DELETE and refreshes it afterwards. If another writer changed
        /// the row, the bytes no longer match and the submit throws ChangeConflictException.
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
                // object.Equals on arrays compares references, so a new array with the same bytes
                // still counts as a change, while null to null does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Codigo
        {
            get
            {
                return this._codigo;
            }
            set
            {
                // String != compares contents ordinally: "A1" to "a1" is a change, reassigning an
                // equal string built elsewhere is not, and null to the empty string is a change.
                if (this._codigo != value)
                {
                    this._codigo = value;
                    this.SendPropertyChanged("Codigo");
                }
            }
        }

        [Column]
        public string Codigo2
        {
            get
            {
                return this._codigo2;
            }
            set
            {
                if (this._codigo2 != value)
                {
                    this._codigo2 = value;
                    this.SendPropertyChanged("Codigo2");
                }
            }
        }

        [Column]
        public string Codigo3
        {
            get
            {
                return this._codigo3;
            }
            set
            {
                if (this._codigo3 != value)
                {
                    this._codigo3 = value;
                    this.SendPropertyChanged("Codigo3");
                }
            }
        }

        [Column]
        public string Categoria
        {
            get
            {
                return this._categoria;
            }
            set
            {
                if (this._categoria != value)
                {
                    this._categoria = value;
                    this.SendPropertyChanged("Categoria");
                }
            }
        }

        [Column]
        public int IdRaca
        {
            get
            {
                return this._idRaca;
            }
            set
            {
                if (this._idRaca != value)
                {
                    this._idRaca = value;
                    this.SendPropertyChanged("IdRaca");
                }
            }
        }

        [Column]
        public string Procedencia
        {
            get
            {
                return this._procedencia;
            }
            set
            {
                if (this._procedencia != value)
                {
                    this._procedencia = value;
                    this.SendPropertyChanged("Procedencia");
                }
            }
        }

        [Column]
        public string CodigoAntigo
        {
            get
            {
                return this._codigoAntigo;
            }
            set
            {
                // Nothing here copies Codigo into CodigoAntigo when Codigo changes; each code is
                // set on its own.
                if (this._codigoAntigo != value)
                {
                    this._codigoAntigo = value;
                    this.SendPropertyChanged("CodigoAntigo");
                }
            }
        }
    }
}
