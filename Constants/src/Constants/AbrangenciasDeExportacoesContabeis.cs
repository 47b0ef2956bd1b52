/*
 * Holds the two coded scopes for accounting exports; Abrangencias returns a fresh list of both,
 * with Completa first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class AbrangenciasDeExportacoesContabeis
    {
        public const string Completa = "1";
        public const string PagamentosERecebimentos = "2";

        public static List<string> Abrangencias
        {
            get
            {
                return new List<string> { Completa, PagamentosERecebimentos };
            }
        }
    }
}
