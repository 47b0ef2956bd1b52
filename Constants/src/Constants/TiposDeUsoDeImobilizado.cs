/*
 * Labels fixed-asset uses as Agricola or Outros. Tipos builds a fresh two-item list on each read,
 * so callers can edit it without affecting one another.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeUsoDeImobilizado
    {
        
        public const string Agricola = "Agrícola";
        public const string Outros = "Outros";

        public static List<string> Tipos
        {
            get
            {
                List<string> tipos = new List<string>();
                tipos.Add(Agricola);
                tipos.Add(Outros);
                return tipos;
            }
        }
    }
}
