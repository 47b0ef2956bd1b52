namespace Constants.Constants
{
    /// <summary>
    /// Constantes/Valores possíveis dos destinos de rateios
    /// </summary>
    public class DestinosDeRateios
    {
        /// <summary>
        /// Integer codes that are stored, so the existing numbers must not be changed.
        /// </summary>
        public const int CentroDeCustos = 1;

        public const int ContratoDeServicos = 2;

    }
}
