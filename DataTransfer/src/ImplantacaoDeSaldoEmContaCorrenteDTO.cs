/*
 * Carries two ids, a date, a nature string and a decimal amount for one balance entry.
 */
using System;

namespace DataTransfer.DTO
{
	public class ImplantacaoDeSaldoEmContaCorrenteDTO
	{
		private DateTime data;

		public int IdMovimentacao { get; set; }

		public int IdContaCorrente { get; set; }

		public DateTime Data
		{
			get
			{
				return this.data;
			}
			set
			{
				// SpecifyKind only relabels the Kind as Utc and never converts the clock value: a
				// local 10:00 is stored as 10:00 UTC.
				this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
			}
		}

		public string Natureza { get; set; }

		public decimal Valor { get; set; }

		public ImplantacaoDeSaldoEmContaCorrenteDTO()
		{
		}
	}
}
