/*
 * Pairs an origin id with its current installments and a proposed replacement set plus a
 * justification. Each installment's due date passes through ToUtc when assigned.
 */
using PropertyChanged;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class AlteracaoDeDuplicatasDTO
	{
		public int IdOrigem { get; set; }

		public List<DuplicataDTO> DuplicatasOriginais { get; set; }

		public List<DuplicataDTO> DuplicatasPropostas { get; set; }

		public string Justificativa { get; set; }

		public class DuplicataDTO
		{
			public int Id { get; set; }

			public string NumeroParcela { get; set; }

			DateTime dataVencimento;
			public DateTime DataVencimento
			{
				get => dataVencimento;
				// The stored value is ToUtc's result, not the raw input, so reading back may
				// differ from what was assigned.
				set => dataVencimento = value.ToUtc();
			}

			public decimal Valor { get; set; }
		}
	}
}
