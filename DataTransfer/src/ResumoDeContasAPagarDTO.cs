/*
 * Each Item pairs a class id and name with an optional DiasInicial to DiasFinal range and three
 * decimal totals; PrevisoesETitulos is stored, not computed from the other two.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class ResumoDeContasAPagarDTO
	{
		public List<Item> Itens { get; set; }

		public class Item
		{
			public int IdClasse { get; set; }
			public string NomeDaClasse { get; set; }

			public int? DiasInicial { get; set; }
			public int? DiasFinal { get; set; }

			public decimal Previsoes { get; set; }
			public decimal Titulos { get; set; }
			public decimal PrevisoesETitulos { get; set; }
		}
	}
}
