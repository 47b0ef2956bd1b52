/*
 * Represents one Embaladeira row for LINQ to SQL, with a database-generated key, a version stamp,
 * a name, an active flag and two optional integer links. Every setter compares the incoming value
 * with its backing field before it stores the value and calls SendPropertyChanged, so assigning an
 * equal value leaves both the field and the notification untouched. Id and TimeStamp override
 * members of BasicEntity, which supplies SendPropertyChanged. Because no Storage field is named,
 * LINQ to SQL also loads rows through these setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Embaladeira table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Embaladeira")]
    public class EmbaladeiraEntity : BasicEntity
    {
        /// <summary>
        /// Fields start at their type defaults: 0 for the key, null for the stamp, the name and
        /// both optional links, and false for the flag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPackingHouse;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFuncionario;

        /// <summary>
        /// The key is generated by the database; until an insert is submitted it stays 0.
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
        /// LINQ to SQL uses this version column in the concurrency check on update and delete.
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
                // Arrays are compared by reference here, so a fresh array holding identical bytes
                // still triggers a change call.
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public bool IsAtivo
        {
            get
            {
                return this._isAtivo;
            }
            set
            {
                // Setting IsAtivo to false on a new instance raises nothing, because the field
                // already holds false.
                if (this._isAtivo != value)
                {
                    this._isAtivo = value;
                    this.SendPropertyChanged("IsAtivo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPackingHouse
        {
            get
            {
                return this._idPackingHouse;
            }
            set
            {
                // Nullable comparison: 3 over null is a change, and null over null is not.
                if (this._idPackingHouse != value)
                {
                    this._idPackingHouse = value;
                    this.SendPropertyChanged("IdPackingHouse");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFuncionario
        {
            get
            {
                return this._idFuncionario;
            }
            set
            {
                // Same lifted comparison as IdPackingHouse; the two links are independent and
                // neither setter looks at the other.
                if (this._idFuncionario != value)
                {
                    this._idFuncionario = value;
                    this.SendPropertyChanged("IdFuncionario");
                }
            }
        }
    }
}
