/*
 * Defines the two apportionment options for payroll taxes, proportional to salaries or repeating
 * the previous month.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OpcoesDeRateioDeTributoSobreFolha
    {
        public const string ProporcionalAosSalarios = "ProporcionalAosSalarios";

        public const string RepeticaoDoMesAnterior = "RepeticaoDoMesAnterior";

        public static List<string> Valores
        {
            get
            {
                // Built fresh on every read, so callers cannot alter the stored options.
                var lista = new List<string>();
                lista.Add(ProporcionalAosSalarios);
                lista.Add(RepeticaoDoMesAnterior);
                return lista;
            }
        }
    }
}
