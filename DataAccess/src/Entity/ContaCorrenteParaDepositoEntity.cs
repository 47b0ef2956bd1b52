/*
 * Holds one row of the ContaCorrenteParaDeposito table for LINQ to SQL as four mapped properties
 * over private fields, pairing an IdEmpresa with an IdContaCorrente. Each setter stores a
 * differing value and then calls SendPropertyChanged with the property's name. Id and TimeStamp
 * override members of BasicEntity.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaCorrenteParaDeposito table: a bank account of the company that customers may deposit into. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaCorrenteParaDeposito")]
    public class ContaCorrenteParaDepositoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;

        /// <summary>
        /// The database generates Id on insert, so it stays 0 on an unsaved instance.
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
                // object.Equals compares byte arrays by reference, so a fresh copy of the same
                // version bytes is still stored and announced.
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
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                // Both ids are plain ints, so an unset one is 0 rather than null. Nothing here
                // stops the same pair from being stored in more than one row.
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
                }
            }
        }
    }
}
