/*
 * Describes one file by id, name, size held as text, and URL.
 */
namespace DataTransfer.DTO
{
	public class ArquivoDeOrdemDeServicoFrotasDTO
	{
		public int Id { get; set; }

		public string Nome { get; set; }

		public string Tamanho { get; set; }

		public string Url { get; set; }
	}
}
