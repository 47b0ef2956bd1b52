using Infra.TypeExtension;
using System;
using System.Data.Linq.Mapping;
namespace Domain.entity
{
	/// <summary>
	/// Payment made on a payable bill. Every setter returns early when the value is unchanged, so
	/// NotifyPropertyChanged fires only on a real change.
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
		/// The database generates the key on insert. It stays 0 on a new instance until it is
		/// saved.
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
				PagamentoDeTitulo otherEntity = this;
				if (this.id == value)
				{
					return;
				}
				this.id = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.Id);
			}
		}
		/// <summary>
		/// LINQ to SQL uses the version column for its optimistic concurrency check on update and
		/// delete.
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
				PagamentoDeTitulo otherEntity = this;
				// object.Equals compares byte[] by reference. A new array with the same bytes
				// still counts as a change and notifies.
				if (object.Equals(this.timeStamp, value))
				{
					return;
				}
				this.timeStamp = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.TimeStamp);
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
				PagamentoDeTitulo otherEntity = this;
				if (this.idContaAPagar == value)
				{
					return;
				}
				this.idContaAPagar = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.IdContaAPagar);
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
				PagamentoDeTitulo otherEntity = this;
				// The guard compares the incoming value with the value already stored, which went
				// through ToUtc.
				if (System.DateTime.Equals(this.dataPagamento, value))
				{
					return;
				}
				// The value is stored as returned by ToUtc, not as passed in.
				this.dataPagamento = value.ToUtc();
				otherEntity.NotifyPropertyChanged(EntityProperty.DataPagamento);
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
				PagamentoDeTitulo otherEntity = this;
				// Nullable.Equals treats null and null as equal, so clearing an already empty
				// account raises nothing.
				if (System.Nullable.Equals<int>(this.idContaCorrente, value))
				{
					return;
				}
				this.idContaCorrente = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.IdContaCorrente);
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
				PagamentoDeTitulo otherEntity = this;
				// The comparison is ordinal, so a change in letter case alone counts as a change
				// and notifies.
				if (string.Equals(this.formaPagamento, value, StringComparison.Ordinal))
				{
					return;
				}
				this.formaPagamento = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.FormaPagamento);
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
				PagamentoDeTitulo otherEntity = this;
				if (string.Equals(this.numeroCheque, value, StringComparison.Ordinal))
				{
					return;
				}
				this.numeroCheque = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.NumeroCheque);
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
				PagamentoDeTitulo otherEntity = this;
				if (string.Equals(this.numeroComprovante, value, StringComparison.Ordinal))
				{
					return;
				}
				this.numeroComprovante = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.NumeroComprovante);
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
				PagamentoDeTitulo otherEntity = this;
				if (System.Nullable.Equals<int>(this.idMovimentacaoFinanceira, value))
				{
					return;
				}
				this.idMovimentacaoFinanceira = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.IdMovimentacaoFinanceira);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorPrincipal, value))
				{
					return;
				}
				this.valorPrincipal = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorPrincipal);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDosJuros, value))
				{
					return;
				}
				this.valorDosJuros = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDosJuros);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDaMulta, value))
				{
					return;
				}
				this.valorDaMulta = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDaMulta);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDeOutrosAcrescimos, value))
				{
					return;
				}
				this.valorDeOutrosAcrescimos = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDeOutrosAcrescimos);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDaVariacaoCambial, value))
				{
					return;
				}
				this.valorDaVariacaoCambial = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDaVariacaoCambial);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDosDescontos, value))
				{
					return;
				}
				this.valorDosDescontos = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDosDescontos);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorPago, value))
				{
					return;
				}
				this.valorPago = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorPago);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorBaixaProvisaoJuros, value))
				{
					return;
				}
				this.valorBaixaProvisaoJuros = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorBaixaProvisaoJuros);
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
				PagamentoDeTitulo otherEntity = this;
				if (System.Nullable.Equals<int>(this.idNotificacao, value))
				{
					return;
				}
				this.idNotificacao = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.IdNotificacao);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorPrincipalEmMoedaEstrangeira, value))
				{
					return;
				}
				this.valorPrincipalEmMoedaEstrangeira = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorPrincipalEmMoedaEstrangeira);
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.valorDosJurosEmMoedaEstrangeira, value))
				{
					return;
				}
				this.valorDosJurosEmMoedaEstrangeira = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.ValorDosJurosEmMoedaEstrangeira);
			}
		}
		/// <summary>
		/// The decimal property maps to a float column. Digits beyond double precision may not
		/// survive a save and reload.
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
				PagamentoDeTitulo otherEntity = this;
				if (decimal.Equals(this.taxaDeCambio, value))
				{
					return;
				}
				this.taxaDeCambio = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.TaxaDeCambio);
			}
		}
		/// <summary>
		/// This property has no Column attribute, so LINQ to SQL neither loads nor saves it. It
		/// holds whatever the caller sets.
		/// </summary>
		public string DescricaoDaContaCorrente
		{
			get
			{
				return this.descricaoDaContaCorrente;
			}
			set
			{
				PagamentoDeTitulo otherEntity = this;
				if (string.Equals(this.descricaoDaContaCorrente, value, StringComparison.Ordinal))
				{
					return;
				}
				this.descricaoDaContaCorrente = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.DescricaoDaContaCorrente);
			}
		}
		/// <summary>
		/// This property is not mapped either, so it is not persisted.
		/// </summary>
		public string SituacaoDaMovimentacaoFinanceira
		{
			get
			{
				return this.situacaoDaMovimentacaoFinanceira;
			}
			set
			{
				PagamentoDeTitulo otherEntity = this;
				if (string.Equals(this.situacaoDaMovimentacaoFinanceira, value, StringComparison.Ordinal))
				{
					return;
				}
				this.situacaoDaMovimentacaoFinanceira = value;
				otherEntity.NotifyPropertyChanged(EntityProperty.SituacaoDaMovimentacaoFinanceira);
			}
		}
		#endregion
	}
}
