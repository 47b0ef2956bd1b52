using System;
using System.Collections.Generic;
using Constants.Constants;

namespace Constants.VO
{
    /// <summary>
    /// The names of the crop seasons offered for choice, written as the MODELO_SAFRAS parameter
    /// says: model 2 by the year of the harvest ("2024"), any other by the two years it spans
    /// ("2023/2024").
    /// </summary>
    public class SafraVO
    {
        private const int AnosAnteriores = 10;

        /// <summary>
        /// The current season first, then the earlier ones.
        /// </summary>
        public static List<string> Nomes(string modelo)
        {
            var nomes = new List<string>();
            int anoAtual = DateTime.Today.Year;
            for (int ano = anoAtual; ano >= anoAtual - AnosAnteriores; ano--)
                nomes.Add(modelo == ModelosSafras.Modelo2 ? ano.ToString() : (ano - 1) + "/" + ano);
            return nomes;
        }
    }
}
