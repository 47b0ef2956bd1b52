/*
 * Holds one SubItemDePesagemVacinacao row as a LINQ to SQL entity built on BasicEntity: three
 * foreign ids and a decimal quantity. Each setter writes the field and calls SendPropertyChanged
 * only when the value actually changes. Id and TimeStamp are set by the database on insert and
 * update and are used for optimistic concurrency.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the SubItemDePesagemVacinacao table: the quantity of one input given to one animal of a weighing/vaccination. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "SubItemDePesagemVacinacao")]
    public class SubItemDePesagemVacinacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDePesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInsumoDePesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

        /// <summary>
        /// A fresh instance has Id 0 until LINQ to SQL reads back the database-generated key after
        /// insert.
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
        /// The version bytes are compared by reference in the setter, so a refreshed array always
        /// raises TimeStamp.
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

        /// <summary>
        /// The three ids are plain int columns with no Association attribute. LINQ to SQL therefore
        /// loads no related entities through this class, and callers must set each id themselves.
        /// </summary>
        [Column]
        public int IdPesagemVacinacao
        {
            get
            {
                return this._idPesagemVacinacao;
            }
            set
            {
                if (this._idPesagemVacinacao != value)
                {
                    this._idPesagemVacinacao = value;
                    this.SendPropertyChanged("IdPesagemVacinacao");
                }
            }
        }

        [Column]
        public int IdItemDePesagemVacinacao
        {
            get
            {
                return this._idItemDePesagemVacinacao;
            }
            set
            {
                if (this._idItemDePesagemVacinacao != value)
                {
                    this._idItemDePesagemVacinacao = value;
                    this.SendPropertyChanged("IdItemDePesagemVacinacao");
                }
            }
        }

        [Column]
        public int IdInsumoDePesagemVacinacao
        {
            get
            {
                return this._idInsumoDePesagemVacinacao;
            }
            set
            {
                if (this._idInsumoDePesagemVacinacao != value)
                {
                    this._idInsumoDePesagemVacinacao = value;
                    this.SendPropertyChanged("IdInsumoDePesagemVacinacao");
                }
            }
        }

        /// <summary>
        /// Quantidade is not nullable, so a new instance starts at 0m and must be assigned before
        /// saving if zero is not meant.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal equality ignores trailing zeros: changing 2.5m to 2.50m is not a change,
                // so the stored value keeps the scale of 2.5m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
