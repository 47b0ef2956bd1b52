/*
 * Defines the two budget scope labels, by business unit and by cost centre. Abrangencias returns
 * them in a new list on each read, so callers may change it freely.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class AbrangenciasDeOrcamentos
    {
        public const string PorUnidadeDeNegocio = "Por unidade de negócio";
        public const string PorCentroDeCusto = "Por centro de custo";

        public static List<string> Abrangencias { get { return new List<string>() { AbrangenciasDeOrcamentos.PorUnidadeDeNegocio, AbrangenciasDeOrcamentos.PorCentroDeCusto }; } }
    }
}
