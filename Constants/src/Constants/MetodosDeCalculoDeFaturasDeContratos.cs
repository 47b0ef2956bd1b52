/*
 * Integer codes for contract invoice calculation methods; Valores returns 1 then 2 in a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetodosDeCalculoDeFaturasDeContratos
    {
        public const int PrecoDoContrato = 1;
        public const int ValorDasNotasFiscais = 2;

        public static List<int> Valores => new List<int> { PrecoDoContrato, ValorDasNotasFiscais };
    }
}
