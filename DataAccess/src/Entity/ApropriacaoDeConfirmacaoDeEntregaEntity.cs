/*
 * Carries one ApropriacaoDeConfirmacaoDeEntrega row for LINQ to SQL, which loads and saves each
 * value through these properties because no Storage field is named. Each setter stores a differing
 * value, then calls SendPropertyChanged with the property name. Every column other than TimeStamp
 * is a non-nullable value type, so a new entity holds 0 in each until set. Apart from the
 * database-generated Id, those zeros are what an insert writes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ApropriacaoDeConfirmacaoDeEntrega table (share of a confirmed invoice item taken by a sale contract). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ApropriacaoDeConfirmacaoDeEntrega")]
    public class ApropriacaoDeConfirmacaoDeEntregaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeConfirmacaoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagem;

        /// <summary>
        /// The database assigns this after SubmitChanges. Before that every unsaved entity of this
        /// type holds 0 here, so Id cannot tell two of them apart.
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
        /// LINQ to SQL checks this row version on each UPDATE and DELETE and refreshes it after
        /// submit, raising ChangeConflictException when the stored row has moved on.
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
        public int IdItemDeConfirmacaoDeEntrega
        {
            get
            {
                return this._idItemDeConfirmacaoDeEntrega;
            }
            set
            {
                if (this._idItemDeConfirmacaoDeEntrega != value)
                {
                    this._idItemDeConfirmacaoDeEntrega = value;
                    this.SendPropertyChanged("IdItemDeConfirmacaoDeEntrega");
                }
            }
        }

        [Column]
        public int IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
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
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// Quantidade and Percentagem are separate columns: nothing here computes one from the
        /// other, so setting Quantidade to 10 leaves Percentagem at its previous value.
        /// </summary>
        [Column]
        public decimal Percentagem
        {
            get
            {
                return this._percentagem;
            }
            set
            {
                // Decimal comparison ignores scale, so 50 and 50.00 are equal and the second is
                // not stored.
                if (this._percentagem != value)
                {
                    this._percentagem = value;
                    this.SendPropertyChanged("Percentagem");
                }
            }
        }
    }
}
