/*
 * Holds values as a three-level tree. Groups sit in an int-keyed dictionary, each group has
 * int-keyed subgroups, and each subgroup has a list of items with a decimal amount.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	public class ImobilizadoPorUnidadeDeNegocioDTO
	{
		public Dictionary<int, Grupo> Grupos { get; set; }

		public ImobilizadoPorUnidadeDeNegocioDTO()
		{
		}

		/// <summary>
		/// Renaming the short contract or member names (DC093, A, B) changes the serialized form,
		/// so both ends must change together.
		/// </summary>
		[DataContract(Name = "DC093")]
		public class Grupo
		{
			[DataMember(Name = "A")]
			public int IdUnidadeDeNegocio { get; set; }

			[DataMember(Name = "B")]
			public Dictionary<int, Subgrupo> Subgrupos { get; set; }
		}

		[DataContract(Name = "DC094")]
		public class Subgrupo
		{
			[DataMember(Name = "A")]
			public int IdContaContabil { get; set; }

			[DataMember(Name = "B")]
			public List<Item> Itens { get; set; }
		}

		[DataContract(Name = "DC095")]
		public class Item
		{
			[DataMember(Name = "A")]
			public int IdItemDeImobilizado { get; set; }

			[DataMember(Name = "B")]
			public decimal Valor { get; set; }
		}
	}
}
