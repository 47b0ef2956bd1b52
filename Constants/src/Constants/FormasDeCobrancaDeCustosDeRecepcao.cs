/*
 * Defines the two ways reception costs are charged, monetary or by product retention; Formas
 * returns a fresh list with both on each read.
 */
namespace Constants.Constants
{
    public class FormasDeCobrancaDeCustosDeRecepcao
    {
        public const string Monetaria = "Monetária";

        public const string RetencaoDeProduto = "Retenção de produto";

        public static System.Collections.Generic.List<string> Formas
        {
            get
            {
                return new System.Collections.Generic.List<string> { Monetaria, RetencaoDeProduto };
            }
        }
    }
}
