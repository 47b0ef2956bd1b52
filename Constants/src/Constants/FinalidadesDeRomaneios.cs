/*
 * Declares the two cargo-list purpose codes and returns them through Itens as a new list on every
 * read, with Armazenagem first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FinalidadesDeRomaneios
    {
        public const string Armazenagem = "ARMAZENAGEM";
        public const string Entrega = "ENTREGA";

        public static List<string> Itens
        {
            get
            {
                List<string> itens = new List<string>();

                itens.Add(Armazenagem);
                itens.Add(Entrega);

                return itens;
            }
        }
    }
}
