/*
 * Lists the periodicities an obligation can have and splits them into two groups: the
 * daily-increment group (Diaria, Semanal) and the monthly-increment group (the other five).
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class PeriodicidadeDeObrigacao
    {
        public PeriodicidadeDeObrigacao()
        {
        }

        /// <summary>
        /// Initialized once rather than rebuilt per read, so every caller shares the same List
        /// instance and an Add or Remove by one caller changes it for all. Using constants declared
        /// below is valid because const values are fixed at compile time.
        /// </summary>
        public static List<string> Periodicidades { get; } = new List<string> { Diaria, Semanal, Mensal, Bimestral, Trimestral, Semestral, Anual };
        public const string Diaria = "Diária";
        public const string Semanal = "Semanal";
        public const string Mensal = "Mensal";
        public const string Bimestral = "Bimestral";
        public const string Trimestral = "Trimestral";
        public const string Semestral = "Semestral";
        public const string Anual = "Anual";

        /// <summary>
        /// Together the two groups cover all seven periodicities, with none appearing in both.
        /// </summary>
        public static List<string> PeriodicidadesDeIncrementoDiario { get; } = new List<string> { Diaria, Semanal };
        public static List<string> PeriodicidadesDeIncrementoMensal { get; } = new List<string> { Mensal, Bimestral, Trimestral, Semestral, Anual };

    }
}
