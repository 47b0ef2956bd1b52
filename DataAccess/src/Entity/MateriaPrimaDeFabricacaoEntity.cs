/*
 * Holds one row of the MateriaPrimaDeFabricacao table for LINQ to SQL, each [Column] property
 * mapped to a same-named column and read and written through its accessors. Each setter stores the
 * new value and calls the inherited SendPropertyChanged with the property name only when the value
 * differs from the field. The row ties IdFabricacao, IdLocalDeArmazenagem and IdItemDeEstoque, all
 * required ints, to an optional IdLote and two decimal amounts. Id and TimeStamp override
 * BasicEntity members and carry the key and row-version roles.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MateriaPrimaDeFabricacao table: one raw material a production run takes from a storage place.
    /// </summary>
    [Table(Name = "MateriaPrimaDeFabricacao")]
    public class MateriaPrimaDeFabricacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFabricacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        /// <summary>
        /// Nullable, so a row need not name an IdLote.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        /// <summary>
        /// Decimal fields start at 0 until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _rendimento;

        /// <summary>
        /// Database-generated key: 0 on a new entity unless set, filled in after the insert is
        /// submitted.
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
        /// Row-version column used by LINQ to SQL for optimistic concurrency on update and delete.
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
                // object.Equals on arrays compares references, so a different array with the same
                // bytes still raises TimeStamp; two nulls compare equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdFabricacao
        {
            get
            {
                return this._idFabricacao;
            }
            set
            {
                if (this._idFabricacao != value)
                {
                    this._idFabricacao = value;
                    this.SendPropertyChanged("IdFabricacao");
                }
            }
        }

        [Column]
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                // Plain int key: 0 unless set, like IdFabricacao and IdItemDeEstoque.
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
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
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                // Lifted comparison: null over null raises nothing, null to 3 raises IdLote.
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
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
                // Decimal equality ignores scale, so changing 2.5m to 2.50m raises nothing and
                // keeps the old value's scale in the field.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal Rendimento
        {
            get
            {
                return this._rendimento;
            }
            set
            {
                // Same decimal rule as Quantidade: 1.0m and 1.00m count as equal, so no change is
                // raised.
                if (this._rendimento != value)
                {
                    this._rendimento = value;
                    this.SendPropertyChanged("Rendimento");
                }
            }
        }
    }
}
