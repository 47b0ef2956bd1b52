/*
 * Labels the NF-e processing modes, asynchronous, synchronous or not applicable; Modos builds a
 * new list on each read in that order.
 */
namespace Constants.Constants
{
    public class ModosDeProcessamentoNFe
    {
        public const string Assincrono = "Assíncrono";

        public const string Sincrono = "Síncrono";
        
        public const string NaoSeAplica = "Não se aplica";

        public static System.Collections.Generic.List<string> Modos =>
            new System.Collections.Generic.List<string>
            {
                Assincrono, Sincrono, NaoSeAplica
            };
    }
}
