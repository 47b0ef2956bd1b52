/*
 * Holds one delivery window row of a sale contract for LINQ to SQL, with each public property
 * mapped to the column of its name and backed by a private field. Every setter compares the new
 * value with its field and, only on a difference, stores it and passes the property name to
 * SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EntregaDeContratoDeVendaDeGraos table (delivery windows of a grain sale contract). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EntregaDeContratoDeVendaDeGraos")]
    public class EntregaDeContratoDeVendaDeGraosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContratoDeVenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidade;

        /// <summary>
        /// The database assigns this key on insert, so a new object carries 0 until the generated
        /// value is read back.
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
        /// Row-version column. The setter compares arrays by reference, so any newly assigned array
        /// raises a change even when its bytes are identical.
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
        /// Plain int column: 0 is the default for a new object, and assigning 0 to a new object
        /// raises no change.
        /// </summary>
        [Column]
        public int IdContratoDeVenda
        {
            get
            {
                return this._idContratoDeVenda;
            }
            set
            {
                if (this._idContratoDeVenda != value)
                {
                    this._idContratoDeVenda = value;
                    this.SendPropertyChanged("IdContratoDeVenda");
                }
            }
        }

        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                // DateTime inequality compares ticks only, so assigning the same instant with a
                // different Kind counts as equal, and the stored Kind is kept.
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        /// <summary>
        /// Neither date setter reads the other date, so a DataFinal earlier than DataInicial is
        /// stored as given.
        /// </summary>
        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }

        /// <summary>
        /// Unlike the decimal Quantidade of purchase deliveries, this quantity is an int, so it
        /// holds no fractional amounts.
        /// </summary>
        [Column]
        public int Quantidade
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
    }
}
