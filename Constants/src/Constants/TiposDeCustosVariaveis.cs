/*
 * Labels variable-cost kinds, including an explicit NENHUM choice. Tipos returns a new list of all
 * three, NENHUM first, on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeCustosVariaveis
    {
        public const string Nenhum = "NENHUM";
        public const string Insumo = "INSUMO";
        public const string Servico = "SERVIÇO";

        public static List<string> Tipos
        {
            get
            {
                return new List<string>() { Nenhum, Insumo, Servico };
            }
        }
    }
}
