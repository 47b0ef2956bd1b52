/*
 * Holds a code, a message and a correction text as plain strings, with no logic.
 */
namespace DataTransfer.DTO {
	public class MensagemDeRetornoNfeDTO {
		public string Codigo { get; set; }
		public string Mensagem { get; set; }
		public string Correcao { get; set; }
	}
}
