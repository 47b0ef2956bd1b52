/*
 * Lists the stock classes as display strings; Classes returns a new list on each call, ending with
 * NaoEspecificada.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class ClassesDeEstoque
    {
        public const string DefensivosAgricolas = "Defensivos Agrícolas";

        public const string Fertilizantes = "Fertilizantes";

        public const string NaoEspecificada = "Não Especificada";

        public static List<string> Classes => new List<string> { DefensivosAgricolas, Fertilizantes, NaoEspecificada };
    }
}
