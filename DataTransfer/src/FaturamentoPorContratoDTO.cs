/*
 * Pairs a contract id with its ValorFaturado amount.
 */
namespace DataTransfer.DTO
{
    public class FaturamentoPorContratoDTO
    {
        public int IdContrato { get; set; }
        public decimal ValorFaturado { get; set; }
    }
}
