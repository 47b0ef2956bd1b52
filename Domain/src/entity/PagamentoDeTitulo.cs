/*
 * Maps a payment record to a database table through LINQ to SQL attributes. It holds the payment's
 * references to other records by integer id, its amounts, and its foreign-currency figures. Each
 * setter returns early when the new value equals the current one. Otherwise it stores the value
 * and calls NotifyPropertyChanged with the matching PropertyNames entry, so listeners hear only
 * real changes. Id is generated by the database and TimeStamp is the row-version column. The two
 * description properties at the end carry no [Column] and sit outside the table mapping.
 */
using Infra.TypeExtension;
using System;
using System.Data.Linq.Mapping;
namespace Domain.entity
{
	/// <summary>
	/// [Table] has no Name here, so LINQ to SQL maps the class to a table named after the class.
	/// </summary>
	[Table]
	public class PagamentoDeTitulo : BasicEntity
	{
		#region Variables
		private int id;
		private byte[] timeStamp;
		private int idContaAPagar;
		private DateTime dataPagamento;
		private int? idContaCorrente;
		private string formaPagamento;
		private string numeroCheque;
		private string numeroComprovante;
		private int? idMovimentacaoFinanceira;
		private decimal valorPrincipal;
		private decimal valorDosJuros;
		private decimal valorDaMulta;
		private decimal valorDeOutrosAcrescimos;
		private decimal valorDaVariacaoCambial;
		private decimal valorDosDescontos;
		private decimal valorPago;
		private decimal valorBaixaProvisaoJuros;
		private int? idNotificacao;
		private decimal valorPrincipalEmMoedaEstrangeira;
		private decimal valorDosJurosEmMoedaEstrangeira;
		private decimal taxaDeCambio;
		private string descricaoDaContaCorrente;
		private string situacaoDaMovimentacaoFinanceira;
		#endregion
		#region Model Properties
		/// <summary>
		/// IsDbGenerated means the database assigns this key on insert and LINQ to SQL writes it
		/// back after submitting, so a new, unsaved instance holds whatever value it was given
		/// before then.
		/// </summary>
		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				if (this.id == value)
				{
					return;
				}
				this.id = value;
				this.NotifyPropertyChanged(PropertyNames.Id);
			}
		}
		/// <summary>
		/// IsVersion makes this the row-version column that LINQ to SQL checks on update for
		/// optimistic concurrency, and refreshes after each insert or update.
		/// </summary>
		[Column(IsVersion = true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this.timeStamp;
			}
			set
			{
				// object.Equals on two arrays compares references, not contents. A new array
				// holding identical bytes therefore counts as a change and still raises a
				// notification.
				if (object.Equals(this.timeStamp, value))
				{
					return;
				}
				this.timeStamp = value;
				this.NotifyPropertyChanged(PropertyNames.TimeStamp);
			}
		}
		[Column]
		public int IdContaAPagar
		{
			get
			{
				return this.idContaAPagar;
			}
			set
			{
				if (this.idContaAPagar == value)
				{
					return;
				}
				this.idContaAPagar = value;
				this.NotifyPropertyChanged(PropertyNames.IdContaAPagar);
			}
		}
		[Column]
		public DateTime DataPagamento
		{
			get
			{
				return this.dataPagamento;
			}
			set
			{
				// DateTime.Equals compares ticks only and ignores Kind. A local and a UTC value
				// with the same ticks count as equal, and the set is skipped.
				if (System.DateTime.Equals(this.dataPagamento, value))
				{
					return;
				}
				// The field receives the ToUtc() result rather than the raw value, so the getter
				// returns the converted value. The early-return check above compares the incoming
				// value against this stored, already-converted one.
				this.dataPagamento = value.ToUtc();
				this.NotifyPropertyChanged(PropertyNames.DataPagamento);
			}
		}
		[Column]
		public int? IdContaCorrente
		{
			get
			{
				return this.idContaCorrente;
			}
			set
			{
				// Nullable.Equals treats two nulls as equal, so setting null again raises nothing.
				// Null against 5, or 5 against 7, counts as a change.
				if (System.Nullable.Equals<int>(this.idContaCorrente, value))
				{
					return;
				}
				this.idContaCorrente = value;
				this.NotifyPropertyChanged(PropertyNames.IdContaCorrente);
			}
		}
		[Column]
		public string FormaPagamento
		{
			get
			{
				return this.formaPagamento;
			}
			set
			{
				// The comparison is ordinal, so it is case-sensitive. "Cheque" replacing "cheque"
				// counts as a change, and null and "" are treated as different values.
				if (string.Equals(this.formaPagamento, value, StringComparison.Ordinal))
				{
					return;
				}
				this.formaPagamento = value;
				this.NotifyPropertyChanged(PropertyNames.FormaPagamento);
			}
		}
		[Column]
		public string NumeroCheque
		{
			get
			{
				return this.numeroCheque;
			}
			set
			{
				if (string.Equals(this.numeroCheque, value, StringComparison.Ordinal))
				{
					return;
				}
				this.numeroCheque = value;
				this.NotifyPropertyChanged(PropertyNames.NumeroCheque);
			}
		}
		[Column]
		public string NumeroComprovante
		{
			get
			{
				return this.numeroComprovante;
			}
			set
			{
				if (string.Equals(this.numeroComprovante, value, StringComparison.Ordinal))
				{
					return;
				}
				this.numeroComprovante = value;
				this.NotifyPropertyChanged(PropertyNames.NumeroComprovante);
			}
		}
		[Column]
		public int? IdMovimentacaoFinanceira
		{
			get
			{
				return this.idMovimentacaoFinanceira;
			}
			set
			{
				if (System.Nullable.Equals<int>(this.idMovimentacaoFinanceira, value))
				{
					return;
				}
				this.idMovimentacaoFinanceira = value;
				this.NotifyPropertyChanged(PropertyNames.IdMovimentacaoFinanceira);
			}
		}
		[Column]
		public decimal ValorPrincipal
		{
			get
			{
				return this.valorPrincipal;
			}
			set
			{
				// decimal.Equals compares numeric value, not scale. Setting 10.00m over a stored
				// 10.0m is skipped, the field keeps 10.0m, and no notification is raised.
				if (decimal.Equals(this.valorPrincipal, value))
				{
					return;
				}
				this.valorPrincipal = value;
				this.NotifyPropertyChanged(PropertyNames.ValorPrincipal);
			}
		}
		[Column]
		public decimal ValorDosJuros
		{
			get
			{
				return this.valorDosJuros;
			}
			set
			{
				if (decimal.Equals(this.valorDosJuros, value))
				{
					return;
				}
				this.valorDosJuros = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDosJuros);
			}
		}
		[Column]
		public decimal ValorDaMulta
		{
			get
			{
				return this.valorDaMulta;
			}
			set
			{
				if (decimal.Equals(this.valorDaMulta, value))
				{
					return;
				}
				this.valorDaMulta = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDaMulta);
			}
		}
		[Column]
		public decimal ValorDeOutrosAcrescimos
		{
			get
			{
				return this.valorDeOutrosAcrescimos;
			}
			set
			{
				if (decimal.Equals(this.valorDeOutrosAcrescimos, value))
				{
					return;
				}
				this.valorDeOutrosAcrescimos = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDeOutrosAcrescimos);
			}
		}
		[Column]
		public decimal ValorDaVariacaoCambial
		{
			get
			{
				return this.valorDaVariacaoCambial;
			}
			set
			{
				if (decimal.Equals(this.valorDaVariacaoCambial, value))
				{
					return;
				}
				this.valorDaVariacaoCambial = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDaVariacaoCambial);
			}
		}
		[Column]
		public decimal ValorDosDescontos
		{
			get
			{
				return this.valorDosDescontos;
			}
			set
			{
				if (decimal.Equals(this.valorDosDescontos, value))
				{
					return;
				}
				this.valorDosDescontos = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDosDescontos);
			}
		}
		[Column]
		public decimal ValorPago
		{
			get
			{
				return this.valorPago;
			}
			set
			{
				if (decimal.Equals(this.valorPago, value))
				{
					return;
				}
				this.valorPago = value;
				this.NotifyPropertyChanged(PropertyNames.ValorPago);
			}
		}
		[Column]
		public decimal ValorBaixaProvisaoJuros
		{
			get
			{
				return this.valorBaixaProvisaoJuros;
			}
			set
			{
				if (decimal.Equals(this.valorBaixaProvisaoJuros, value))
				{
					return;
				}
				this.valorBaixaProvisaoJuros = value;
				this.NotifyPropertyChanged(PropertyNames.ValorBaixaProvisaoJuros);
			}
		}
		[Column]
		public int? IdNotificacao
		{
			get
			{
				return this.idNotificacao;
			}
			set
			{
				if (System.Nullable.Equals<int>(this.idNotificacao, value))
				{
					return;
				}
				this.idNotificacao = value;
				this.NotifyPropertyChanged(PropertyNames.IdNotificacao);
			}
		}
		[Column]
		public decimal ValorPrincipalEmMoedaEstrangeira
		{
			get
			{
				return this.valorPrincipalEmMoedaEstrangeira;
			}
			set
			{
				if (decimal.Equals(this.valorPrincipalEmMoedaEstrangeira, value))
				{
					return;
				}
				this.valorPrincipalEmMoedaEstrangeira = value;
				this.NotifyPropertyChanged(PropertyNames.ValorPrincipalEmMoedaEstrangeira);
			}
		}
		[Column]
		public decimal ValorDosJurosEmMoedaEstrangeira
		{
			get
			{
				return this.valorDosJurosEmMoedaEstrangeira;
			}
			set
			{
				if (decimal.Equals(this.valorDosJurosEmMoedaEstrangeira, value))
				{
					return;
				}
				this.valorDosJurosEmMoedaEstrangeira = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDosJurosEmMoedaEstrangeira);
			}
		}
		/// <summary>
		/// The column is declared as SQL float while the property is decimal. LINQ to SQL converts
		/// between them on read and write, so the stored rate is a binary floating-point value and
		/// may not come back as exactly the decimal that was set.
		/// </summary>
		[Column(DbType = "float")]
		public decimal TaxaDeCambio
		{
			get
			{
				return this.taxaDeCambio;
			}
			set
			{
				if (decimal.Equals(this.taxaDeCambio, value))
				{
					return;
				}
				this.taxaDeCambio = value;
				this.NotifyPropertyChanged(PropertyNames.TaxaDeCambio);
			}
		}
		/// <summary>
		/// Without [Column] this property is neither loaded from nor saved to the table. It holds
		/// only what other code assigns to it, yet it still raises change notifications like the
		/// mapped properties.
		/// </summary>
		public string DescricaoDaContaCorrente
		{
			get
			{
				return this.descricaoDaContaCorrente;
			}
			set
			{
				if (string.Equals(this.descricaoDaContaCorrente, value, StringComparison.Ordinal))
				{
					return;
				}
				this.descricaoDaContaCorrente = value;
				this.NotifyPropertyChanged(PropertyNames.DescricaoDaContaCorrente);
			}
		}
		/// <summary>
		/// Like DescricaoDaContaCorrente, this property is unmapped and filled only by assignment.
		/// </summary>
		public string SituacaoDaMovimentacaoFinanceira
		{
			get
			{
				return this.situacaoDaMovimentacaoFinanceira;
			}
			set
			{
				if (string.Equals(this.situacaoDaMovimentacaoFinanceira, value, StringComparison.Ordinal))
				{
					return;
				}
				this.situacaoDaMovimentacaoFinanceira = value;
				this.NotifyPropertyChanged(PropertyNames.SituacaoDaMovimentacaoFinanceira);
			}
		}
		#endregion
	}
}
