/*
 * Holds an original and a proposed due date for one origin id with a justification; both date
 * setters store the value passed through ToUtc rather than the raw input.
 */
using PropertyChanged;
using Infra.TypeExtension;
using System;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class AlteracaoDeVencimentoDTO
	{
		public int IdOrigem { get; set; }

		DateTime dataVencimentoOriginal;
		public DateTime DataVencimentOriginal
		{
			get => dataVencimentoOriginal;
			set => dataVencimentoOriginal = value.ToUtc();
		}

		DateTime dataVencimentoProposta;
		public DateTime DataVencimentoProposta
		{
			get => dataVencimentoProposta;
			set => dataVencimentoProposta = value.ToUtc();
		}

		public string Justificativa { get; set; }
	}
}
