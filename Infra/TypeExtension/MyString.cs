using System.Collections.Generic;
using System.Linq;

namespace Infra.TypeExtension
{
    /// <summary>
    /// Joining lists into text and repeating text.
    /// </summary>
    public static class MyString
    {
        /// <summary>
        /// The items' text joined by the separator: ["a", "b"] with ", " gives "a, b"; null gives
        /// an empty string.
        /// </summary>
        public static string FromList<T>(this IEnumerable<T> lista, string separador)
        {
            return lista == null ? string.Empty : string.Join(separador, lista);
        }

        public static string FromArray<T>(T[] lista, string separador) => FromList(lista, separador);

        /// <summary>
        /// The text repeated the given number of times; zero or a negative count gives an empty
        /// string.
        /// </summary>
        public static string Repeat(int vezes, string texto)
        {
            return vezes <= 0 ? string.Empty : string.Concat(Enumerable.Repeat(texto, vezes));
        }
    }
}
