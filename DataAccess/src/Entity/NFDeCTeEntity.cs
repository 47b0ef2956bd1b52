/*
 * Maps one row of the NFDeCTe table for LINQ to SQL. It pairs a database-generated key and a row
 * version with the invoice fields: an IdCTe link, text identifiers, an int model number, an issue
 * date, a block of decimal amounts and weight, and an optional expected delivery date. Every
 * property follows one pattern: the setter compares the incoming value with its private backing
 * field, and only when they differ stores it and calls the inherited SendPropertyChanged with the
 * property name. No column names a Storage field, so LINQ to SQL loads rows and writes back
 * generated values through these setters, and the notification can also fire while rows are
 * loaded.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NFDeCTe table (paper invoices carried by a transport bill). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NFDeCTe")]
    public class NFDeCTeEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so each value shows once, under its
        /// property. The string literals passed to SendPropertyChanged must keep matching the
        /// property names, because renaming a property does not update them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoRomaneio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _modeloDaNF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosProdutos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDaNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cfopPredominante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoTotalEmKg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pinSuframa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataPrevistaDeEntrega;

        /// <summary>
        /// The database generates the key on insert, and LINQ to SQL then assigns it through this
        /// setter, which raises the change for Id.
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
        /// LINQ to SQL checks this version column on update and delete to detect concurrent edits,
        /// and refreshes it after insert and update.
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
                // Arrays are compared by reference, so a copy with equal contents is treated as
                // new and raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This is a plain int column with no association attribute, so the link to the CTe row is
        /// only a stored key. It defaults to 0 until assigned.
        /// </summary>
        [Column]
        public int IdCTe
        {
            get
            {
                return this._idCTe;
            }
            set
            {
                if (this._idCTe != value)
                {
                    this._idCTe = value;
                    this.SendPropertyChanged("IdCTe");
                }
            }
        }

        [Column]
        public string NumeroDoRomaneio
        {
            get
            {
                return this._numeroDoRomaneio;
            }
            set
            {
                // String != compares ordinally and case-sensitively: "A1" over "a1" raises the
                // change, and null versus an empty string also counts as different.
                if (this._numeroDoRomaneio != value)
                {
                    this._numeroDoRomaneio = value;
                    this.SendPropertyChanged("NumeroDoRomaneio");
                }
            }
        }

        [Column]
        public string NumeroDoPedido
        {
            get
            {
                return this._numeroDoPedido;
            }
            set
            {
                if (this._numeroDoPedido != value)
                {
                    this._numeroDoPedido = value;
                    this.SendPropertyChanged("NumeroDoPedido");
                }
            }
        }

        /// <summary>
        /// The model is stored as an int, so any assigned value is kept as a number with no range
        /// check.
        /// </summary>
        [Column]
        public int ModeloDaNF
        {
            get
            {
                return this._modeloDaNF;
            }
            set
            {
                if (this._modeloDaNF != value)
                {
                    this._modeloDaNF = value;
                    this.SendPropertyChanged("ModeloDaNF");
                }
            }
        }

        [Column]
        public string Serie
        {
            get
            {
                return this._serie;
            }
            set
            {
                if (this._serie != value)
                {
                    this._serie = value;
                    this.SendPropertyChanged("Serie");
                }
            }
        }

        /// <summary>
        /// The number is kept as text, so leading zeros survive: "0012" and "12" are different
        /// values, and setting one over the other raises the change.
        /// </summary>
        [Column]
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime equality looks only at ticks, so a value that differs just in Kind
                // (Local versus Utc at the same ticks) raises nothing and the old Kind stays.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// Decimal != compares numeric value, not scale: replacing 10.5 with 10.50 raises no change
        /// and keeps the stored 10.5.
        /// </summary>
        [Column]
        public decimal ValorBcIcms
        {
            get
            {
                return this._valorBcIcms;
            }
            set
            {
                if (this._valorBcIcms != value)
                {
                    this._valorBcIcms = value;
                    this.SendPropertyChanged("ValorBcIcms");
                }
            }
        }

        [Column]
        public decimal ValorIcms
        {
            get
            {
                return this._valorIcms;
            }
            set
            {
                if (this._valorIcms != value)
                {
                    this._valorIcms = value;
                    this.SendPropertyChanged("ValorIcms");
                }
            }
        }

        [Column]
        public decimal ValorBcIcmsSt
        {
            get
            {
                return this._valorBcIcmsSt;
            }
            set
            {
                if (this._valorBcIcmsSt != value)
                {
                    this._valorBcIcmsSt = value;
                    this.SendPropertyChanged("ValorBcIcmsSt");
                }
            }
        }

        [Column]
        public decimal ValorIcmsSt
        {
            get
            {
                return this._valorIcmsSt;
            }
            set
            {
                if (this._valorIcmsSt != value)
                {
                    this._valorIcmsSt = value;
                    this.SendPropertyChanged("ValorIcmsSt");
                }
            }
        }

        /// <summary>
        /// The value is stored as given: no setter here derives ValorTotalDaNota from
        /// ValorTotalDosProdutos or from the tax amounts, so keeping them consistent is up to the
        /// caller.
        /// </summary>
        [Column]
        public decimal ValorTotalDosProdutos
        {
            get
            {
                return this._valorTotalDosProdutos;
            }
            set
            {
                if (this._valorTotalDosProdutos != value)
                {
                    this._valorTotalDosProdutos = value;
                    this.SendPropertyChanged("ValorTotalDosProdutos");
                }
            }
        }

        [Column]
        public decimal ValorTotalDaNota
        {
            get
            {
                return this._valorTotalDaNota;
            }
            set
            {
                if (this._valorTotalDaNota != value)
                {
                    this._valorTotalDaNota = value;
                    this.SendPropertyChanged("ValorTotalDaNota");
                }
            }
        }

        /// <summary>
        /// This is a text column with no format check; the same ordinal comparison as the other
        /// strings decides whether the change is raised.
        /// </summary>
        [Column]
        public string CfopPredominante
        {
            get
            {
                return this._cfopPredominante;
            }
            set
            {
                if (this._cfopPredominante != value)
                {
                    this._cfopPredominante = value;
                    this.SendPropertyChanged("CfopPredominante");
                }
            }
        }

        /// <summary>
        /// The setter does no unit conversion or sign check, so whatever decimal the caller assigns
        /// is stored.
        /// </summary>
        [Column]
        public decimal PesoTotalEmKg
        {
            get
            {
                return this._pesoTotalEmKg;
            }
            set
            {
                if (this._pesoTotalEmKg != value)
                {
                    this._pesoTotalEmKg = value;
                    this.SendPropertyChanged("PesoTotalEmKg");
                }
            }
        }

        [Column]
        public string PinSuframa
        {
            get
            {
                return this._pinSuframa;
            }
            set
            {
                if (this._pinSuframa != value)
                {
                    this._pinSuframa = value;
                    this.SendPropertyChanged("PinSuframa");
                }
            }
        }

        /// <summary>
        /// The nullable comparison is lifted: null to null raises nothing, null to a date or a date
        /// to null raises the change, and two dates compare by ticks.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataPrevistaDeEntrega
        {
            get
            {
                return this._dataPrevistaDeEntrega;
            }
            set
            {
                if (this._dataPrevistaDeEntrega != value)
                {
                    this._dataPrevistaDeEntrega = value;
                    this.SendPropertyChanged("DataPrevistaDeEntrega");
                }
            }
        }
    }
}
