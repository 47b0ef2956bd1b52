/*
 * Carries a BasicPeriodoDTO emission period and three separate flags for choosing which order
 * states to include.
 */
namespace DataTransfer.DTO
{
    public class FiltroDeOrdensDeCarregamentoDeRacoesDTO
    {
        public BasicPeriodoDTO PeriodoDeEmissao { get; set; }

        public bool IsConsiderarOrdensAEmbarcar { get; set; }

        public bool IsConsiderarOrdensEmbarcadas { get; set; }
        
        public bool IsConsiderarOrdensEntregues { get; set; }
    }
}
