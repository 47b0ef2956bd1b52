/*
 * Pairs a balance year with a quantity, using plain auto-properties without change notification.
 */
namespace DataTransfer.DTO
{
    public class SumarioDeProducaoPorAnoDeBalancoDTO
    {
        public int AnoDeBalanco
        {
            get;
            set;
        }

        public decimal Quantidade
        {
            get;
            set;
        }
    }
}
