/*
 * Groups lists of ContaAPagar, Baixa and Pagamento as nested data contracts with one-letter member
 * names. Baixa points at its ContaAPagar through IdContaAPagar and may leave
 * IdMovimentacaoFinanceira and IdContaCorrente null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	[DataContractAttribute(Name = "DC066", Namespace = "")]
	public class SubstituicaoDeBaixasDTO
	{
		/// <summary>
		/// EmitDefaultValue true writes a null list explicitly instead of omitting it.
		/// </summary>
		[DataMemberAttribute(EmitDefaultValue = true, Name = "A")]
		public List<SubstituicaoDeBaixasDTO.ContaAPagar> ContasAPagar { get; set; }

		[DataMemberAttribute(EmitDefaultValue = true, Name = "B")]
		public List<SubstituicaoDeBaixasDTO.Baixa> Baixas { get; set; }

		[DataMemberAttribute(EmitDefaultValue = true, Name = "C")]
		public List<SubstituicaoDeBaixasDTO.Pagamento> Pagamentos { get; set; }

		[DataContractAttribute(Name = "DC067", Namespace = "")]
		public class ContaAPagar
		{
			[DataMemberAttribute(EmitDefaultValue = true, Name = "A")]
			public int Id { get; set; }

			/// <summary>
			/// NumeroDocumento and NumeroParcela are the only members here with EmitDefaultValue
			/// false, so a null string is left out of the output.
			/// </summary>
			[DataMemberAttribute(EmitDefaultValue = false, Name = "B")]
			public string NumeroDocumento { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "C")]
			public DateTime DataVencimento { get; set; }

			[DataMemberAttribute(EmitDefaultValue = false, Name = "D")]
			public string NumeroParcela { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "E")]
			public Decimal Valor { get; set; }
		}

		[DataContractAttribute(Name = "DC068", Namespace = "")]
		public class Pagamento
		{
			[DataMemberAttribute(EmitDefaultValue = true, Name = "A")]
			public int Id { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "B")]
			public int IdContaCorrente { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "C")]
			public DateTime Data { get; set; }

			/// <summary>
			/// This document number uses EmitDefaultValue true, so a null is still written, unlike
			/// NumeroDocumento in ContaAPagar.
			/// </summary>
			[DataMemberAttribute(EmitDefaultValue = true, Name = "D")]
			public string NumeroDoDocumento { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "E")]
			public Decimal Valor { get; set; }
		}

		[DataContractAttribute(Name = "DC069", Namespace = "")]
		public class Baixa
		{
			[DataMemberAttribute(EmitDefaultValue = true, Name = "A")]
			public int Id { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "B")]
			public int IdContaAPagar { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "C")]
			public int? IdMovimentacaoFinanceira { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "D")]
			public int? IdContaCorrente { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "E")]
			public DateTime DataPagamento { get; set; }

			[DataMemberAttribute(EmitDefaultValue = true, Name = "F")]
			public Decimal ValorPago { get; set; }

			/// <summary>
			/// Guid is kept out of serialization, so it does not survive a round trip and keeps its
			/// default value after deserializing.
			/// </summary>
			[IgnoreDataMember]
			public Guid Guid { get; set; }
		}
	}
}
