/*
 * Holds one SequenciaDeCheques row as a LINQ to SQL entity built on BasicEntity: a
 * checking-account id, a registration date and an initial and final cheque number. Every setter
 * stores and notifies through SendPropertyChanged only when the new value differs from the field.
 * The key and the version column come from the database, and the rest map to columns of the same
 * name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the SequenciaDeCheques table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "SequenciaDeCheques")]
    public class SequenciaDeChequesEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeRegistro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroFinal;

        /// <summary>
        /// The key is generated by the database, so a new instance keeps 0 until LINQ to SQL reads
        /// the key back after insert.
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
                // Arrays are compared by reference here, so even an identical copy of the version
                // bytes raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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

        [Column]
        public System.DateTime DataDeRegistro
        {
            get
            {
                return this._dataDeRegistro;
            }
            set
            {
                // Equality ignores DateTimeKind: a Utc value with the same ticks as the stored
                // Local value is not stored.
                if (this._dataDeRegistro != value)
                {
                    this._dataDeRegistro = value;
                    this.SendPropertyChanged("DataDeRegistro");
                }
            }
        }

        [Column]
        public int NumeroInicial
        {
            get
            {
                return this._numeroInicial;
            }
            set
            {
                // NumeroInicial is set without looking at NumeroFinal. Setting both fires two
                // separate notifications, and nothing here keeps the initial number at or below
                // the final one.
                if (this._numeroInicial != value)
                {
                    this._numeroInicial = value;
                    this.SendPropertyChanged("NumeroInicial");
                }
            }
        }

        [Column]
        public int NumeroFinal
        {
            get
            {
                return this._numeroFinal;
            }
            set
            {
                if (this._numeroFinal != value)
                {
                    this._numeroFinal = value;
                    this.SendPropertyChanged("NumeroFinal");
                }
            }
        }
    }
}
