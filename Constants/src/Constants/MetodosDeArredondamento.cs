/*
 * Rounding options, which Valores returns as Nenhum, Meio ponto and Inteiro in a new list on each
 * read. Only the names are held; no rounding is performed here.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetodosDeArredondamento
    {
        public const string Nenhum = "Nenhum";
        public const string MeioPonto = "Meio ponto";
        public const string Inteiro = "Inteiro";

        public static List<string> Valores
        {
            get
            {
                List<string> valores = new List<string>();
                valores.Add(Nenhum);
                valores.Add(MeioPonto);
                valores.Add(Inteiro);
                return valores;
            }
        }
    }
}
