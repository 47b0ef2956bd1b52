/*
 * Maps one ValorDeTaxaReferencial row for LINQ to SQL: an int IdTaxa, a DataDeReferencia and a
 * decimal Valor, beside the generated Id and the TimeStamp version. Each setter changes its field
 * and calls the inherited SendPropertyChanged only when the incoming value differs.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ValorDeTaxaReferencial table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ValorDeTaxaReferencial")]
    public class ValorDeTaxaReferencialEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTaxa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL copies it back after the submit,
        /// so it reads 0 on an object not yet saved.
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
        /// IsVersion makes LINQ to SQL put this value in the WHERE clause of updates and deletes
        /// and refresh it afterwards, so a row changed elsewhere since it was read causes a change
        /// conflict.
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
        public int IdTaxa
        {
            get
            {
                return this._idTaxa;
            }
            set
            {
                if (this._idTaxa != value)
                {
                    this._idTaxa = value;
                    this.SendPropertyChanged("IdTaxa");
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
                // Only ticks are compared, so the same instant given with another Kind is taken as
                // unchanged and the stored Kind stays.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Compared by value, so 0.10m over a stored 0.1m is ignored, while 0.11m is stored
                // and raises the change.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
