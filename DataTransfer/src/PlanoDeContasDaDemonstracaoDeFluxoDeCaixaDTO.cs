/*
 * Models accounts grouped under named groups; ConsultaConta scans groups in list order and returns
 * the first account whose Id matches, or null when none does.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class PlanoDeContasDaDemonstracaoDeFluxoDeCaixaDTO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public List<Grupo> Grupos { get; set; }

		public Conta ConsultaConta(int idConta)
		{
			// Grupos and every group's Contas must be non-null, otherwise the loop throws.
			foreach (var grupo in this.Grupos)
			{
				var conta = grupo.Contas.FirstOrDefault(c => c.Id == idConta);
				// Returning on the first match means a duplicate id in a later group is never
				// reached.
				if (conta != null)
					return conta;
			}

			return null;
		}

		public class Grupo
		{
			public int Id { get; set; }
			public string Nome { get; set; }
			public List<Conta> Contas { get; set; }
		}

		public class Conta
		{
			public int Id { get; set; }
			public int IdGrupo { get; set; }
			public string Nome { get; set; }
		}
	}
}
