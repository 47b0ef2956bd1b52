/*
 * Holds a set of feed batches together with lookup tables for stock items, feed categories and
 * farms, each keyed by id. After the object is filled, Denormaliza swaps those ids for references
 * into the tables. Every batch, item or destination that uses the same id then shares one table
 * instance. The nested types are serialized with DataContractSerializer under short contract and
 * member names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
	public class BateladasDeRacaoDTO
	{
		public List<BateladaDTO> Bateladas { get; set; }
		public Dictionary<int, ItemDeEstoqueDTO> ItensDeEstoque { get; set; }
		public Dictionary<int, CategoriaDeRacaoDTO> CategoriasDeRacoes { get; set; }
		public Dictionary<int, GranjaDTO> Granjas { get; set; }

		/// <summary>
		/// Resolves ids through the dictionary indexer, so an id with no table entry throws
		/// KeyNotFoundException. A null table or a null Destinos list throws
		/// NullReferenceException.
		/// </summary>
		public void Denormaliza()
		{
			foreach (ItemDeEstoqueDTO itemDeEstoque in ItensDeEstoque.Values)
			{
				// Items with no category id keep whatever CategoriaDeRacao they already hold.
				if (!itemDeEstoque.IdCategoriaDeRacao.HasValue) continue;
				itemDeEstoque.CategoriaDeRacao = CategoriasDeRacoes[itemDeEstoque.IdCategoriaDeRacao.Value];
			}

			foreach (BateladaDTO batelada in Bateladas)
			{
				batelada.ItemDeEstoque = ItensDeEstoque[batelada.IdItemDeEstoque];
				foreach (DestinoDTO destino in batelada.Destinos)
				{
					// For example, two destinations with IdGranja 7 both end up pointing at the
					// single Granjas[7] object.
					destino.Granja = Granjas[destino.IdGranja];
				}
			}
		}

		[DataContract(Name = "DC225", Namespace = "")]
		public class BateladaDTO
		{
			/// <summary>
			/// EmitDefaultValue = false leaves out zeros, nulls and false. On reading, an absent
			/// member keeps its type default, so an id of 0 is never written.
			/// </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int IdBatelada { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int NumeroDaBatelada { get; set; }

			private DateTime? dataDeProducao;
			[DataMember(Name = "C", EmitDefaultValue = false)]
			public DateTime? DataDeProducao
			{
				get { return dataDeProducao; }
				// The serializer also assigns through this setter, so read values pass through
				// ToUtc as well.
				set { dataDeProducao = value.ToUtc(); }
			}

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public int IdItemDeEstoque { get; set; }

			[DataMember(Name = "E", EmitDefaultValue = false)]
			public ItemDeEstoqueDTO ItemDeEstoque { get; set; }

			[DataMember(Name = "F", EmitDefaultValue = false)]
			public decimal QuantidadeAProduzir { get; set; }

			[DataMember(Name = "H", EmitDefaultValue = false)]
			public decimal QuantidadeProduzida { get; set; }

			[DataMember(Name = "I", EmitDefaultValue = false)]
			public string Observacoes { get; set; }

			[DataMember(Name = "J", EmitDefaultValue = false)]
			public List<DestinoDTO> Destinos { get; set; }
		}

		[DataContract(Name = "DC225a", Namespace = "")]
		public class ItemDeEstoqueDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int? IdCategoriaDeRacao { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public CategoriaDeRacaoDTO CategoriaDeRacao { get; set; }
		}

		[DataContract(Name = "DC225b", Namespace = "")]
		public class CategoriaDeRacaoDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public bool IsAtiva { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public bool IsMedicada { get; set; }
		}

		[DataContract(Name = "DC225c", Namespace = "")]
		public class GranjaDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC225d", Namespace = "")]
		public class DestinoDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int IdPedido { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int IdGranja { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public GranjaDTO Granja { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public decimal Quantidade { get; set; }

			/// <summary>
			/// Neither of these members is serialized, and Denormaliza does not fill them, so they
			/// stay at their defaults unless other code sets them.
			/// </summary>
			[IgnoreDataMember]
			public int IdBatelada { get; set; }

			[IgnoreDataMember]
			public DateTime? DataDeProducao { get; set; }
		}
	}
}
