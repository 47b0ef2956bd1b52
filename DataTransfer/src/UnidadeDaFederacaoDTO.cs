/*
 * Plain record with an id, Sigla, name and timestamp.
 */
namespace DataTransfer.DTO
{
    public class  UnidadeDaFederacaoDTO
	{
		public int Id { get; set; }
		public string Sigla { get; set; }
		public string Nome { get; set; }
		public byte[] TimeStamp { get; set; }
	}
}
