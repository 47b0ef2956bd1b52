/*
 * Holds one SaldoInicialIRPF row as a LINQ to SQL entity built on BasicEntity: a company id, a
 * reference date and an account id, plus optional debit and credit amounts. Each setter compares
 * the incoming value with its backing field. Only when they differ does it store the value and
 * call SendPropertyChanged with the property's name, so assigning an equal value changes nothing.
 * Id and TimeStamp override base members and are filled in by the database. The other properties
 * map to columns named after themselves.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the SaldoInicialIRPF table: a company's opening debit and credit of one IRPF account.
    /// </summary>
    [Table(Name = "SaldoInicialIRPF")]
    public class SaldoInicialIRPFEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger views, so only the mapped properties show.
        /// Since the Column attributes sit on the properties, LINQ to SQL reads and writes through
        /// these setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorCredito;

        /// <summary>
        /// Because this column is database generated, LINQ to SQL leaves it out of inserts and
        /// reads the new key back afterwards. A fresh instance already holds 0, so assigning 0
        /// raises nothing.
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
        /// As the version column, this value is what LINQ to SQL checks to detect a concurrent edit
        /// on update or delete, and it is refreshed after each write.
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
                // object.Equals on two arrays compares references, so a new array holding the same
                // bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value that differs only in Kind is
                // treated as unchanged and is not stored.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public int IdConta
        {
            get
            {
                return this._idConta;
            }
            set
            {
                if (this._idConta != value)
                {
                    this._idConta = value;
                    this.SendPropertyChanged("IdConta");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorDebito
        {
            get
            {
                return this._valorDebito;
            }
            set
            {
                // This is a lifted comparison. Going from null to null is no change, going from
                // null to 0m is a change, and going from 5.0m to 5.00m is no change because
                // decimal equality ignores scale.
                if (this._valorDebito != value)
                {
                    this._valorDebito = value;
                    this.SendPropertyChanged("ValorDebito");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorCredito
        {
            get
            {
                return this._valorCredito;
            }
            set
            {
                if (this._valorCredito != value)
                {
                    this._valorCredito = value;
                    this.SendPropertyChanged("ValorCredito");
                }
            }
        }
    }
}
