/*
 * Records one performed transaction: source IP, computer and user names, screen, description,
 * optional origin id and a timestamp.
 */
using System;

namespace DataTransfer.DTO
{
	public class TransacaoRealizadaDTO
	{
		public int Id { get; set; }
		public string Ip { get; set; }
		public string Transacao { get; set; }
		public string NomeDoComputador { get; set; }
		public string NomeDoUsuario { get; set; }
		public DateTime DataEHora { get; set; }
		public string Tela { get; set; }
		public int? IdOrigem { get; set; }
		public string Descricao { get; set; }
		/// <summary>
		/// Duracao is a nullable DateTime, so a duration is held as a date-time value and may be
		/// absent.
		/// </summary>
		public DateTime? Duracao { get; set; }
	}
}
