/*
 * Holds the amortization frequency labels as string constants and maps each label to a length in
 * days or a count of months. Callers pass one of these constants to the lookups, and any other
 * string, including null, falls to the default case and yields 0.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FrequenciasDeAmortizacao
    {
        public const string Mensal = "Mensal";
        public const string Bimestral = "Bimestral";
        public const string Trimestral = "Trimestral";
        public const string Semestral = "Semestral";
        public const string Anual = "Anual";

        /// <summary>
        /// Builds a new list on every read, in declaration order, so a caller that changes it does
        /// not affect later reads.
        /// </summary>
        public static List<string> Itens
        {
            get
            {
                List<string> itens = new List<string>();

                itens.Add(Mensal);
                itens.Add(Bimestral);
                itens.Add(Trimestral);
                itens.Add(Semestral);
                itens.Add(Anual);

                return itens;
            }
        }

        /// <summary>
        /// Months count as 30 days each, so Semestral gives 180, but Anual gives 365 rather than
        /// 360.
        /// </summary>
        public static int FrequenciaEmDias(string frequencia)
        {
            switch (frequencia)
            {
                case Mensal: return 30;
                case Bimestral: return 60;
                case Trimestral: return 90;
                case Semestral: return 180;
                case Anual: return 365;
                default: return 0;
            }
        }

        public static int FrequenciaEmMeses(string frequencia)
        {
            switch (frequencia)
            {
                case Mensal: return 1;
                case Bimestral: return 2;
                case Trimestral: return 3;
                case Semestral: return 6;
                case Anual: return 12;
                default: return 0;
            }
        }
    }
}
