/*
 * Holds a filter for production by packing machine: a period, the chosen packing-house ids and
 * names, and a flag to include any packing house. Clona builds a new filter and fills it through
 * Copia.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO {
	[Serializable]	
	[AddINotifyPropertyChangedInterface]
	public class FiltroDaProducaoPorEmbaladeiraDTO {
		public BasicPeriodoDTO Periodo { get; set; }
		public IEnumerable<int> IdsPackingHouses { get; set; }
		public string NomesDasPackingHouses { get; set; }
		public bool IsIncluirQualquerPackingHouse { get; set; }
	
		public static void Copia(FiltroDaProducaoPorEmbaladeiraDTO origem, FiltroDaProducaoPorEmbaladeiraDTO destino) {
			// Periodo and IdsPackingHouses are dereferenced without null checks, so origem must
			// have both set. ToList gives the copy its own list.
			destino.Periodo = origem.Periodo.Clone();
			destino.IdsPackingHouses = origem.IdsPackingHouses.ToList();
			destino.NomesDasPackingHouses = origem.NomesDasPackingHouses;
			destino.IsIncluirQualquerPackingHouse = origem.IsIncluirQualquerPackingHouse;
			destino.IsIncluirQualquerPackingHouse = origem.IsIncluirQualquerPackingHouse;
		}		
				
		public FiltroDaProducaoPorEmbaladeiraDTO Clona() {
			var novo = new FiltroDaProducaoPorEmbaladeiraDTO();
			Copia(this, novo);
			return novo;
		}
	}
}
