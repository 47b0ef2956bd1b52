using System;
using System.Globalization;

namespace Infra.TypeExtension
{
    /// <summary>
    /// Integer views of a value held as object, e.g. a system setting's text.
    /// </summary>
    public static class MyInteger
    {
        /// <summary>
        /// Convert.ToInt32 in the current culture: null gives 0, text that is not an integer
        /// throws.
        /// </summary>
        public static int ToInt(object valor)
        {
            return Convert.ToInt32(valor, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Null or blank text gives null; anything else as ToInt.
        /// </summary>
        public static int? ToNulableInt(object valor)
        {
            if (valor == null || (valor is string texto && string.IsNullOrWhiteSpace(texto))) return null;
            return ToInt(valor);
        }
    }
}
