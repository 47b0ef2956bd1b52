namespace Infra.Service
{
    public class CalculadorDeDigitoVerificador
    {
        /// <summary>
        /// The modulo 10 check digit of a boleto's typed-line field: from the right the digits are
        /// multiplied by 2, 1, 2, ..., the digits of the products are added up, and the result is
        /// what takes the sum to the next multiple of 10 ("001905009" gives 5).
        /// </summary>
        public int CalculaDVModulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                int produto = (numero[i] - '0') * peso;
                soma += produto / 10 + produto % 10;
                peso = peso == 2 ? 1 : 2;
            }
            return (10 - soma % 10) % 10;
        }
    }
}
