using System.Linq;
using System.Text.RegularExpressions;

namespace Infra.NFe
{
    /// <summary>
    /// Looks for references in an invoice's additional information text.
    /// </summary>
    public class ObservacoesDeNotaFiscalParser
    {
        /// <summary>
        /// True when the number stands in the text on its own, leading zeros allowed: "OS 0123"
        /// and "OS:123." contain 123, "OS 1234" does not. Null text is false.
        /// </summary>
        public bool ContemNumeroDaOrdemDeServico(string observacoes, string numero)
        {
            if (string.IsNullOrEmpty(observacoes) || string.IsNullOrEmpty(numero)) return false;
            var semZeros = numero.TrimStart('0');
            return Regex.IsMatch(observacoes, @"(?<!\d)0*" + Regex.Escape(semZeros.Length == 0 ? "0" : semZeros) + @"(?!\d)");
        }

        /// <summary>
        /// True when the plate appears in the text, ignoring case, blanks and dashes: "abc-1234"
        /// is found in "PLACA ABC 1234". Null text is false.
        /// </summary>
        public bool ContemPlacaDoVeiculo(string observacoes, string placa)
        {
            if (string.IsNullOrEmpty(observacoes) || string.IsNullOrEmpty(placa)) return false;
            return Normaliza(observacoes).Contains(Normaliza(placa));
        }

        private static string Normaliza(string texto)
        {
            return new string(texto.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
        }
    }
}
