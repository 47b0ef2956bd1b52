/*
 * Maps one delivery confirmation row as an object for LINQ to SQL. The row holds an invoice
 * identifier, a delivery date, three reference numbers as text, free-text remarks and four decimal
 * totals, beside the key and version inherited from BasicEntity. Each property reads its private
 * field and, on assignment, compares, stores and calls SendPropertyChanged only on a difference.
 * No totals are computed here: ValorTotal, PesoBrutoTotal, PesoLiquidoTotal and TaraTotal are each
 * stored exactly as assigned, independently of one another.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ConfirmacaoDeEntrega table (the buyer's confirmation of what a sales invoice delivered). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ConfirmacaoDeEntrega")]
    public class ConfirmacaoDeEntregaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden in debugger views, so inspect the properties instead, which
        /// show the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroNFEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroRomaneioEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroTicketEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoBrutoTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoLiquidoTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taraTotal;

        /// <summary>
        /// The database fills the primary key. After an insert, LINQ to SQL copies the generated
        /// number into this property through the setter, so listeners see an Id change at that
        /// point.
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
                // The guard compares array references, so a version array with equal bytes but a
                // different instance is still stored and announced.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public System.DateTime DataDaEntrega
        {
            get
            {
                return this._dataDaEntrega;
            }
            set
            {
                // DateTime is a value type, so a new object holds DateTime.MinValue here until a
                // date is set. The comparison looks at ticks and ignores Kind.
                if (this._dataDaEntrega != value)
                {
                    this._dataDaEntrega = value;
                    this.SendPropertyChanged("DataDaEntrega");
                }
            }
        }

        /// <summary>
        /// Reference numbers are kept as text, so leading zeros survive: "001" and "1" are
        /// different values, and switching between them raises a change.
        /// </summary>
        [Column]
        public string NumeroNFEntrada
        {
            get
            {
                return this._numeroNFEntrada;
            }
            set
            {
                if (this._numeroNFEntrada != value)
                {
                    this._numeroNFEntrada = value;
                    this.SendPropertyChanged("NumeroNFEntrada");
                }
            }
        }

        [Column]
        public string NumeroRomaneioEntrada
        {
            get
            {
                return this._numeroRomaneioEntrada;
            }
            set
            {
                if (this._numeroRomaneioEntrada != value)
                {
                    this._numeroRomaneioEntrada = value;
                    this.SendPropertyChanged("NumeroRomaneioEntrada");
                }
            }
        }

        [Column]
        public string NumeroTicketEntrada
        {
            get
            {
                return this._numeroTicketEntrada;
            }
            set
            {
                if (this._numeroTicketEntrada != value)
                {
                    this._numeroTicketEntrada = value;
                    this.SendPropertyChanged("NumeroTicketEntrada");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                // Observacoes maps to a column of the same name, since no Name is given. Null and
                // an empty string differ here, so replacing one with the other raises a
                // notification.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                // Decimal comparison ignores scale: 1200.0m and 1200.000m are equal, so the held
                // value and its scale stay as they were.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        [Column]
        public decimal PesoBrutoTotal
        {
            get
            {
                return this._pesoBrutoTotal;
            }
            set
            {
                if (this._pesoBrutoTotal != value)
                {
                    this._pesoBrutoTotal = value;
                    this.SendPropertyChanged("PesoBrutoTotal");
                }
            }
        }

        [Column]
        public decimal PesoLiquidoTotal
        {
            get
            {
                return this._pesoLiquidoTotal;
            }
            set
            {
                // Like the other totals, this is set independently: changing PesoBrutoTotal or
                // TaraTotal does not update it, and it changes only when assigned directly.
                if (this._pesoLiquidoTotal != value)
                {
                    this._pesoLiquidoTotal = value;
                    this.SendPropertyChanged("PesoLiquidoTotal");
                }
            }
        }

        [Column]
        public decimal TaraTotal
        {
            get
            {
                return this._taraTotal;
            }
            set
            {
                if (this._taraTotal != value)
                {
                    this._taraTotal = value;
                    this.SendPropertyChanged("TaraTotal");
                }
            }
        }
    }
}
