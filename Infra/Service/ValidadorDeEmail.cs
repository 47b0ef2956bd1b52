using System.Text.RegularExpressions;

namespace Infra.Service
{
    public static class ValidadorDeEmail
    {
        private static readonly Regex formato = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$", RegexOptions.Compiled);

        /// <summary>
        /// True for one address of the form name@domain.tld, surrounding blanks ignored; null,
        /// blank, a second '@' or a domain without a dot are false.
        /// </summary>
        public static bool Valida(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && formato.IsMatch(email.Trim());
        }
    }
}
