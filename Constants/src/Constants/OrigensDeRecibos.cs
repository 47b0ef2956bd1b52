/*
 * Defines the three origin labels a receipt can have and returns them through Origens as a list in
 * declaration order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OrigensDeRecibos
    {
        public const string MovimentacaoFinanceira = "Movimentação Financeira";
        public const string ContaAPagar = "Conta a Pagar";
        public const string ContaAReceber = "Conta a Receber";

        public static List<string> Origens
        {
            get
            {
                // A new list is built per read, so changes made by one caller are not seen by the
                // next.
                List<string> OrigensdeRecibos = new List<string> { MovimentacaoFinanceira, ContaAPagar, ContaAReceber };
                return OrigensdeRecibos;
            }
        }
    }
}
