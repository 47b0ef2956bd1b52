using System;
using System.Globalization;

namespace Infra.TypeExtension
{
    public static class MyDecimal
    {
        /// <summary>
        /// Convert.ToDecimal in the current culture: null gives 0, text that is not a number
        /// throws.
        /// </summary>
        public static decimal ToDecimal(object valor)
        {
            return Convert.ToDecimal(valor, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Cuts the value to the given number of decimals without rounding: 1.239 gives 1.23.
        /// </summary>
        public static decimal Truncate(this decimal valor, int casas)
        {
            var fator = (decimal)Math.Pow(10, casas);
            return Math.Truncate(valor * fator) / fator;
        }
    }
}
