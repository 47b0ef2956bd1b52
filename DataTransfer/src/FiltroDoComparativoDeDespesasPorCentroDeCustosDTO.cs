/*
 * Filters the cost-centre expense comparison by agricultural-year id and, through a flag, by
 * chosen cost-centre ids. Clona builds a new filter and fills it through Copia.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO {
	[Serializable]	
	public class FiltroDoComparativoDeDespesasPorCentroDeCustosDTO {
        public bool IsFiltrarCentrosDeCustos { get; set; }

		public int IdAnoAgricola { get; set; }
		
		public List<int> IdsCentrosDeCustos { get; set; }
		
		public static void Copia(FiltroDoComparativoDeDespesasPorCentroDeCustosDTO origem, FiltroDoComparativoDeDespesasPorCentroDeCustosDTO destino) {
            destino.IsFiltrarCentrosDeCustos = origem.IsFiltrarCentrosDeCustos;
			destino.IdAnoAgricola = origem.IdAnoAgricola;
			// A null list stays null. Otherwise ToList gives the copy its own list, so editing one
			// filter's ids leaves the other unchanged.
			destino.IdsCentrosDeCustos = origem.IdsCentrosDeCustos?.ToList();
		}		
				
		public FiltroDoComparativoDeDespesasPorCentroDeCustosDTO Clona() {
			var novo = new FiltroDoComparativoDeDespesasPorCentroDeCustosDTO();
			Copia(this, novo);
			return novo;
		}
	}
}
