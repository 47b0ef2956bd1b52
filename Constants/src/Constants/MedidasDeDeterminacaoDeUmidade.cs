/*
 * Moisture-test measure names and, through Sinonimos, the upper-case spellings each may take in
 * incoming text.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MedidasDeDeterminacaoDeUmidade
    {
        public const string Umidade = "Umidade";
        public const string Impurezas = "Impurezas";
        public const string PesoHectolitrico = "Peso Hectolítrico";
        public const string Avariados = "Avariados";

        /// <summary>
        /// Matches nome exactly and case-sensitively against the four constants and returns a new
        /// list of aliases. For "Peso Hectolítrico" it gives six: the name with and without the
        /// accent, plus four abbreviated forms. Any other input, including an upper-case name or
        /// null, matches no case and yields an empty list rather than an error.
        /// </summary>
        public static List<string> Sinonimos(string nome)
        {
            List<string> sinonimos = new List<string>();

            switch (nome)
            {
                case Umidade:
                    sinonimos.Add("UMIDADE");
                    break;
                case Impurezas:
                    sinonimos.Add("IMPUREZA");
                    sinonimos.Add("IMPUREZAS");
                    break;
                case PesoHectolitrico:
                    sinonimos.Add("PESO HECTOLÍTRICO");
                    sinonimos.Add("PESO HECTOLITRICO");
                    sinonimos.Add("PH");
                    sinonimos.Add("P.H.");
                    sinonimos.Add("P. H.");
                    sinonimos.Add("P H");
                    break;
                case Avariados:
                    sinonimos.Add("AVARIADO");
                    sinonimos.Add("AVARIADOS");
                    break;
            }

            return sinonimos;
        }
    }
}
