/*
 * Holds the two vertical names as accented Portuguese string constants.
 */
namespace Constants.Constants
{
    public class Verticais
    {
        public const string Agricola = "Agrícola";
        public const string Servicos = "Serviços";
    }
}
