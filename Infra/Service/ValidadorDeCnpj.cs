using System.Linq;
using Infra.TypeExtension;

namespace Infra.Service
{
    public static class ValidadorDeCnpj
    {
        /// <summary>
        /// True when the CNPJ has 14 digits (punctuation ignored), not all equal, and both check
        /// digits match the modulo 11 rule.
        /// </summary>
        public static bool Valida(string cnpj)
        {
            var digitos = cnpj.RemoveNonNumericChars();
            if (digitos == null || digitos.Length != 14 || digitos.Distinct().Count() == 1) return false;
            int[] pesos = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            return DigitoVerificador(digitos, 12, pesos.Skip(1).ToArray()) == digitos[12] - '0'
                && DigitoVerificador(digitos, 13, pesos) == digitos[13] - '0';
        }

        private static int DigitoVerificador(string digitos, int quantidade, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < quantidade; i++) soma += (digitos[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
