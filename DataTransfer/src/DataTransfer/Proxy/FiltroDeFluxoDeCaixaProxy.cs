/*
 * Holds a named cash-flow filter with the name of the user who set it and a last-change time that
 * the setter always marks as UTC.
 */
using System;
using System.Data.Linq.Mapping;

namespace DataTransfer.Proxy
{
	[Table]
	public class FiltroDeFluxoDeCaixaProxy
	{
		private DateTime dataAlteracao;

		public FiltroDeFluxoDeCaixaProxy()
		{
		}

		public int Id { get; set; }
		public string Nome { get; set; }

		public DateTime DataAlteracao
		{
			get => this.dataAlteracao;
			// SpecifyKind only relabels the kind and does not convert the time, so a local 10:00
			// is stored as 10:00 UTC.
			set => this.dataAlteracao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
		}

		public string NomeDoUsuario { get; set; }
	}
}
