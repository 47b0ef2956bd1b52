using System.Linq;
using Infra.TypeExtension;

namespace Infra.Service
{
    public static class ValidadorDeCpf
    {
        /// <summary>
        /// True when the CPF has 11 digits (punctuation ignored), not all equal, and both check
        /// digits match the modulo 11 rule.
        /// </summary>
        public static bool Valida(string cpf)
        {
            var digitos = cpf.RemoveNonNumericChars();
            if (digitos == null || digitos.Length != 11 || digitos.Distinct().Count() == 1) return false;
            return DigitoVerificador(digitos, 9) == digitos[9] - '0'
                && DigitoVerificador(digitos, 10) == digitos[10] - '0';
        }

        private static int DigitoVerificador(string digitos, int quantidade)
        {
            int soma = 0;
            for (int i = 0; i < quantidade; i++) soma += (digitos[i] - '0') * (quantidade + 1 - i);
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
