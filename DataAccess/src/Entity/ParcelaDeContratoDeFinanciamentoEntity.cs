/*
 * Stores one schedule row of a financing contract: linked to the contract by IdContrato and
 * numbered by Sequencia, with a due date, a day count, an interest percentage and six money
 * amounts. Every amount is a decimal column stored exactly as assigned. The class derives none of
 * them from the others, so setting ValorDaAmortizacao leaves ValorDaPrestacao and
 * ValorDoSaldoDevedor as they were. LINQ to SQL loads and saves the row through these properties,
 * with the key generated by the database and TimeStamp guarding concurrent updates.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParcelaDeContratoDeFinanciamento table (the instalment plan of a financing contract). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParcelaDeContratoDeFinanciamento")]
    public class ParcelaDeContratoDeFinanciamentoEntity : BasicEntity
    {
        /// <summary>
        /// All backing fields are hidden from the debugger, so the amounts are inspected through
        /// their properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diasTranscorridos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosJurosAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaAmortizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaPrestacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoSaldoDevedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPago;

        /// <summary>
        /// The key is generated on insert. A new instance reports 0 until LINQ to SQL writes the
        /// real value back.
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
        /// As the version column, this value is checked when the row is updated or deleted, so a
        /// schedule row edited elsewhere since loading triggers a change conflict.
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
                // Arrays compare by reference, so each byte[] read back from the database raises
                // TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// No association is mapped, so the entity offers no navigation to its contract. Nothing
        /// here keeps Sequencia unique within one contract either.
        /// </summary>
        [Column]
        public int IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
                }
            }
        }

        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }

        /// <summary>
        /// The date is non-nullable, so an instance never assigned one holds DateTime.MinValue.
        /// Equality compares ticks only, so reassigning the same moment with a different Kind
        /// raises nothing and keeps the old Kind.
        /// </summary>
        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        /// <summary>
        /// This is stored, not derived: moving DataDeVencimento does not change DiasTranscorridos.
        /// </summary>
        [Column]
        public int DiasTranscorridos
        {
            get
            {
                return this._diasTranscorridos;
            }
            set
            {
                if (this._diasTranscorridos != value)
                {
                    this._diasTranscorridos = value;
                    this.SendPropertyChanged("DiasTranscorridos");
                }
            }
        }

        /// <summary>
        /// The rate is applied to no amount in this class. Decimal equality ignores scale, so 2.0m
        /// and 2.00m count as equal.
        /// </summary>
        [Column]
        public decimal PercentagemDeJuros
        {
            get
            {
                return this._percentagemDeJuros;
            }
            set
            {
                if (this._percentagemDeJuros != value)
                {
                    this._percentagemDeJuros = value;
                    this.SendPropertyChanged("PercentagemDeJuros");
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
                // ValorDosJuros and ValorDosJurosAPagar are separate columns. Setting one never
                // touches the other, so the two may hold different values.
                if (this._valorDosJuros != value)
                {
                    this._valorDosJuros = value;
                    this.SendPropertyChanged("ValorDosJuros");
                }
            }
        }

        [Column]
        public decimal ValorDosJurosAPagar
        {
            get
            {
                return this._valorDosJurosAPagar;
            }
            set
            {
                if (this._valorDosJurosAPagar != value)
                {
                    this._valorDosJurosAPagar = value;
                    this.SendPropertyChanged("ValorDosJurosAPagar");
                }
            }
        }

        [Column]
        public decimal ValorDaAmortizacao
        {
            get
            {
                return this._valorDaAmortizacao;
            }
            set
            {
                // Changing the amortization does not recompute ValorDaPrestacao or
                // ValorDoSaldoDevedor.
                if (this._valorDaAmortizacao != value)
                {
                    this._valorDaAmortizacao = value;
                    this.SendPropertyChanged("ValorDaAmortizacao");
                }
            }
        }

        [Column]
        public decimal ValorDaPrestacao
        {
            get
            {
                return this._valorDaPrestacao;
            }
            set
            {
                // No check ties the instalment amount to its parts, so a value not equal to
                // interest plus amortization is stored as given.
                if (this._valorDaPrestacao != value)
                {
                    this._valorDaPrestacao = value;
                    this.SendPropertyChanged("ValorDaPrestacao");
                }
            }
        }

        [Column]
        public decimal ValorDoSaldoDevedor
        {
            get
            {
                return this._valorDoSaldoDevedor;
            }
            set
            {
                // This is stored, not computed: it is not updated when ValorDaAmortizacao or
                // ValorPago change.
                if (this._valorDoSaldoDevedor != value)
                {
                    this._valorDoSaldoDevedor = value;
                    this.SendPropertyChanged("ValorDoSaldoDevedor");
                }
            }
        }

        [Column]
        public decimal ValorPago
        {
            get
            {
                return this._valorPago;
            }
            set
            {
                // A new instance starts at 0m. No comparison with ValorDaPrestacao is made, so a
                // payment above it is stored as is.
                if (this._valorPago != value)
                {
                    this._valorPago = value;
                    this.SendPropertyChanged("ValorPago");
                }
            }
        }
    }
}
