/*
 * Receivables summary filter without change-notification weaving; the static Copia copies it onto
 * another instance, and Clona runs Copia into a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class FiltroDoResumoDeContasAReceberDTO {
        public bool IsFiltrarEmpresas { get; set; }
        public List<int> IdsEmpresas { get; set; }

        public static void Copia(FiltroDoResumoDeContasAReceberDTO origem, FiltroDoResumoDeContasAReceberDTO destino) {
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            // ToList duplicates the ids and throws if origem.IdsEmpresas is null, since no null
            // check precedes it.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
        }

        public FiltroDoResumoDeContasAReceberDTO Clona() {
            FiltroDoResumoDeContasAReceberDTO copia = new FiltroDoResumoDeContasAReceberDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
