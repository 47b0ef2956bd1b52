/*
 * Names the three purchase requisition approval actions; Acoes returns a new list on each read, so
 * callers may change it freely.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class AcoesDeAprovacaoDeRequisicaoDeCompra
    {
        public const string Aprovar = "Aprovar";
        public const string Reprovar = "Reprovar";
        public const string SolicitarProvidencias = "SolicitarProvidencias";

        public static List<string> Acoes
        {
            get
            {
                return new List<string> { Aprovar, Reprovar, SolicitarProvidencias };
            }
        }
    }
}
