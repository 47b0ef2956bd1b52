/*
 * Independent boolean flags, one per billable situation; nothing here keeps them exclusive, so any
 * number of them may be true together.
 */
namespace DataTransfer.DTO
{
	public class SituacoesDeFaturaveisDTO
	{
		public bool AguardandoEncaminhamento { get; set; }

		public bool AguardandoAutorizacao { get; set; }

		public bool FaturamentoAutorizado { get; set; }

		public bool RecebidoPorAdiantamento { get; set; }

		public bool Faturado { get; set; }

		public bool Cancelado { get; set; }

		public bool Compensado { get; set; }
	}
}
