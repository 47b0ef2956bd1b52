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
    }
}
