/*
 * Carries one sale together with the client's identity, the sale value, a justification, the
 * installment slips of its note and the client's overdue receivables. Both nested types normalise
 * their due date through ToUtc in the setter, so every date read back has already been converted.
 * Only the outer class is decorated for property change notification, and the nested lists are
 * plain List instances.
 */
namespace DataTransfer.DTO
{
	using PropertyChanged;
	using System;
	using System.Collections.Generic;
	using Infra.TypeExtension;

	/// <summary>
	/// Classe de transferência de dados: .
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class VendaAInadimplenteDTO
	{
		#region Propriedades
        public int IdOrigem { get; set; }

        public int IdEmpresa { get; set; }

        public string NumeroDoDocumento { get; set; }

        public string NaturezaDaOperacao { get; set; }

        public int IdCliente { get; set; }

        public string CnpjCpfDoCliente { get; set; }

        public string NomeDoCliente { get; set; }

        public decimal ValorDaVenda { get; set; }

        public string Justificativa { get; set; }

        /// <summary>
        /// Holds this note's own installments, kept apart from the overdue receivables list below.
        /// </summary>
        public List<VendaAInadimplenteDTO.DuplicataDTO> DuplicatasDaNota { get; set; }

        public List<VendaAInadimplenteDTO.ContaAReceberDTO> ContasAReceberEmAtraso { get; set; }
		#endregion

		#region inserção manual

		#region classes internas
		public class DuplicataDTO
		{
			public int Id { get; set; }
			public string NumeroParcela { get; set; }
			private DateTime dataVencimento;
			public DateTime DataVencimento
			{
				get { return dataVencimento; }
				// Stores the converted value, so reading DataVencimento returns the UTC form
				// rather than the raw input.
				set { dataVencimento = value.ToUtc(); }
			}
			public decimal Valor { get; set; }
		}
		public class ContaAReceberDTO
		{
			public int Id { get; set; }
			public string NumeroDocumento { get; set; }
			public string NumeroParcela { get; set; }
			private DateTime dataVencimento;
			public DateTime DataVencimento
			{
				get { return dataVencimento; }
				set { dataVencimento = value.ToUtc(); }
			}
			/// <summary>
			/// Remaining balance as supplied by the caller; nothing here totals it across the list.
			/// </summary>
			public decimal SaldoAReceber { get; set; }
		}
		#endregion
		#endregion
	}
}
