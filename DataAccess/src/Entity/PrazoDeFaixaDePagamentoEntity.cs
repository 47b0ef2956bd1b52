/*
 * LINQ to SQL row class for one line of a band identified by IdFaixa, holding a NumeroDaParcela, a
 * decimal Percentagem and a DiasDePrazo. Nothing here checks that instalment numbers within a band
 * are unique or that their percentages add up to any total; each setter stores what it receives.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PrazoDeFaixaDePagamento table: one instalment (number, percentage, days) of a payment-term band. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PrazoDeFaixaDePagamento")]
    public class PrazoDeFaixaDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden from the debugger's displays, and LINQ to SQL accesses them
        /// through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaParcela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diasDePrazo;

        /// <summary>
        /// The database assigns Id on insert, so it is not written by the INSERT; LINQ to SQL
        /// copies the new value back.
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
        /// The concurrency column is matched on UPDATE and DELETE and refreshed after each write.
        /// Comparing arrays by reference means any new array counts as a change.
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
        public int IdFaixa
        {
            get
            {
                return this._idFaixa;
            }
            set
            {
                // IdFaixa is a non-nullable int, so an unset value is saved as 0.
                if (this._idFaixa != value)
                {
                    this._idFaixa = value;
                    this.SendPropertyChanged("IdFaixa");
                }
            }
        }

        [Column]
        public int NumeroDaParcela
        {
            get
            {
                return this._numeroDaParcela;
            }
            set
            {
                // Any int is accepted, including 0 and negative numbers, and nothing here orders
                // or renumbers instalments.
                if (this._numeroDaParcela != value)
                {
                    this._numeroDaParcela = value;
                    this.SendPropertyChanged("NumeroDaParcela");
                }
            }
        }

        [Column]
        public decimal Percentagem
        {
            get
            {
                return this._percentagem;
            }
            set
            {
                // Decimal != compares numeric value and ignores scale. Setting 10.00m over 10m
                // raises nothing and keeps the stored scale of 10m.
                if (this._percentagem != value)
                {
                    this._percentagem = value;
                    this.SendPropertyChanged("Percentagem");
                }
            }
        }

        [Column]
        public int DiasDePrazo
        {
            get
            {
                return this._diasDePrazo;
            }
            set
            {
                // DiasDePrazo is kept as a count with no range check, so 0 and negative values are
                // stored as given.
                if (this._diasDePrazo != value)
                {
                    this._diasDePrazo = value;
                    this.SendPropertyChanged("DiasDePrazo");
                }
            }
        }
    }
}
