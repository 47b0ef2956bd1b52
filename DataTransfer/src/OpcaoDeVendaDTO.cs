/*
 * Holds one sale option as a serializable record whose stored fields are exchanged under the short
 * member names given in the contract attributes. Each setter writes only when the new value
 * differs, marks date values as UTC, and calls OnPropertyChanged for the property itself and for
 * every calculated property that reads it, so bound views stay current. The calculated region
 * derives the gross, discount, net and net-price figures from quantity, price and discount rate,
 * and a status from the two nullable dates. Valida checks the required ids and numeric ranges
 * together and throws once with every message found.
 */
#pragma warning disable 1591

namespace DataTransfer.DTO
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System.Text;
	using Constants;

	/// <summary>
	/// The contract and member names are single letters, so the serialized form depends on these
	/// Name strings and not on the C# property names; changing a Name breaks data already produced
	/// with the old one.
	/// </summary>
	[DataContract(Name = "DC158", Namespace = "")]
	public class OpcaoDeVendaDTO : DTOBase
	{
		/// <summary>
		/// These three date fields back setters that store the value with its Kind set to UTC, so
		/// readers always get UTC-marked dates.
		/// </summary>
		private System.DateTime dataDaOpcao;
		private System.Nullable<System.DateTime> dataDoExercicio;
		private System.Nullable<System.DateTime> dataDoCancelamento;

		#region DataMembers

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idProduto;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idVendedor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idComprador;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idAnoAgricola;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal quantidade;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal preco;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal taxaDeDescontos;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idUnidadeDeNegocio;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idMoeda;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoAnoAgricola;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoProduto;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoVendedor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoComprador;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDaMoeda;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<decimal> valorContasAReceber;

		[DataMember(Name = "A")]
		public virtual int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				// Assigning the same id twice raises no notification; only a real change writes
				// the field and notifies.
				if ((this.id != value))
				{
					this.id = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Id);
				}
			}
		}

		[DataMember(Name = "B")]
		public virtual byte[] TimeStamp
		{
			get
			{
				return this.timeStamp;
			}
			set
			{
				// Object.Equals on two arrays compares references, so a new array holding the same
				// bytes still counts as a change and raises the notification.
				if ((global::System.Object.Equals(this.timeStamp, value) == false))
				{
					this.timeStamp = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		[DataMember(Name = "C")]
		public virtual int IdProduto
		{
			get
			{
				return this.idProduto;
			}
			set
			{
				if ((this.idProduto != value))
				{
					this.idProduto = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdProduto);
				}
			}
		}

		[DataMember(Name = "D")]
		public virtual int IdVendedor
		{
			get
			{
				return this.idVendedor;
			}
			set
			{
				if ((this.idVendedor != value))
				{
					this.idVendedor = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdVendedor);
				}
			}
		}

		[DataMember(Name = "E")]
		public virtual int IdComprador
		{
			get
			{
				return this.idComprador;
			}
			set
			{
				if ((this.idComprador != value))
				{
					this.idComprador = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdComprador);
				}
			}
		}

		[DataMember(Name = "F")]
		public virtual int IdAnoAgricola
		{
			get
			{
				return this.idAnoAgricola;
			}
			set
			{
				if ((this.idAnoAgricola != value))
				{
					this.idAnoAgricola = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdAnoAgricola);
				}
			}
		}

		[DataMember(Name = "G")]
		public virtual System.DateTime DataDaOpcao
		{
			get
			{
				return this.dataDaOpcao;
			}
			set
			{
				// DateTime.Equals compares ticks and ignores Kind, so a value with equal ticks but
				// a different Kind is not stored again.
				if ((System.DateTime.Equals(this.dataDaOpcao, value) == false))
				{
					// SpecifyKind only relabels the value as UTC; the clock time is kept exactly
					// as given, with no conversion from local time.
					this.dataDaOpcao = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DataDaOpcao);
				}
			}
		}

		[DataMember(Name = "H")]
		public virtual decimal Quantidade
		{
			get
			{
				return this.quantidade;
			}
			set
			{
				if ((global::System.Decimal.Equals(this.quantidade, value) == false))
				{
					this.quantidade = value;
					// All four projected values read Quantidade, so they are notified together
					// with it; leaving one out would leave that displayed figure stale.
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorBrutoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DescontosProjetados);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.PrecoLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Quantidade);
				}
			}
		}

		[DataMember(Name = "I")]
		public virtual decimal Preco
		{
			get
			{
				return this.preco;
			}
			set
			{
				if ((global::System.Decimal.Equals(this.preco, value) == false))
				{
					this.preco = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorBrutoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DescontosProjetados);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.PrecoLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Preco);
				}
			}
		}

		[DataMember(Name = "J")]
		public virtual decimal TaxaDeDescontos
		{
			get
			{
				return this.taxaDeDescontos;
			}
			set
			{
				if ((global::System.Decimal.Equals(this.taxaDeDescontos, value) == false))
				{
					this.taxaDeDescontos = value;
					// The gross value does not read the discount rate, so only the three figures
					// that do are notified here.
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DescontosProjetados);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.PrecoLiquidoProjetado);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.TaxaDeDescontos);
				}
			}
		}

		/// <summary>
		/// With EmitDefaultValue false, a null date is left out of the serialized output rather
		/// than written as an empty element.
		/// </summary>
		[DataMember(Name = "K", EmitDefaultValue = false)]
		public virtual System.Nullable<System.DateTime> DataDoExercicio
		{
			get
			{
				return this.dataDoExercicio;
			}
			set
			{
				if ((global::System.Nullable.Equals(this.dataDoExercicio, value) == false))
				{
					// A null value is stored as null; any other value is kept with its Kind marked
					// as UTC, the same as DataDaOpcao.
					this.dataDoExercicio = (value.HasValue == true ? System.DateTime.SpecifyKind(value.Value, System.DateTimeKind.Utc) : default(System.Nullable<System.DateTime>));
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.AExercer);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Exercida);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DataDoExercicio);
				}
			}
		}

		[DataMember(Name = "L", EmitDefaultValue = false)]
		public virtual System.Nullable<System.DateTime> DataDoCancelamento
		{
			get
			{
				return this.dataDoCancelamento;
			}
			set
			{
				if ((global::System.Nullable.Equals(this.dataDoCancelamento, value) == false))
				{
					this.dataDoCancelamento = (value.HasValue == true ? System.DateTime.SpecifyKind(value.Value, System.DateTimeKind.Utc) : default(System.Nullable<System.DateTime>));
					// The cancellation date decides all three status flags, so each one is
					// notified, while the exercise date setter leaves Cancelada out because that
					// flag does not read it.
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.AExercer);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Exercida);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.Cancelada);
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.DataDoCancelamento);
				}
			}
		}

		[DataMember(Name = "M")]
		public virtual int IdUnidadeDeNegocio
		{
			get
			{
				return this.idUnidadeDeNegocio;
			}
			set
			{
				if ((this.idUnidadeDeNegocio != value))
				{
					this.idUnidadeDeNegocio = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
				}
			}
		}

		[DataMember(Name = "N")]
		public virtual int IdMoeda
		{
			get
			{
				return this.idMoeda;
			}
			set
			{
				if ((this.idMoeda != value))
				{
					this.idMoeda = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.IdMoeda);
				}
			}
		}

		[DataMember(Name = "O")]
		public virtual string NomeDoAnoAgricola
		{
			get
			{
				return this.nomeDoAnoAgricola;
			}
			set
			{
				// The comparison is ordinal, so a change only in letter case still counts as new;
				// two nulls are equal and raise nothing.
				if ((string.Equals(this.nomeDoAnoAgricola, value, global::System.StringComparison.Ordinal) == false))
				{
					this.nomeDoAnoAgricola = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.NomeDoAnoAgricola);
				}
			}
		}

		[DataMember(Name = "P")]
		public virtual string NomeDoProduto
		{
			get
			{
				return this.nomeDoProduto;
			}
			set
			{
				if ((string.Equals(this.nomeDoProduto, value, global::System.StringComparison.Ordinal) == false))
				{
					this.nomeDoProduto = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.NomeDoProduto);
				}
			}
		}

		[DataMember(Name = "Q")]
		public virtual string NomeDoVendedor
		{
			get
			{
				return this.nomeDoVendedor;
			}
			set
			{
				if ((string.Equals(this.nomeDoVendedor, value, global::System.StringComparison.Ordinal) == false))
				{
					this.nomeDoVendedor = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.NomeDoVendedor);
				}
			}
		}

		[DataMember(Name = "R")]
		public virtual string NomeDoComprador
		{
			get
			{
				return this.nomeDoComprador;
			}
			set
			{
				if ((string.Equals(this.nomeDoComprador, value, global::System.StringComparison.Ordinal) == false))
				{
					this.nomeDoComprador = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.NomeDoComprador);
				}
			}
		}

		[DataMember(Name = "S")]
		public virtual string NomeDaMoeda
		{
			get
			{
				return this.nomeDaMoeda;
			}
			set
			{
				if ((string.Equals(this.nomeDaMoeda, value, global::System.StringComparison.Ordinal) == false))
				{
					this.nomeDaMoeda = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.NomeDaMoeda);
				}
			}
		}

		[DataMember(Name = "T")]
		public virtual System.Nullable<decimal> ValorContasAReceber
		{
			get
			{
				return this.valorContasAReceber;
			}
			set
			{
				// Nullable.Equals treats two nulls as equal and a null against any value as
				// different, so clearing a set value notifies.
				if ((global::System.Nullable.Equals(this.valorContasAReceber, value) == false))
				{
					this.valorContasAReceber = value;
					this.OnPropertyChanged(DataTransfer.PropertyChangedEventArgsCache.ValorContasAReceber);
				}
			}
		}

		#endregion DataMembers

		#region Campos Calculados

		/// <summary>
		/// Quantity is divided by 60 before multiplying by price: for Quantidade 6000 and Preco 50,
		/// the result is 100 * 50 = 5000.
		/// </summary>
		public virtual decimal ValorBrutoProjetado
		{
			get
			{
				return (Quantidade / 60) * Preco;
			}
		}

		/// <summary>
		/// The rate is a percentage: with gross 5000 and TaxaDeDescontos 2, the discount is 5000 *
		/// 0.02 = 100.
		/// </summary>
		public virtual decimal DescontosProjetados
		{
			get
			{
				return ValorBrutoProjetado * (TaxaDeDescontos / 100);
			}
		}

		/// <summary>
		/// Continuing the example, 5000 - 100 gives a net value of 4900.
		/// </summary>
		public virtual decimal ValorLiquidoProjetado
		{
			get
			{
				return ValorBrutoProjetado - DescontosProjetados;
			}
		}

		public virtual decimal PrecoLiquidoProjetado
		{
			get
			{
				// The guard returns 0 for a zero or negative quantity, avoiding a division by
				// zero. Otherwise the net value is divided by the same quantity / 60 used for the
				// gross and rounded to six places: 4900 / 100 = 49, which equals Preco * (1 - rate
				// / 100).
				return Quantidade > 0 ? Decimal.Round(ValorLiquidoProjetado / (Quantidade / 60), 6) : 0;
			}
		}

		/// <summary>
		/// The three status flags are mutually exclusive: a cancellation date makes only Cancelada
		/// true; with no cancellation, an exercise date makes Exercida true and its absence makes
		/// AExercer true.
		/// </summary>
		public Boolean AExercer
		{
			get
			{
				return !DataDoCancelamento.HasValue && !DataDoExercicio.HasValue;
			}
		}

		public Boolean Exercida
		{
			get
			{
				return !DataDoCancelamento.HasValue && DataDoExercicio.HasValue;
			}
		}

		/// <summary>
		/// Cancellation wins over exercise: an option with both dates set counts as cancelled and
		/// not as exercised.
		/// </summary>
		public Boolean Cancelada
		{
			get
			{
				return DataDoCancelamento.HasValue;
			}
		}

		#endregion Campos Calculados

		#region Validação

		/// <summary>
		/// Every check runs even after one fails, so the caller gets all problems at once, one per
		/// line.
		/// </summary>
		public void Valida()
		{
			StringBuilder erros = new StringBuilder();
			// A zero id is taken as not informed, including the default value of a new instance.
			if (this.IdAnoAgricola == 0) erros.AppendLine("Ano agrícola não informado!");
			if (this.IdProduto == 0) erros.AppendLine("Produto não informado!");
			if (this.IdVendedor == 0) erros.AppendLine("Vendedor não informado!");
			if (this.IdUnidadeDeNegocio == 0) erros.AppendLine("Unidade de negócio não informada!");
			if (this.IdComprador == 0) erros.AppendLine("Comprador não informado!");
			// An unset DateTime is far earlier than the SQL Server minimum date, so it fails here
			// along with any date at or before that minimum.
			if (this.DataDaOpcao <= (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue) erros.AppendLine("Data da opção não informada!");
			// The actual check accepts any quantity above zero up to and including 100,000,000, so
			// fractional values below 1 pass.
			if (this.Quantidade <= 0 || this.Quantidade > 100000000) erros.AppendLine("Quantidade fora da faixa de 1 a 100.000.000 Kg.");
			// Both limits are inclusive: 0.01 and 99,999.99 pass, and a zero price fails.
			if (this.Preco < 0.01M || this.Preco > 99999.99M) erros.AppendLine("Preço fora da faixa de 0,01 a 99.999,99.");
			// Zero is allowed, so an option may have no discount; 100 percent or more fails, as
			// does any negative rate.
			if (this.TaxaDeDescontos < 0 || this.TaxaDeDescontos > 99.99M) erros.AppendLine("Descontos fora da faixa de 0,00 a 99,99%.");

			// A plain Exception carries the joined messages, so callers can only tell the failures
			// apart by reading its text.
			if (erros.Length > 0) throw new Exception(erros.ToString());
		}

		#endregion Validação
	}
}

#pragma warning restore 1591
