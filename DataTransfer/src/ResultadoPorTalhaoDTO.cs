/*
 * Holds a list of Talhao rows and a tree of Item nodes, each with a Valores array, a Sumario and
 * its own child Itens. ItensGrau2 and IdsCentrosDeCustos are rebuilt on every read from Grupos and
 * Talhoes. IgnoreDataMember keeps both out of DataContract serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	public class ResultadoPorTalhaoDTO
	{
		public List<Talhao> Talhoes
		{
			get;
			set;
		}

		public List<Item> Grupos
		{
			get;
			set;
		}

		[IgnoreDataMember]
		public List<Item> ItensGrau2
		{
			// Collects the items two levels below Grupos: for each group, it adds the Itens of
			// each of its children. For example, a group whose two children hold 3 and 2 items
			// yields 5. Grupos and the Itens at both levels must be non-null. Each read returns a
			// new list.
			get
			{
				List<Item> itensGrau2 = new List<Item>();
				foreach (Item grupo in Grupos)
				{
					foreach (Item item in grupo.Itens)
					{
						itensGrau2.AddRange(item.Itens);
					}
				}
				return itensGrau2;
			}
		}

		[IgnoreDataMember]
		public List<int> IdsCentrosDeCustos => (from t in Talhoes
			select t.IdCentroDeCusto).ToList();

		public class Talhao
		{
			public int Sequencia
			{
				get;
				set;
			}

			public int IdLavoura
			{
				get;
				set;
			}

			public int IdCentroDeCusto
			{
				get;
				set;
			}

			public int IdUnidadeDeNegocio
			{
				get;
				set;
			}

			public string IdTalhao
			{
				get;
				set;
			}

			public string CodigoDoTalhao
			{
				get;
				set;
			}

			public string NomeDoTalhao
			{
				get;
				set;
			}

			public string NomeDaVariedade
			{
				get;
				set;
			}

			public string Safra
			{
				get;
				set;
			}

			public decimal Area
			{
				get;
				set;
			}

			public decimal ProducaoEstimada
			{
				get;
				set;
			}

			public decimal ProducaoEfetiva
			{
				get;
				set;
			}

			/// <summary>
			/// An Area of 0 returns 0 instead of dividing by zero. Math.Round on a decimal rounds
			/// halves to even: 25 / 10 = 2.5 gives 2, and 35 / 10 = 3.5 gives 4.
			/// </summary>
			public int ProdutividadeEstimada => (int)((Area == 0m) ? 0m : Math.Round(ProducaoEstimada / Area, 0));

			public int ProdutividadeEfetiva => (int)((Area == 0m) ? 0m : Math.Round(ProducaoEfetiva / Area, 0));
		}

		public class Item
		{
			public int IdConta
			{
				get;
				set;
			}

			public int Grau
			{
				get;
				set;
			}

			public int CodigoReduzido
			{
				get;
				set;
			}

			public string Natureza
			{
				get;
				set;
			}

			public string GrupoDeOrcamentoAgricola
			{
				get;
				set;
			}

			public string NomeConta
			{
				get;
				set;
			}

			public decimal[] Valores
			{
				get;
				set;
			}

			public decimal Sumario
			{
				get;
				set;
			}

			public List<Item> Itens
			{
				get;
				set;
			}
		}
	}
}
