/*
 * Holds the result of a cost-centre expense comparison: the cost centres shown and the accounting
 * groups, where each group holds accounts that each carry an array of decimal values. The string
 * constants come in pairs naming alternative choices for ordering, production basis, calculation
 * criterion and hierarchy.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO {
	public class ComparativoDeDespesasPorCentroDeCustosDTO {
		public const string OrdemAlfabetica = "Alfabética";
		public const string OrdemDeValor = "Valor";
        public const string ProducaoEstimada = "Produção estimada";
        public const string ProducaoEfetiva = "Produção efetiva";
        public const string  CriterioDeApuracaoApenasCustos = "Apenas custos";
        public const string CriterioDeApuracaoCustosEDespesas = "Custos e despesas";
        public const string ComHierarquia = "Com hierarquia";
        public const string SemHierarquia = "Sem hierarquia";

		public List<CentroDeCustoDTO> CentrosDeCustos { get; set; }

		public List<GrupoContabilDTO> GruposContabeis { get; set; }

		public class CentroDeCustoDTO {
			public int Sequencia { get; set; }

			public int IdCentroDeCusto { get; set; }

			public string Nome { get; set; }
		}

		public class GrupoContabilDTO {
			public int Id { get; set; }

			public string Nome { get; set; }

			public List<ContaContabilDTO> Contas { get; set; }
		}

		public class ContaContabilDTO {
			public int Id { get; set; }

			public int CodigoReduzido { get; set; }

			public string Nome { get; set; }

			/// <summary>
			/// Nothing in this class sets the length or meaning of each position; whoever fills the
			/// array decides it.
			/// </summary>
			public decimal[] Valores { get; set; }
		}
	}
}
