/*
 * Holds one EmpresaDoBudget row for LINQ to SQL, pairing a budget key with a company key under its
 * own generated key and version stamp. Each setter writes to its backing field and calls
 * SendPropertyChanged only when the value differs, and because the columns name no Storage field,
 * rows loaded from the database pass through these same setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EmpresaDoBudget table: a company that a budget covers. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EmpresaDoBudget")]
    public class EmpresaDoBudgetEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Both link keys are non-nullable ints and start at 0; nothing here stops the same pair
        /// from being stored twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBudget;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;

        /// <summary>
        /// Generated by the database on insert and written back through the setter once the insert
        /// is submitted.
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
                // Reference comparison on arrays: an equal-content copy is still treated as a new
                // value.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdBudget
        {
            get
            {
                return this._idBudget;
            }
            set
            {
                // Assigning 0 to a new instance raises nothing, because the field already holds 0.
                if (this._idBudget != value)
                {
                    this._idBudget = value;
                    this.SendPropertyChanged("IdBudget");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // Set independently of IdBudget; the class never checks the two together.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }
    }
}
