namespace DataTransfer.DTO
{
	/// <summary>
	/// The average cost of an item at a storage site (and the lot, when the card has one), as the
	/// stock API returns it.
	/// </summary>
	public class CustoMedioDeEstoqueDTO
	{
		public decimal CustoMedio { get; set; }
		public int IdItemDeEstoque { get; set; }
		public int IdLocalDeArmazenagem { get; set; }
		public string NumeroDoLote { get; set; }
	}
}
