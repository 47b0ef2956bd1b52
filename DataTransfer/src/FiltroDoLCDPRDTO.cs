/*
 * Holds LCDPR filter settings: company ids, a period and a scope text. Helpers test the scope and
 * copy one filter into another.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoLCDPRDTO
    {
        public List<int> IdsEmpresas { get; set; }

        public BasicPeriodoDTO Periodo { get; set; }

        public string Abrangencia { get; set; }

        public bool IsIndividual
        {
            get
            {
                // Exact ordinal match. Any other text, including null or different casing, makes
                // both IsIndividual and IsGrupo false.
                return this.Abrangencia == "Individual";
            }
        }

        public bool IsGrupo
        {
            get
            {
                return this.Abrangencia == "Grupo (condomínio ou parceria)";
            }
        }

        public static void Copia(FiltroDoLCDPRDTO origem, FiltroDoLCDPRDTO destino)
        {
            // Builds a new list so the destination no longer shares the origin's list, and later
            // edits to one do not affect the other.
            destino.IdsEmpresas = origem.IdsEmpresas == null ? null : Enumerable.ToList(origem.IdsEmpresas);
            destino.Periodo = origem.Periodo?.Clone();
            destino.Abrangencia = origem.Abrangencia;
        }

        public FiltroDoLCDPRDTO Clona()
        {
            FiltroDoLCDPRDTO destino = new FiltroDoLCDPRDTO();
            FiltroDoLCDPRDTO.Copia(this, destino);
            return destino;
        }
    }
}
