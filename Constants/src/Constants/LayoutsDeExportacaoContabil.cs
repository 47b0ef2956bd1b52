/*
 * Accounting export layout names, with all five returned by Itens in a new list. The list order
 * differs from declaration order. One layout's text is a prefix of another's, so matching must
 * compare whole strings rather than use StartsWith or Contains.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class LayoutsDeExportacaoContabil
    {
        public const string Cordilheira = "CORDILHEIRA";
        public const string JBContador = "JB CONTADOR";
        public const string Dalnovio = "DALNOVIO";
        public const string Dominio = "DOMÍNIO";
        public const string Dominio6100 = "DOMÍNIO 6100";

        public static List<string> Itens
        {
            get
            {
                List<string> itens = new List<string>()
                {
                    Cordilheira,
                    Dominio,
                    Dominio6100,
                    JBContador,
                    Dalnovio
                };

                return itens;
            }
        }
    }
}
