/*
 * Two text constants naming how a forecast is written off.
 */
namespace Constants.Constants
{
    public class FormasDeBaixaDePrevisao
    {
        public const string AtualizarValor = "Atualizar o valor";
        public const string Excluir = "Excluir";
    }
}
