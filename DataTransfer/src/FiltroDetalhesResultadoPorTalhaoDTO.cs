/*
 * Holds two integer ids, a ledger account and a cost center, with no validation.
 */
namespace DataTransfer.DTO
{
    public class FiltroDetalhesResultadoPorTalhaoDTO
    {
        public int IdContaContabil { get; set; }
        public int IdCentroDeCustos { get; set; }
        public FiltroDetalhesResultadoPorTalhaoDTO()
        {
        }
    }
}
