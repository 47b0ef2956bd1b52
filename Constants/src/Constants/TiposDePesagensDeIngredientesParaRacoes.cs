/*
 * Names the four ingredient weighing types for feed rations; Tipos returns a new list ordered
 * medicines, micro, meso, macro.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDePesagensDeIngredientesParaRacoes
    {
        public const string Medicamentos = "Medicamentos";

        public const string Micro = "Micro";

        public const string Meso = "Meso";

        public const string Macro = "Macro";

        public static List<string> Tipos => new List<string> { Medicamentos, Micro, Meso, Macro };
    }
}
