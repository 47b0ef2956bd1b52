/*
 * Declares the single origin label used for payee notifications, for the payment of a title.
 */
namespace Constants.Constants
{
    public class OrigensDeNotificacoesDeFavorecidos
    {
        public const string PagamentoDeTitulo = "Pagamento de Título";
    }
}
