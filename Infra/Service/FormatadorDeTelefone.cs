using Infra.TypeExtension;

namespace Infra.Service
{
    /// <summary>
    /// Writes a Brazilian phone number with area code and dash.
    /// </summary>
    public class FormatadorDeTelefone
    {
        /// <summary>
        /// "1133334444" gives "(11) 3333-4444", "11933334444" gives "(11) 93333-4444", and 8 or 9
        /// digits without area code give "3333-4444" or "93333-4444". Punctuation in the input is
        /// ignored; any other value is returned unchanged.
        /// </summary>
        public string Formata(string telefone)
        {
            var digitos = telefone.RemoveNonNumericChars();
            switch (digitos?.Length)
            {
                case 8: return digitos.Formatted("####-####");
                case 9: return digitos.Formatted("#####-####");
                case 10: return digitos.Formatted("(##) ####-####");
                case 11: return digitos.Formatted("(##) #####-####");
                default: return telefone;
            }
        }
    }
}
