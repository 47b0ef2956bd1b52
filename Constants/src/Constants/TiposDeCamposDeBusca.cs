/*
 * Two mixed-case search field kind labels, "Inteiro" and "Texto", with no list helper.
 */
namespace Constants.Constants
{
    public class TiposDeCamposDeBusca
    {

        public const string Inteiro = "Inteiro";
        public const string Texto = "Texto";
    }
}
