/*
 * Carries a bank code, an occurrence code, and the occurrence's description and meaning text, plus
 * an integer id.
 */
namespace DataTransfer.DTO
{
    public class TipoDeOcorrenciaDeCobrancaDTO : DTOBase
    {
		public int Id { get; set; }
		public string CodigoDoBanco { get; set; }
		public string CodigoDaOcorrencia { get; set; }
		public string Descricao { get; set; }
		public string Significado { get; set; }
	}
}
