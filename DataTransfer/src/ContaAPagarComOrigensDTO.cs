/*
 * Carries one record with an id, two dates, a supplier id, document and installment text, four
 * amounts and a list of nested Origem entries, as plain serializable data with no change
 * notifications or calculations. Every DateTime setter here, including Origem.DataEntrada,
 * relabels the value as UTC without converting it. Origem adds one computed, non-serialized
 * display string built from three trimmed name fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	[DataContract(Name = "DC061", Namespace = "")]
	public class ContaAPagarComOrigensDTO
	{
		/// <summary>
		/// These backing fields exist so the date setters can apply DateTimeKind.Utc; the getters
		/// return them as stored.
		/// </summary>
		DateTime dataVencimento;
		DateTime dataEmissao;

		[DataMember(Name = "A")]
		public int Id { get; set; }

		[DataMember(Name = "B")]
		public DateTime DataVencimento
		{
			get
			{
				return dataVencimento;
			}
			set
			{
				// SpecifyKind keeps the clock value: 08:00 Local is stored as 08:00 UTC.
				dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
			}
		}

		[DataMember(Name = "C")]
		public DateTime DataEmissao
		{
			get
			{
				return dataEmissao;
			}
			set
			{
				dataEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
			}
		}

		[DataMember(Name = "D")]
		public int IdFornecedor { get; set; }

		[DataMember(Name = "E", EmitDefaultValue = false)]
		public string NumeroDocumento { get; set; }

		/// <summary>
		/// Without EmitDefaultValue = false, this member and the ones after it, down to Origens,
		/// are written even when null or zero.
		/// </summary>
		[DataMember(Name = "F")]
		public string NumeroParcela { get; set; }

		[DataMember(Name = "G")]
		public string FormaDeCobranca { get; set; }

		[DataMember(Name = "H")]
		public decimal ValorPrincipal { get; set; }

		[DataMember(Name = "I")]
		public decimal Valor { get; set; }

		[DataMember(Name = "J")]
		public decimal ValorPago { get; set; }

		[DataMember(Name = "K")]
		public decimal SaldoAPagar { get; set; }

		/// <summary>
		/// The property has no initializer, so it stays null until assigned.
		/// </summary>
		[DataMember(Name = "L")]
		public List<Origem> Origens { get; set; }

		[DataContract(Name = "DC062", Namespace = "")]
		public class Origem
		{
			DateTime dataEntrada;

			[DataMember(Name = "A")]
			public int IdCliente { get; set; }

			[DataMember(Name = "B")]
			public DateTime DataEntrada
			{
				get
				{
					return dataEntrada;
				}
				set
				{
					dataEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int? NumeroNotaFiscal { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public string Descricao { get; set; }

			[DataMember(Name = "E", EmitDefaultValue = false)]
			public int? NumeroDaOS { get; set; }

			[DataMember(Name = "F", EmitDefaultValue = false)]
			public string NumeroDaNotaDeEmpenho { get; set; }

			[DataMember(Name = "G", EmitDefaultValue = false)]
			public string NumeroDaDotacao { get; set; }

			[DataMember(Name = "H", EmitDefaultValue = false)]
			public string NomeDoDepartamento { get; set; }

			[DataMember(Name = "I", EmitDefaultValue = false)]
			public string NomeDaUnidade { get; set; }

			[DataMember(Name = "J", EmitDefaultValue = false)]
			public string NomeDoCentroDeCustos { get; set; }

			[DataMember(Name = "K", EmitDefaultValue = false)]
			public string PlacaOuIdentificacao { get; set; }

			[DataMember(Name = "L")]
			public decimal ValorTotal { get; set; }

			/// <summary>
			/// Excluded from serialization, so this value is 0 after deserialization unless set
			/// afterwards.
			/// </summary>
			[IgnoreDataMember]
			public int IdContaAPagar { get; set; }

			/// <summary>
			/// Lacking a DataMember attribute, this is skipped by the data contract and is rebuilt
			/// on each read.
			/// </summary>
			public string NomeDoDepartamentoUnidadeECentroDeCustos
			{
				get
				{
					// Null becomes empty and whitespace is trimmed, so a whitespace-only name
					// counts as absent.
					var nomeDoDepartamento = this.NomeDoDepartamento == null ? string.Empty : this.NomeDoDepartamento.Trim();
					var nomeDaUnidade = this.NomeDaUnidade == null ? string.Empty : this.NomeDaUnidade.Trim();
					var nomeDoCentroCusto = this.NomeDoCentroDeCustos == null ? string.Empty : this.NomeDoCentroDeCustos.Trim();

					var s = string.Empty;
					if (!string.IsNullOrEmpty(nomeDoDepartamento))
						s = nomeDoDepartamento;

					// A " - " separator is added only when text already precedes the part: " Sales
					// ", null and "CC1" yield "Sales - CC1", and three absent names yield an empty
					// string.
					if (!string.IsNullOrEmpty(nomeDaUnidade))
						s += s.Length == 0 ? nomeDaUnidade : " - " + nomeDaUnidade;

					if (!string.IsNullOrEmpty(nomeDoCentroCusto))
						s += s.Length == 0 ? nomeDoCentroCusto : " - " + nomeDoCentroCusto;

					return s;
				}
			}
		}
	}
}
