/*
 * Holds the three values that together pick out one stock position: storage location id, stock
 * item id and lot number, with property change notification woven in by the attribute.
 */
#pragma warning disable 1591
#pragma warning disable 612

namespace DataTransfer.DTO
{
	using PropertyChanged;

	using System.ServiceModel;
	using Infra;

	/// <summary>
	/// Classe de transferência de dados: .
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class ChaveDeEstoqueDTO
	{
		#region Propriedades
        public int IdLocalDeArmazenagem { get; set; }

        public int IdItemDeEstoque { get; set; }

        /// <summary>
        /// Lot number is a plain string and may be null, since nothing here checks it.
        /// </summary>
        public string NumeroDoLote { get; set; }
		#endregion
	}
}
#pragma warning restore 1591
#pragma warning restore 612
