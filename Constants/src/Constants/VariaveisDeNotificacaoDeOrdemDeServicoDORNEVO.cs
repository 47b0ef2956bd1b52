/*
 * Defines the two bracketed tokens for DORNEVO service order notices and returns them as Variavel
 * objects in a fresh list, OS number first; "[Link]" has the same text as in the purchase approval
 * classes.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotificacaoDeOrdemDeServicoDORNEVO
    {
        public const string NumeroDaOS = "[Número da OS]";
        public const string Link = "[Link]";

        public static List<Variavel> Variaveis
        {
            get
            {
                List<Variavel> variaveis = new List<Variavel>();
                variaveis.Add(new Variavel(NumeroDaOS));
                variaveis.Add(new Variavel(Link));
                return variaveis;

            }
        }
    }
}
