/*
 * Represents one row of the table as a LINQ to SQL entity holding two int references, IdBudget and
 * IdUnidadeDeNegocio, next to its own key and row version. Each setter stores the value, then
 * calls SendPropertyChanged from BasicEntity. LINQ to SQL loads rows through these setters, since
 * no Storage field is named.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the UnidadeDeNegocioDoBudget table: a business unit that a budget covers. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "UnidadeDeNegocioDoBudget")]
    public class UnidadeDeNegocioDoBudgetEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBudget;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;

        /// <summary>
        /// The database picks this key on insert; it reads 0 until SubmitChanges writes it back.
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
        public int IdBudget
        {
            get
            {
                return this._idBudget;
            }
            set
            {
                // Both ids are plain ints, so neither can be NULL, and a new object holds 0 in
                // each until they are set.
                if (this._idBudget != value)
                {
                    this._idBudget = value;
                    this.SendPropertyChanged("IdBudget");
                }
            }
        }

        [Column]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }
    }
}
