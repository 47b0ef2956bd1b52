using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Infra.TypeExtension
{
    /// <summary>
    /// Conversions, cuts and checks on text. Numbers follow the current culture; dates go through
    /// MyDate. A null receiver stays null for the cutting helpers.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// int.Parse: null, blank or non-numeric text throws.
        /// </summary>
        public static int ToInt(this string valor)
        {
            return int.Parse(valor, NumberStyles.Integer, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Null or blank gives null; other text must be an integer.
        /// </summary>
        public static int? ToNulableInt(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor)) return null;
            return valor.ToInt();
        }

        public static int? ToNullableInt(this string valor) => valor.ToNulableInt();

        /// <summary>
        /// The digits of the text as a number, so "12345-" gives 12345; no digits give 0.
        /// </summary>
        public static long ToLong(this string valor)
        {
            var digitos = valor.RemoveNonNumericChars();
            return string.IsNullOrEmpty(digitos) ? 0L : long.Parse(digitos, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// decimal.Parse in the current culture: null, blank or non-numeric text throws.
        /// </summary>
        public static decimal ToDecimal(this string valor)
        {
            return decimal.Parse(valor, NumberStyles.Number, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// "true", "1", "S" and "SIM" (any case, trimmed) are true; anything else, null included,
        /// is false.
        /// </summary>
        public static bool ToBool(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor)) return false;
            var texto = valor.Trim();
            if (bool.TryParse(texto, out bool resultado)) return resultado;
            texto = texto.ToUpperInvariant();
            return texto == "1" || texto == "S" || texto == "SIM";
        }

        /// <summary>
        /// A date written as dd/MM/yyyy (optionally with time), ddMMyyyy or ISO; null when the
        /// text is blank or not a date.
        /// </summary>
        public static DateTime? ToDateTime(this string valor)
        {
            return MyDate.FromString(valor);
        }

        /// <summary>
        /// The text read with exactly the given format; null when it does not match.
        /// </summary>
        public static DateTime? ToDateTime(this string valor, string formato)
        {
            if (string.IsNullOrWhiteSpace(valor)) return null;
            return DateTime.TryParseExact(valor.Trim(), formato, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data)
                ? data
                : null;
        }

        /// <summary>
        /// Same reading as ToDateTime, with DateTime.MinValue for text that is not a date.
        /// </summary>
        public static DateTime FormatAndParse(this string valor)
        {
            return MyDate.FormatAndParse(valor);
        }

        /// <summary>
        /// Comma-separated integers: "1, 2,3" gives [1, 2, 3]; null or blank gives an empty list.
        /// A piece that is not an integer throws.
        /// </summary>
        public static List<int> ToIntList(this string valor)
        {
            return valor.ToList().Select(item => item.ToInt()).ToList();
        }

        /// <summary>
        /// Comma-separated pieces, trimmed, empty ones left out; null or blank gives an empty list.
        /// </summary>
        public static List<string> ToList(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor)) return new List<string>();
            return valor.Split(',')
                .Select(item => item.Trim())
                .Where(item => item.Length > 0)
                .ToList();
        }

        /// <summary>
        /// The text cut into consecutive pieces of at most tamanho characters: "abcde" with 2
        /// gives ["ab", "cd", "e"]; null or empty gives an empty list.
        /// </summary>
        public static List<string> ToList(this string valor, int tamanho)
        {
            var pedacos = new List<string>();
            for (int i = 0; valor != null && i < valor.Length; i += tamanho)
                pedacos.Add(valor.Substring(i, Math.Min(tamanho, valor.Length - i)));
            return pedacos;
        }

        /// <summary>
        /// At most the first tamanho characters; shorter text is returned as it is.
        /// </summary>
        public static string Truncate(this string valor, int tamanho)
        {
            if (valor == null || valor.Length <= tamanho) return valor;
            return valor.Substring(0, tamanho);
        }

        public static string LimitLength(this string valor, int tamanho) => valor.Truncate(tamanho);

        public static string Left(this string valor, int tamanho) => valor.Truncate(tamanho);

        /// <summary>
        /// At most the last tamanho characters: "1234-5".Right(1) gives "5".
        /// </summary>
        public static string Right(this string valor, int tamanho)
        {
            if (valor == null || valor.Length <= tamanho) return valor;
            return valor.Substring(valor.Length - tamanho);
        }

        /// <summary>
        /// The text without its last tamanho characters: "1234-5".RemoveRight(1) gives "1234-".
        /// </summary>
        public static string RemoveRight(this string valor, int tamanho)
        {
            if (valor == null) return null;
            return valor.Length <= tamanho ? string.Empty : valor.Substring(0, valor.Length - tamanho);
        }

        /// <summary>
        /// Only the digits: "12.345.678/0001-90" gives "12345678000190".
        /// </summary>
        public static string RemoveNonNumericChars(this string valor)
        {
            if (valor == null) return null;
            return new string(valor.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// True for non-empty text made only of the digits 0 to 9.
        /// </summary>
        public static bool IsNumeric(this string valor)
        {
            return !string.IsNullOrEmpty(valor) && valor.All(c => c >= '0' && c <= '9');
        }

        public static bool IsNumber(this string valor) => valor.IsNumeric();

        public static bool IsInt(this string valor)
        {
            return int.TryParse(valor, NumberStyles.Integer, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// True when the text reads as a number in the current culture.
        /// </summary>
        public static bool IsDecimal(this string valor)
        {
            return decimal.TryParse(valor, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// Fills each '#' of the mask with the next character: "12345678000190" with
        /// "##.###.###/####-##" gives "12.345.678/0001-90". Text whose length is not the number of
        /// '#' in the mask is returned unchanged.
        /// </summary>
        public static string Formatted(this string valor, string mascara)
        {
            if (string.IsNullOrEmpty(valor) || valor.Length != mascara.Count(c => c == '#')) return valor;
            var resultado = new StringBuilder(mascara.Length);
            int posicao = 0;
            foreach (char c in mascara)
                resultado.Append(c == '#' ? valor[posicao++] : c);
            return resultado.ToString();
        }

        /// <summary>
        /// The text as the given encoding's bytes read back through the system's default encoding,
        /// so that ToMemoryStream writes those bytes.
        /// </summary>
        public static string ChangeEncodingTo(this string valor, Encoding codificacao)
        {
            if (valor == null) return null;
            return Encoding.Default.GetString(codificacao.GetBytes(valor));
        }

        /// <summary>
        /// A stream at position 0 over the text's bytes in the system's default encoding.
        /// </summary>
        public static MemoryStream ToMemoryStream(this string valor)
        {
            return new MemoryStream(Encoding.Default.GetBytes(valor ?? string.Empty));
        }
    }
}
