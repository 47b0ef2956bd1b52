/*
 * Frequency texts, with Itens returning eight of them in the order they are added. The values mix
 * accented words with a joined, identifier-style text, so lookups must match the exact characters.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class Frequencias
    {
        public const string Diaria = "Diária";
        public const string Semanal = "Semanal";
        public const string Quinzenal = "Quinzenal";
        public const string Mensal = "Mensal";
        public const string MensalTrintaDias = "MensalTrintaDias";
        public const string Bimestral = "Bimestral";
        public const string Trimestral = "Trimestral";
        public const string Semestral = "Semestral";
        public const string Anual = "Anual";

        public static List<string> Itens
        {
            get
            {
                // Built anew on each read; declaring a new constant does not add it here, so it
                // must also be appended.
                List<string> itens = new List<string>();
                itens.Add(Diaria);
                itens.Add(Semanal);
                itens.Add(Quinzenal);
                itens.Add(Mensal);
                itens.Add(Bimestral);
                itens.Add(Trimestral);
                itens.Add(Semestral);
                itens.Add(Anual);
                return itens;
            }
        }
    }
}
