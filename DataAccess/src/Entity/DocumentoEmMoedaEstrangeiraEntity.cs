/*
 * Represents one row of the DocumentoEmMoedaEstrangeira table as a LINQ to SQL entity. A row holds
 * a document reference, a currency id, ValorPrincipal, ValorDosJuros and ValorTotal, and the
 * initial and final exchange dates and rates. It also holds the amounts at each rate, the
 * variation columns and a situation id. Nothing here computes a value: totals and variations are
 * stored exactly as the caller sets them, and no rule ties the columns together. Each setter
 * updates its hidden field before calling SendPropertyChanged with its own name, and calls it only
 * when the stored value actually changes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DocumentoEmMoedaEstrangeira table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DocumentoEmMoedaEstrangeira")]
    public class DocumentoEmMoedaEstrangeiraEntity : BasicEntity
    {
        /// <summary>
        /// Every backing field is hidden from debugger displays, so values are inspected through
        /// the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// TipoDeDocumento and IdDocumento are two plain columns. No association or foreign key is
        /// declared for them, and nothing here checks one against the other.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        /// <summary>
        /// Both exchange dates are non-nullable DateTime fields, so an entity that never receives
        /// them holds default(DateTime) rather than null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoCambioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaDeCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaDeCambioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPrincipalAoCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosJurosAoCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalAoCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPrincipalAoCambioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosJurosAoCambioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalAoCambioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaVariacaoCambialDoPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaVariacaoCambialDosJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaVariacaoCambialTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSituacaoDoCambio;

        /// <summary>
        /// The database generates Id on insert and LINQ to SQL copies it back, so an entity that
        /// has not been saved reports 0.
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
        /// LINQ to SQL puts this version value in the WHERE clause of updates and deletes. A
        /// mismatch makes SubmitChanges throw ChangeConflictException. The setter compares array
        /// references.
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
        public string TipoDeDocumento
        {
            get
            {
                return this._tipoDeDocumento;
            }
            set
            {
                // String comparison is ordinal and case-sensitive, so changing "A" to "a" raises a
                // change.
                if (this._tipoDeDocumento != value)
                {
                    this._tipoDeDocumento = value;
                    this.SendPropertyChanged("TipoDeDocumento");
                }
            }
        }

        [Column]
        public int IdDocumento
        {
            get
            {
                return this._idDocumento;
            }
            set
            {
                // The value 0 is stored like any other, so nothing here rejects a reference that
                // was never set.
                if (this._idDocumento != value)
                {
                    this._idDocumento = value;
                    this.SendPropertyChanged("IdDocumento");
                }
            }
        }

        [Column]
        public int IdMoeda
        {
            get
            {
                return this._idMoeda;
            }
            set
            {
                // IdMoeda is a plain int with no lookup, so any number is accepted and stored.
                if (this._idMoeda != value)
                {
                    this._idMoeda = value;
                    this.SendPropertyChanged("IdMoeda");
                }
            }
        }

        [Column]
        public decimal ValorPrincipal
        {
            get
            {
                return this._valorPrincipal;
            }
            set
            {
                // Decimal equality ignores trailing zeros. 100m and 100.00m are equal, so the
                // field keeps the scale of the value it already held.
                if (this._valorPrincipal != value)
                {
                    this._valorPrincipal = value;
                    this.SendPropertyChanged("ValorPrincipal");
                }
            }
        }

        [Column]
        public decimal ValorDosJuros
        {
            get
            {
                return this._valorDosJuros;
            }
            set
            {
                if (this._valorDosJuros != value)
                {
                    this._valorDosJuros = value;
                    this.SendPropertyChanged("ValorDosJuros");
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
                // ValorTotal is not derived. After ValorPrincipal is set to 100 and ValorDosJuros
                // to 5, ValorTotal keeps its old value, which is 0 on a new entity, until it is
                // set as well.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        [Column]
        public System.DateTime DataDoCambioInicial
        {
            get
            {
                return this._dataDoCambioInicial;
            }
            set
            {
                // DateTime inequality looks only at ticks. The same instant with a different Kind
                // is not a change, but a different time of day on the same date is.
                if (this._dataDoCambioInicial != value)
                {
                    this._dataDoCambioInicial = value;
                    this.SendPropertyChanged("DataDoCambioInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataDoCambioFinal
        {
            get
            {
                return this._dataDoCambioFinal;
            }
            set
            {
                if (this._dataDoCambioFinal != value)
                {
                    this._dataDoCambioFinal = value;
                    this.SendPropertyChanged("DataDoCambioFinal");
                }
            }
        }

        [Column]
        public decimal TaxaDeCambioInicial
        {
            get
            {
                return this._taxaDeCambioInicial;
            }
            set
            {
                // Rates are plain decimals with no positivity check, so 0 or a negative rate is
                // stored as given.
                if (this._taxaDeCambioInicial != value)
                {
                    this._taxaDeCambioInicial = value;
                    this.SendPropertyChanged("TaxaDeCambioInicial");
                }
            }
        }

        [Column]
        public decimal TaxaDeCambioFinal
        {
            get
            {
                return this._taxaDeCambioFinal;
            }
            set
            {
                if (this._taxaDeCambioFinal != value)
                {
                    this._taxaDeCambioFinal = value;
                    this.SendPropertyChanged("TaxaDeCambioFinal");
                }
            }
        }

        [Column]
        public decimal ValorPrincipalAoCambioInicial
        {
            get
            {
                return this._valorPrincipalAoCambioInicial;
            }
            set
            {
                // Amounts at the initial rate are stored, not computed from the base amounts and
                // TaxaDeCambioInicial, so changing the rate leaves them as they were.
                if (this._valorPrincipalAoCambioInicial != value)
                {
                    this._valorPrincipalAoCambioInicial = value;
                    this.SendPropertyChanged("ValorPrincipalAoCambioInicial");
                }
            }
        }

        [Column]
        public decimal ValorDosJurosAoCambioInicial
        {
            get
            {
                return this._valorDosJurosAoCambioInicial;
            }
            set
            {
                if (this._valorDosJurosAoCambioInicial != value)
                {
                    this._valorDosJurosAoCambioInicial = value;
                    this.SendPropertyChanged("ValorDosJurosAoCambioInicial");
                }
            }
        }

        [Column]
        public decimal ValorTotalAoCambioInicial
        {
            get
            {
                return this._valorTotalAoCambioInicial;
            }
            set
            {
                if (this._valorTotalAoCambioInicial != value)
                {
                    this._valorTotalAoCambioInicial = value;
                    this.SendPropertyChanged("ValorTotalAoCambioInicial");
                }
            }
        }

        [Column]
        public decimal ValorPrincipalAoCambioFinal
        {
            get
            {
                return this._valorPrincipalAoCambioFinal;
            }
            set
            {
                // The same holds at the final rate. Setting TaxaDeCambioFinal from 5.0 to 5.2 does
                // not touch ValorPrincipalAoCambioFinal.
                if (this._valorPrincipalAoCambioFinal != value)
                {
                    this._valorPrincipalAoCambioFinal = value;
                    this.SendPropertyChanged("ValorPrincipalAoCambioFinal");
                }
            }
        }

        [Column]
        public decimal ValorDosJurosAoCambioFinal
        {
            get
            {
                return this._valorDosJurosAoCambioFinal;
            }
            set
            {
                if (this._valorDosJurosAoCambioFinal != value)
                {
                    this._valorDosJurosAoCambioFinal = value;
                    this.SendPropertyChanged("ValorDosJurosAoCambioFinal");
                }
            }
        }

        [Column]
        public decimal ValorTotalAoCambioFinal
        {
            get
            {
                return this._valorTotalAoCambioFinal;
            }
            set
            {
                if (this._valorTotalAoCambioFinal != value)
                {
                    this._valorTotalAoCambioFinal = value;
                    this.SendPropertyChanged("ValorTotalAoCambioFinal");
                }
            }
        }

        [Column]
        public decimal ValorDaVariacaoCambialDoPrincipal
        {
            get
            {
                return this._valorDaVariacaoCambialDoPrincipal;
            }
            set
            {
                // The variation columns are also stored values. Nothing here subtracts the initial
                // amounts from the final ones, so the variations can disagree with them.
                if (this._valorDaVariacaoCambialDoPrincipal != value)
                {
                    this._valorDaVariacaoCambialDoPrincipal = value;
                    this.SendPropertyChanged("ValorDaVariacaoCambialDoPrincipal");
                }
            }
        }

        [Column]
        public decimal ValorDaVariacaoCambialDosJuros
        {
            get
            {
                return this._valorDaVariacaoCambialDosJuros;
            }
            set
            {
                if (this._valorDaVariacaoCambialDosJuros != value)
                {
                    this._valorDaVariacaoCambialDosJuros = value;
                    this.SendPropertyChanged("ValorDaVariacaoCambialDosJuros");
                }
            }
        }

        [Column]
        public decimal ValorDaVariacaoCambialTotal
        {
            get
            {
                return this._valorDaVariacaoCambialTotal;
            }
            set
            {
                // ValorDaVariacaoCambialTotal is also independent: it is not kept equal to the sum
                // of the principal and juros variations.
                if (this._valorDaVariacaoCambialTotal != value)
                {
                    this._valorDaVariacaoCambialTotal = value;
                    this.SendPropertyChanged("ValorDaVariacaoCambialTotal");
                }
            }
        }

        [Column]
        public int IdSituacaoDoCambio
        {
            get
            {
                return this._idSituacaoDoCambio;
            }
            set
            {
                // IdSituacaoDoCambio is non-nullable, so a new entity reports situation 0 until it
                // is set, and no lookup of the id happens here.
                if (this._idSituacaoDoCambio != value)
                {
                    this._idSituacaoDoCambio = value;
                    this.SendPropertyChanged("IdSituacaoDoCambio");
                }
            }
        }
    }
}
