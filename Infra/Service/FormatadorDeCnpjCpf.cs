using Infra.TypeExtension;

namespace Infra.Service
{
    /// <summary>
    /// Writes a CNPJ or CPF with its punctuation.
    /// </summary>
    public class FormatadorDeCnpjCpf
    {
        /// <summary>
        /// 14 digits as 12.345.678/0001-90 and 11 digits as 123.456.789-09, punctuation in the
        /// input ignored; any other value is returned unchanged.
        /// </summary>
        public string Formata(string cnpjCpf)
        {
            var digitos = cnpjCpf.RemoveNonNumericChars();
            if (digitos?.Length == 14) return digitos.Formatted("##.###.###/####-##");
            if (digitos?.Length == 11) return digitos.Formatted("###.###.###-##");
            return cnpjCpf;
        }
    }
}
