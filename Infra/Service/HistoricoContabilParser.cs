using System.Text.RegularExpressions;

namespace Infra.Service
{
    /// <summary>
    /// Removes the instalment and due-date text that is appended to an accounting entry's history
    /// as " PARCELA 1/3 VENCIMENTO 10/05/2024", so it can be appended anew.
    /// </summary>
    public class HistoricoContabilParser
    {
        private static readonly Regex parcela = new Regex(@"\s*\bPARCELA\b(\s+\d+(/\d+)?)?", RegexOptions.IgnoreCase);
        private static readonly Regex vencimento = new Regex(@"\s*\bVENCIMENTO\b(\s+\d{2}/\d{2}/\d{4})?", RegexOptions.IgnoreCase);

        /// <summary>
        /// "ALUGUEL PARCELA 2/3 VENCIMENTO 10/05/2024" gives "ALUGUEL VENCIMENTO 10/05/2024".
        /// </summary>
        public string RemoveParcela(string historico)
        {
            return historico == null ? null : parcela.Replace(historico, string.Empty);
        }

        /// <summary>
        /// "ALUGUEL VENCIMENTO 10/05/2024" gives "ALUGUEL".
        /// </summary>
        public string RemoveVencimento(string historico)
        {
            return historico == null ? null : vencimento.Replace(historico, string.Empty);
        }
    }
}
