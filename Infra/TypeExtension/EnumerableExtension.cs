using System.Collections.Generic;

namespace Infra.TypeExtension
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// The items' text joined by the separator, ", " when none is given.
        /// </summary>
        public static string ToSeparatedString<T>(this IEnumerable<T> lista, string separador = ", ")
        {
            return lista.FromList(separador);
        }
    }
}
