/*
 * Carries one ParametroDeFolhaDePagamento row: an IdContaContabil, an IdFornecedor and the
 * IsAgruparPorCEI flag, plus the database-generated key and the row version that LINQ to SQL uses
 * on insert and to guard updates. Every setter has the same shape: compare, store, then pass the
 * property's own name to SendPropertyChanged as a string literal, so renaming a property does not
 * update that string.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParametroDeFolhaDePagamento table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParametroDeFolhaDePagamento")]
    public class ParametroDeFolhaDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are kept out of debugger displays, leaving only the mapped properties
        /// visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAgruparPorCEI;

        /// <summary>
        /// Id overrides a BasicEntity member. Because IsDbGenerated is set, the insert leaves the
        /// key to the database, and LINQ to SQL writes the new value back through this setter.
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
                // Arrays compare by reference here, so each fresh byte[] from the database raises
                // TimeStamp even when its bytes match the old ones.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This is a plain int with no association mapped, so 0 is both the default and a storable
        /// value. The entity does not check that the referenced id exists.
        /// </summary>
        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        /// <summary>
        /// Like IdContaContabil, this is a bare id: no navigation to the referenced row exists on
        /// this entity.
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
        public bool IsAgruparPorCEI
        {
            get
            {
                return this._isAgruparPorCEI;
            }
            set
            {
                // The test fires only on a real flip, so setting true twice raises one change.
                if (this._isAgruparPorCEI != value)
                {
                    this._isAgruparPorCEI = value;
                    this.SendPropertyChanged("IsAgruparPorCEI");
                }
            }
        }
    }
}
