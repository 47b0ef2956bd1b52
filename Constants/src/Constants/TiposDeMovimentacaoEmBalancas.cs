/*
 * Labels scale movement kinds: reception, dispatch, both combined, and standalone weighing. Tipos
 * builds a new four-entry list on each read. RecepcaoExpedicao is its own value,
 * "Recepção/Expedição", and does not combine the other two.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeMovimentacaoEmBalancas
    {

        public const string Recepcao = "Recepção";
        public const string Expedicao = "Expedição";
        public const string RecepcaoExpedicao = "Recepção/Expedição";
        public const string PesagemAvulsa = "Pesagem avulsa";

        public static List<string> Tipos
        {
            get
            {
                List<string> tipos = new List<string>()
                {
                    Recepcao,
                    Expedicao,
                    RecepcaoExpedicao,
                    PesagemAvulsa
                };
                return tipos;
            }
        }
    }
}
