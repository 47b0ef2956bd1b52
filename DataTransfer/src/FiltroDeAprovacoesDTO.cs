/*
 * Holds an approvals filter (period, company ids, company names and a flag for including any
 * company); Clona builds an empty filter and Copia fills it, giving it a new id list instead of
 * the source's sequence.
 */
using PropertyChanged;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class FiltroDeAprovacoesDTO
	{
		public BasicPeriodoDTO Periodo { get; set; }

		public IEnumerable<int> IdsEmpresas { get; set; }

		public string NomesDasEmpresas { get; set; }

		public bool IsIncluirQualquerEmpresa { get; set; }

		public static void Copia(FiltroDeAprovacoesDTO origem, FiltroDeAprovacoesDTO destino)
		{
			destino.Periodo = origem.Periodo.Clone();
			// ToList throws on a null sequence, so the source's IdsEmpresas must be set before
			// copying.
			destino.IdsEmpresas = origem.IdsEmpresas.ToList();
			destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
			destino.NomesDasEmpresas = origem.NomesDasEmpresas;
		}

		public FiltroDeAprovacoesDTO Clona()
		{
			var clone = new FiltroDeAprovacoesDTO();
			Copia(this, clone);
			return clone;
		}
	}
}
