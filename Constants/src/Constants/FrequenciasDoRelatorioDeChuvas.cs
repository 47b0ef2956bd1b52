/*
 * Two rain-report frequencies, which Itens returns as a new two-item list on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FrequenciasDoRelatorioDeChuvas
    {
        public const string Diaria = "Diária";
        public const string Mensal = "Mensal";
        public static List<string> Itens { get { return new List<string>() { Diaria, Mensal }; } }
    }
}
