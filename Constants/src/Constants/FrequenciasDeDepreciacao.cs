/*
 * Depreciation frequencies, which Frequencias returns as Anual, Mensal, then Não se aplica in a
 * new list on each read. Anual and Mensal have the same text as in Frequencias.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FrequenciasDeDepreciacao
    {
        public const string Anual = "Anual";
        public const string Mensal = "Mensal";
        public const string NaoSeAplica = "Não se aplica";

        public static List<string> Frequencias
        {
            get
            {
                List<string> frequencias = new List<string>();
                frequencias.Add(Anual);
                frequencias.Add(Mensal);
                frequencias.Add(NaoSeAplica);
                return frequencias;
            }
        }
    }
}
