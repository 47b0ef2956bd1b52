/*
 * Labels Cordilheira batch periods, Diario and Mensal. Tipos builds its list once, on first read,
 * then hands every caller that same cached instance, so changes made through it persist for later
 * reads.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeLotesDoCordilheira
    {
        public const string Diario = "Diário";
        public const string Mensal = "Mensal";

        private static List<string> tipos;
        public static List<string> Tipos
        {
            get
            {
                if (tipos == null)
                {
                    tipos = new List<string>();
                    tipos.Add(Diario);
                    tipos.Add(Mensal);
                }
                return tipos;
            }
        }
    }
}
