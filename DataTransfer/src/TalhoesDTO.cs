/*
 * Holds a bindable list of nested records, each with an id, code, name, decimal area and optional
 * integer clay content.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
	public class TalhoesDTO
	{
		public class TalhaoDTO
		{
			public int IdTalhao { get; set; }
			public string Codigo { get; set; }
			public string Nome { get; set; }
			public decimal AreaUtil { get; set; }
			public int? TeorDeArgila { get; set; }
		}

		/// <summary>
		/// BindingList raises list-change notifications, so bound UI controls refresh when items
		/// are added or removed.
		/// </summary>
		public BindingList<TalhaoDTO> Talhoes { get; set; }
	}
}
