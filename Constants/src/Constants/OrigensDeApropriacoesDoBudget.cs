/*
 * Holds the single budget appropriation origin, financial movement, as a constant.
 */
namespace Constants.Constants
{
    public class OrigensDeApropriacoesDoBudget
    {
        public const string MovimentacaoFinanceira = "Movimentação Financeira";
    }
}
