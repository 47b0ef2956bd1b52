/*
 * Labels cost centers as productive or not. Tipos returns a new list on every read, with
 * NaoProdutivo first, so callers may change it freely.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeCentrosDeCustos
    {

        public const string NaoProdutivo = "Não Produtivo";
        public const string Produtivo = "Produtivo";

        public static List<string> Tipos
        {
            get
            {
                return new List<string>() { NaoProdutivo, Produtivo };
            }
        }
    }
}
