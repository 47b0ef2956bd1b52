/*
 * Agricultural cost metrics, which Metricas returns as per-area, per-unit-produced and total
 * values in a new list on each read. The texts are accented sentence-case phrases, and comparisons
 * must match them exactly.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetricasDeCustosAgricolas
    {
        public const string ValorPorUnidadeDeArea = "Valor por unidade de área";
        public const string ValorPorUnidadeProduzida = "Valor por unidade produzida";
        public const string ValorTotal = "Valor total";

        public static List<string> Metricas
        {
            get
            {
                List<string> metricas = new List<string>()
                {
                    ValorPorUnidadeDeArea,
                    ValorPorUnidadeProduzida,
                    ValorTotal
                };

                return metricas;
            }
        }
    }
}
