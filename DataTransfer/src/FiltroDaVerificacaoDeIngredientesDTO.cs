/*
 * Four independent flags choose which ingredient categories to include. Copia overwrites all four
 * on an existing filter, and Clona returns a new filter with the same flags.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO {
	[Serializable]	
	[AddINotifyPropertyChangedInterface]
	public class FiltroDaVerificacaoDeIngredientesDTO {
		public bool IsIncluirMacro { get; set; }
		
		public bool IsIncluirMeso { get; set; }
		
		public bool IsIncluirMicro { get; set; }
				
		public bool IsIncluirMedicamentos { get; set; }
				
		public static void Copia(FiltroDaVerificacaoDeIngredientesDTO origem, FiltroDaVerificacaoDeIngredientesDTO destino) {
			// The assignments follow a different order from the declarations, which is harmless
			// because no flag depends on another.
			destino.IsIncluirMicro = origem.IsIncluirMicro;
			destino.IsIncluirMacro = origem.IsIncluirMacro;
			destino.IsIncluirMeso = origem.IsIncluirMeso;
			destino.IsIncluirMedicamentos = origem.IsIncluirMedicamentos;
		}		
				
		public FiltroDaVerificacaoDeIngredientesDTO Clona() {
			var novo = new FiltroDaVerificacaoDeIngredientesDTO();
			Copia(this, novo);
			return novo;
		}
	}
}
