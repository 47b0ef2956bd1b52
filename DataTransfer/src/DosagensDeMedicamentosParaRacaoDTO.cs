/*
 * Holds a list of feed batches, each tying a stock item, a farm and a medication dosage together,
 * using nested data classes that raise property-change notifications; stock items can be copied
 * field by field or cloned.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Common;
using PropertyChanged;
using Constants;
using Infra.TypeExtension;


namespace DataTransfer.DTO {
	/// <summary>
	/// The attribute lets the PropertyChanged weaver add change notification to the auto-properties
	/// of this class and each nested class marked with it.
	/// </summary>
	[AddINotifyPropertyChangedInterface]
    public class DosagensDeMedicamentosParaRacaoDTO {

		[AddINotifyPropertyChangedInterface]
		public class BateladaDTO {
			public int Id{ get; set; }

            public int Numero { get; set; }

			public decimal QuantidadeDeRacao { get; set; }

            public ItemDeEstoqueDTO Racao { get; set; }

            public GranjaDTO Granja { get; set; }

            public DosagemDeMedicamentosParaRacaoDTO DosagemDeMedicamentos { get; set; }
		}

		[AddINotifyPropertyChangedInterface]
		public class ItemDeEstoqueDTO {
			public int Id { get; set; }

			public string Nome { get; set; }

			/// <summary>
			/// Overwrites only Id and Nome on destino; neither argument may be null.
			/// </summary>
			public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino) {
				destino.Id = origem.Id;
				destino.Nome = origem.Nome;
			}

			/// <summary>
			/// Creates an empty item and fills it through Copia, giving a separate object with the
			/// same Id and Nome.
			/// </summary>
			public ItemDeEstoqueDTO Clona() {
				ItemDeEstoqueDTO retorno = new ItemDeEstoqueDTO();
				Copia(this, retorno);
				return retorno;
			}
		}

		[AddINotifyPropertyChangedInterface]
		public class GranjaDTO {
			public int Id { get; set; }

			public string Nome { get; set; }
		}

		[AddINotifyPropertyChangedInterface]
		public class LogDTO {
			public string NomeDoUsuario { get; set; }

			/// <summary>
			/// Public backing field: assigning it directly bypasses the ToUtc conversion applied by
			/// the DataEHora setter.
			/// </summary>
			public DateTime dataEHora;

			public DateTime DataEHora {
				get {
					return this.dataEHora;
				}
				set {
					this.dataEHora = value.ToUtc();
				}
			}
		}

		public List<BateladaDTO> Bateladas { get; set; }
	}
}
