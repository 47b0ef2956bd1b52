/*
 * Flat record of one billed service: receipt and invoice ids, dates, client, description, service
 * value, invoice total and amount received, with no logic.
 */
using System;

namespace DataTransfer.DTO
{
	public class ServicoFaturadoDTO
	{
		public int IdRecibo { get; set; }

		public int IdFatura { get; set; }

		public DateTime DataDeFaturamento { get; set; }

		public DateTime DataDeVencimento { get; set; }

		public string NomeDoCliente { get; set; }

		public string DescricaoDoServico { get; set; }

		public Decimal ValorDoServico { get; set; }

		public Decimal ValorTotalDaFatura { get; set; }

		public Decimal ValorRecebido { get; set; }
	}
}
