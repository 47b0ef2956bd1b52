/*
 * Gives LINQ to SQL a typed row for a payment authorization, mapping the class and its five
 * properties to table columns through attributes, each kept in a private field hidden from the
 * debugger. Id and TimeStamp override BasicEntity members so code on the base type reaches the key
 * and row version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AutorizacaoDePagamento table: a batch of payables authorized for payment from one bank account on a reference date. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AutorizacaoDePagamento")]
    public class AutorizacaoDePagamentoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pagamentoAutorizado;

        /// <summary>
        /// Generated by the database on insert and copied back after SubmitChanges; reads 0 on a
        /// new instance.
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
        /// Row version used by LINQ to SQL to detect conflicting updates and deletes; it is
        /// refreshed after each write.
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
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// DateTime.MinValue until assigned; != compares the whole value, time of day included.
        /// </summary>
        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
                }
            }
        }

        /// <summary>
        /// false in a new instance, so a row inserted without setting it is stored with false.
        /// </summary>
        [Column]
        public bool PagamentoAutorizado
        {
            get
            {
                return this._pagamentoAutorizado;
            }
            set
            {
                if (this._pagamentoAutorizado != value)
                {
                    this._pagamentoAutorizado = value;
                    this.SendPropertyChanged("PagamentoAutorizado");
                }
            }
        }
    }
}
