/*
 * Groups an origin id with three strings, HistoricoContabil, Observacoes and HistoricoLCDPR, as
 * plain settable properties.
 */
namespace DataTransfer.DTO
{
    public class HistoricoLCDPRDTO
    {
        public int IdOrigem { get; set; }
        public string HistoricoContabil { get; set; }
        public string Observacoes { get; set; }
        public string HistoricoLCDPR { get; set; }
    }
}
