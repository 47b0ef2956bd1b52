/*
 * Maps one InsumoDePesagemVacinacao row for LINQ to SQL: a database-generated Id, a TimeStamp row
 * version, and two int keys, IdPesagemVacinacao and IdItemDeEstoque, stored without any mapped
 * association. Each setter stores the new value, then calls SendPropertyChanged with the
 * property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the InsumoDePesagemVacinacao table: a stock item (vaccine, medicine) used in a weighing/vaccination. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "InsumoDePesagemVacinacao")]
    public class InsumoDePesagemVacinacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;

        /// <summary>
        /// The database supplies this key when the row is inserted; until then a new instance holds
        /// 0.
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
        /// LINQ to SQL uses this row version for optimistic concurrency: a stale value makes the
        /// submit of an update or delete fail.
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
                // Arrays compare by reference here. Reassigning the same instance is not a change,
                // but a copy with identical bytes is.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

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

        /// <summary>
        /// Only the numeric key is held; nothing in this class loads or checks the stock item it
        /// names.
        /// </summary>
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
    }
}
