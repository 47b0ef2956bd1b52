/*
 * Labels how fixed assets are contracted: free loan, lease or service provision; Opcoes returns a
 * fresh list with all three on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeContratacaoDeImobilizado
    {
        public const string Comodato = "Comodato";

        public const string Locacao = "Locação";

        public const string PrestacaoDeServico = "Prestação de Serviço";

        public static List<string> Opcoes
        {
            get
            {
                return new List<string> { Comodato, Locacao, PrestacaoDeServico };
            }
        }
    }
}
