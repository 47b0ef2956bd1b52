/*
 * A withholding on a receivable: ledger account id, discount name and amount, with no
 * change-notification attribute.
 */
namespace DataTransfer.DTO
{
    public class RetencaoDeContaAReceberDTO
    {
        public int IdContaContabil
        {
            get;
            set;
        }

        public string NomeDoDesconto
        {
            get;
            set;
        }

        public decimal ValorDaRetencao
        {
            get;
            set;
        }
    }
}
