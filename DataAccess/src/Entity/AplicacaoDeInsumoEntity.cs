/*
 * Maps one AplicacaoDeInsumo row through LINQ to SQL, carrying the ids IdFicha, IdItemDeEstoque
 * and IdLavoura, a Guid and four decimal amounts. Every setter stores the value and calls
 * SendPropertyChanged only when the new value compares unequal, so repeated assignments are
 * silent. Dose, Area, QuantidadeTotal and ValorTotal are kept exactly as given. No code here
 * multiplies one by another or checks their signs, so callers must keep them consistent before
 * submitting.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AplicacaoDeInsumo table: one application of an input, in the sheet IdFicha. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AplicacaoDeInsumo")]
    public class AplicacaoDeInsumoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFicha;
        /// <summary>
        /// Uid sits beside the generated Id and is never filled here, so a new entity holds
        /// Guid.Empty until the caller assigns one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _dose;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _area;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;

        /// <summary>
        /// Generated by the database; the INSERT omits it and LINQ to SQL writes the new key back
        /// through this setter.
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
        /// Version token for optimistic concurrency, refreshed by LINQ to SQL after insert and
        /// update. The setter compares it by reference, so each refresh that supplies a new array
        /// raises a change.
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
        public int IdFicha
        {
            get
            {
                return this._idFicha;
            }
            set
            {
                if (this._idFicha != value)
                {
                    this._idFicha = value;
                    this.SendPropertyChanged("IdFicha");
                }
            }
        }

        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                // Guid is a value type compared by content, so assigning the same Guid parsed
                // again raises nothing.
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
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
        public int IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public decimal Dose
        {
            get
            {
                return this._dose;
            }
            set
            {
                // Decimal != compares numeric value, not scale: 1.5m to 1.50m raises nothing and
                // leaves the old scale stored, while 1.5m to 1.6m stores and notifies.
                if (this._dose != value)
                {
                    this._dose = value;
                    this.SendPropertyChanged("Dose");
                }
            }
        }

        [Column]
        public decimal Area
        {
            get
            {
                return this._area;
            }
            set
            {
                if (this._area != value)
                {
                    this._area = value;
                    this.SendPropertyChanged("Area");
                }
            }
        }

        [Column]
        public decimal QuantidadeTotal
        {
            get
            {
                return this._quantidadeTotal;
            }
            set
            {
                // No code here derives this from Dose and Area: with Dose 2.5 and Area 4 it keeps
                // whatever was assigned, such as 0 on a new entity.
                if (this._quantidadeTotal != value)
                {
                    this._quantidadeTotal = value;
                    this.SendPropertyChanged("QuantidadeTotal");
                }
            }
        }

        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                // Same numeric comparison as Dose: a ValorTotal that differs only in trailing
                // zeros is not written.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }
    }
}
