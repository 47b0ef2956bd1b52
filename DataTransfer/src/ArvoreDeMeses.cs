/*
 * Builds a year-to-month tree for serialization: AddAno creates a year entry with an empty month
 * dictionary and registers it in Anos. AddMes on that entry then records a month keyed and valued
 * by itself.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
	[DataContract(Name = "DC130")]
	public class ArvoreDeMeses : DTOBase {
		[DataMember(Name = "A", EmitDefaultValue = false)]
		public Dictionary<int, TAno> Anos { get; set; }

		public TAno AddAno(int ano) {
			var novoVO = new TAno();
			novoVO.Ano = ano;
			novoVO.Meses = new Dictionary<int, int>();
			// Anos must already be assigned, and a repeated year throws from Dictionary.Add.
			Anos.Add(ano, novoVO);
			return novoVO;
		}

		[DataContract(Name = "DC131")]
		public class TAno {
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Ano {
				get;
				set;
			}

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public Dictionary<int, int> Meses {
				get;
				set;
			}

			public int AddMes(int mes) {
				Meses.Add(mes, mes);
				return mes;
			}
		}
	}
}
