/*
 * Defines the supplier bank account type labels, checking, savings and salary; Tipos returns a new
 * list with them in that order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeContasCorrentesDeFornecedores
    {
        public const string Corrente = "Corrente";

        public const string Poupanca = "Poupança";

        public const string Salario = "Salário";

        public static List<string> Tipos
        {
            get
            {
                return new List<string> { Corrente, Poupanca, Salario };
            }
        }
    }
}
