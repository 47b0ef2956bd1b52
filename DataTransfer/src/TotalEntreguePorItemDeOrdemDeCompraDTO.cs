/*
 * Pairs an order item id with its ordered and delivered quantities. Nothing here ties one quantity
 * to the other.
 */
namespace DataTransfer.DTO
{
	public class TotalEntreguePorItemDeOrdemDeCompraDTO : DTOBase
	{
		public int IdItemDeOrdem { get; set; }
		public decimal QuantidadePedida { get; set; }
		public decimal QuantidadeEntregue { get; set; }
	}
}
