/*
 * Holds one ContratoDeFinanciamento row for LINQ to SQL with thirty-two properties. Each wraps a
 * private field, and its setter stores a new value and calls SendPropertyChanged from BasicEntity
 * with the property's own name only when the value differs. Id and TimeStamp override BasicEntity
 * members for the generated key and row version. IdEmpresa, IdFornecedor and IdMoeda are plain
 * ints that default to 0, while the seven other Id-prefixed columns apart from the key are
 * nullable and default to null. No field is derived from another: the rates, dates and amounts are
 * stored side by side exactly as set, with no calculation or check in this class.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContratoDeFinanciamento table (the financing contracts taken from suppliers: terms, rates and accounts). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContratoDeFinanciamento")]
    public class ContratoDeFinanciamentoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger views so inspection shows only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTaxaReferencial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCategoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTomado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaContratacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _objeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeParcelas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _carencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pagaJurosNaCarencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaAnualDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaReferencialDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaEfetivaDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoPrimeiroVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoPrimeiroVencimentoJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _frequenciaAmortizacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _frequenciaPgtoJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sistemaDeAmortizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoCapital;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoProvisaoJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _taxaDeCambioInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDoInvestimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeRecurso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _garantia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeCobranca;

        /// <summary>
        /// The database generates this key on insert; a new instance reads 0 until LINQ to SQL
        /// writes the value back through this setter.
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
        /// Row version: LINQ to SQL puts the loaded value in the WHERE clause of updates and
        /// deletes so a concurrent change to the row is detected, then refreshes it after each
        /// write.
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
                // object.Equals compares the arrays by reference, so a copy with the same bytes
                // raises the change while the same instance does not.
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
                // Not nullable, so a new contract holds 0 until set, and LINQ to SQL throws when
                // loading a row that has NULL in this column.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                // The same non-nullable rule as IdEmpresa applies here and to IdMoeda: both read 0
                // until assigned.
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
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
                if (this._idMoeda != value)
                {
                    this._idMoeda = value;
                    this.SendPropertyChanged("IdMoeda");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTaxaReferencial
        {
            get
            {
                return this._idTaxaReferencial;
            }
            set
            {
                // Nullable comparison, so null to null raises nothing. This value is kept apart
                // from TaxaReferencialDeJuros, and setting either leaves the other unchanged.
                if (this._idTaxaReferencial != value)
                {
                    this._idTaxaReferencial = value;
                    this.SendPropertyChanged("IdTaxaReferencial");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCategoria
        {
            get
            {
                return this._idCategoria;
            }
            set
            {
                if (this._idCategoria != value)
                {
                    this._idCategoria = value;
                    this.SendPropertyChanged("IdCategoria");
                }
            }
        }

        [Column]
        public decimal ValorTomado
        {
            get
            {
                return this._valorTomado;
            }
            set
            {
                // Decimal inequality ignores scale: with 1000.0 stored, assigning 1000.00 raises
                // nothing and keeps 1000.0. Negative or zero amounts are accepted.
                if (this._valorTomado != value)
                {
                    this._valorTomado = value;
                    this.SendPropertyChanged("ValorTomado");
                }
            }
        }

        [Column]
        public System.DateTime DataDaContratacao
        {
            get
            {
                return this._dataDaContratacao;
            }
            set
            {
                // DateTime inequality compares ticks only and ignores Kind. A Local and a Utc
                // value with the same clock reading count as equal and raise nothing. A new
                // instance holds DateTime.MinValue.
                if (this._dataDaContratacao != value)
                {
                    this._dataDaContratacao = value;
                    this.SendPropertyChanged("DataDaContratacao");
                }
            }
        }

        [Column]
        public string NumeroDoContrato
        {
            get
            {
                return this._numeroDoContrato;
            }
            set
            {
                // Free text compared ordinally; this class does not check that contract numbers
                // are unique.
                if (this._numeroDoContrato != value)
                {
                    this._numeroDoContrato = value;
                    this.SendPropertyChanged("NumeroDoContrato");
                }
            }
        }

        [Column]
        public string Objeto
        {
            get
            {
                return this._objeto;
            }
            set
            {
                if (this._objeto != value)
                {
                    this._objeto = value;
                    this.SendPropertyChanged("Objeto");
                }
            }
        }

        [Column]
        public int NumeroDeParcelas
        {
            get
            {
                return this._numeroDeParcelas;
            }
            set
            {
                // Any int is stored, including 0 or negatives; nothing here links it to the two
                // due dates or the frequencies.
                if (this._numeroDeParcelas != value)
                {
                    this._numeroDeParcelas = value;
                    this.SendPropertyChanged("NumeroDeParcelas");
                }
            }
        }

        [Column]
        public int Carencia
        {
            get
            {
                return this._carencia;
            }
            set
            {
                // Stored independently of PagaJurosNaCarencia; setting one does not change or
                // validate the other.
                if (this._carencia != value)
                {
                    this._carencia = value;
                    this.SendPropertyChanged("Carencia");
                }
            }
        }

        [Column]
        public bool PagaJurosNaCarencia
        {
            get
            {
                return this._pagaJurosNaCarencia;
            }
            set
            {
                // Defaults to false on a new instance; only a flip between true and false raises.
                if (this._pagaJurosNaCarencia != value)
                {
                    this._pagaJurosNaCarencia = value;
                    this.SendPropertyChanged("PagaJurosNaCarencia");
                }
            }
        }

        [Column]
        public decimal TaxaAnualDeJuros
        {
            get
            {
                return this._taxaAnualDeJuros;
            }
            set
            {
                // The three rates are separate fields. Setting TaxaAnualDeJuros or
                // TaxaReferencialDeJuros does not recompute TaxaEfetivaDeJuros, and each setter
                // raises only its own name.
                if (this._taxaAnualDeJuros != value)
                {
                    this._taxaAnualDeJuros = value;
                    this.SendPropertyChanged("TaxaAnualDeJuros");
                }
            }
        }

        [Column]
        public decimal TaxaReferencialDeJuros
        {
            get
            {
                return this._taxaReferencialDeJuros;
            }
            set
            {
                if (this._taxaReferencialDeJuros != value)
                {
                    this._taxaReferencialDeJuros = value;
                    this.SendPropertyChanged("TaxaReferencialDeJuros");
                }
            }
        }

        [Column]
        public decimal TaxaEfetivaDeJuros
        {
            get
            {
                return this._taxaEfetivaDeJuros;
            }
            set
            {
                // Stored exactly as assigned, not calculated from the other two rates; 0.050 and
                // 0.05 compare equal here.
                if (this._taxaEfetivaDeJuros != value)
                {
                    this._taxaEfetivaDeJuros = value;
                    this.SendPropertyChanged("TaxaEfetivaDeJuros");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDoPrimeiroVencimento
        {
            get
            {
                return this._dataDoPrimeiroVencimento;
            }
            set
            {
                // Lifted comparison: null to null raises nothing, null to a date raises, and two
                // dates differing only in Kind count as equal.
                if (this._dataDoPrimeiroVencimento != value)
                {
                    this._dataDoPrimeiroVencimento = value;
                    this.SendPropertyChanged("DataDoPrimeiroVencimento");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDoPrimeiroVencimentoJuros
        {
            get
            {
                return this._dataDoPrimeiroVencimentoJuros;
            }
            set
            {
                // Kept separately from DataDoPrimeiroVencimento; either may be null while the
                // other holds a date.
                if (this._dataDoPrimeiroVencimentoJuros != value)
                {
                    this._dataDoPrimeiroVencimentoJuros = value;
                    this.SendPropertyChanged("DataDoPrimeiroVencimentoJuros");
                }
            }
        }

        [Column]
        public string FrequenciaAmortizacoes
        {
            get
            {
                return this._frequenciaAmortizacoes;
            }
            set
            {
                // Free text compared ordinally, so "X" and "x" differ; no set of allowed values is
                // enforced here.
                if (this._frequenciaAmortizacoes != value)
                {
                    this._frequenciaAmortizacoes = value;
                    this.SendPropertyChanged("FrequenciaAmortizacoes");
                }
            }
        }

        [Column]
        public string FrequenciaPgtoJuros
        {
            get
            {
                return this._frequenciaPgtoJuros;
            }
            set
            {
                if (this._frequenciaPgtoJuros != value)
                {
                    this._frequenciaPgtoJuros = value;
                    this.SendPropertyChanged("FrequenciaPgtoJuros");
                }
            }
        }

        [Column]
        public string SistemaDeAmortizacao
        {
            get
            {
                return this._sistemaDeAmortizacao;
            }
            set
            {
                // Free text stored as given; no check ties it to NumeroDeParcelas or the
                // frequencies.
                if (this._sistemaDeAmortizacao != value)
                {
                    this._sistemaDeAmortizacao = value;
                    this.SendPropertyChanged("SistemaDeAmortizacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDebitoCapital
        {
            get
            {
                return this._idContaDebitoCapital;
            }
            set
            {
                // Nullable comparison as for the other optional ids. The three account ids below
                // are independent, and nothing stops two of them from holding the same value.
                if (this._idContaDebitoCapital != value)
                {
                    this._idContaDebitoCapital = value;
                    this.SendPropertyChanged("IdContaDebitoCapital");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDebitoProvisaoJuros
        {
            get
            {
                return this._idContaDebitoProvisaoJuros;
            }
            set
            {
                if (this._idContaDebitoProvisaoJuros != value)
                {
                    this._idContaDebitoProvisaoJuros = value;
                    this.SendPropertyChanged("IdContaDebitoProvisaoJuros");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCredito
        {
            get
            {
                return this._idContaCredito;
            }
            set
            {
                if (this._idContaCredito != value)
                {
                    this._idContaCredito = value;
                    this.SendPropertyChanged("IdContaCredito");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> TaxaDeCambioInicial
        {
            get
            {
                return this._taxaDeCambioInicial;
            }
            set
            {
                // Nullable decimal: null and 0 differ and raise, null to null does not, and 5.0
                // against 5.00 count as equal, so the stored scale is kept.
                if (this._taxaDeCambioInicial != value)
                {
                    this._taxaDeCambioInicial = value;
                    this.SendPropertyChanged("TaxaDeCambioInicial");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdImovelRural
        {
            get
            {
                return this._idImovelRural;
            }
            set
            {
                // Nullable, so a contract may carry no value here; a NULL column loads as null.
                if (this._idImovelRural != value)
                {
                    this._idImovelRural = value;
                    this.SendPropertyChanged("IdImovelRural");
                }
            }
        }

        [Column]
        public decimal ValorTotalDoInvestimento
        {
            get
            {
                return this._valorTotalDoInvestimento;
            }
            set
            {
                // No relation to ValorTomado is enforced; either may be larger, and both use value
                // equality that ignores trailing zeros.
                if (this._valorTotalDoInvestimento != value)
                {
                    this._valorTotalDoInvestimento = value;
                    this.SendPropertyChanged("ValorTotalDoInvestimento");
                }
            }
        }

        [Column]
        public string TipoDeRecurso
        {
            get
            {
                return this._tipoDeRecurso;
            }
            set
            {
                // This and the two string properties after it are free text compared ordinally and
                // stored without any check.
                if (this._tipoDeRecurso != value)
                {
                    this._tipoDeRecurso = value;
                    this.SendPropertyChanged("TipoDeRecurso");
                }
            }
        }

        [Column]
        public string Garantia
        {
            get
            {
                return this._garantia;
            }
            set
            {
                if (this._garantia != value)
                {
                    this._garantia = value;
                    this.SendPropertyChanged("Garantia");
                }
            }
        }

        [Column]
        public string FormaDeCobranca
        {
            get
            {
                return this._formaDeCobranca;
            }
            set
            {
                if (this._formaDeCobranca != value)
                {
                    this._formaDeCobranca = value;
                    // The literal name must match the property; renaming the property without
                    // editing this string makes the call report a name that no longer exists.
                    this.SendPropertyChanged("FormaDeCobranca");
                }
            }
        }
    }
}
