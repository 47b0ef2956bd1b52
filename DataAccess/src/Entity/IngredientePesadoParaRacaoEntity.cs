/*
 * Maps one row of the IngredientePesadoParaRacao table for LINQ to SQL, linking an IdPesagem and
 * an IdIngrediente with the decimal InclusaoEfetivaKgTotal, plus the generated Id and TimeStamp
 * row version. Each setter updates its field and calls SendPropertyChanged only on a real change.
 * BOChanged keeps IdPesagem in step with another object: when that object reports a change to its
 * IdPesagem, the value is copied here through the ordinary setter.
 */
using Domain.entity;
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "IngredientePesadoParaRacao")]
    public class IngredientePesadoParaRacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idIngrediente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _inclusaoEfetivaKgTotal;
        
        [Column(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this._id != value))
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }
        
        [Column(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                if ((global::System.Object.Equals(this._timeStamp, value) == false))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }
        
        [Column]
        public int IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if ((this._idPesagem != value))
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }
        
        [Column]
        public int IdIngrediente
        {
            get
            {
                return this._idIngrediente;
            }
            set
            {
                if ((this._idIngrediente != value))
                {
                    this._idIngrediente = value;
                    this.SendPropertyChanged("IdIngrediente");
                }
            }
        }
        
        [Column]
        public decimal InclusaoEfetivaKgTotal
        {
            get
            {
                return this._inclusaoEfetivaKgTotal;
            }
            set
            {
                // Decimal comparison ignores trailing zeros, so 12.5m replaced by 12.50m counts as
                // equal and is neither stored nor announced.
                if ((this._inclusaoEfetivaKgTotal != value))
                {
                    this._inclusaoEfetivaKgTotal = value;
                    this.SendPropertyChanged("InclusaoEfetivaKgTotal");
                }
            }
        }

        /// <summary>
        /// Reacts only to PropertyName "IdPesagem", reading the sender's property by reflection; a
        /// sender whose IdPesagem is 7 sets this IdPesagem to 7.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IdPesagem")
            {
                // Errors from a null sender, a missing property, a null value or a non-int value
                // are all caught and ignored, so the entity keeps its previous IdPesagem.
                try
                {
                    this.IdPesagem = (int)sender.GetType().GetProperty("IdPesagem").GetValue(sender, null);
                }
                catch
                {
                }
            }
        }
    }
}
