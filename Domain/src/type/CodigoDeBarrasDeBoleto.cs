using System;
using System.Globalization;
using Infra.TypeExtension;

namespace Domain.type
{
    /// <summary>
    /// The 44-digit bar code of a bank slip (boleto): bank (3), currency (1), general check digit
    /// (1), due factor (4), amount in cents (10) and the bank's free field (25). It is rebuilt from
    /// the 47-digit typed line, whose field check digits are dropped.
    /// </summary>
    public class CodigoDeBarrasDeBoleto
    {
        public string Codigo { get; }

        public int CodigoDoBancoFavorecido => Codigo.Substring(0, 3).ToInt();
        public int CodigoDaMoeda => Codigo.Substring(3, 1).ToInt();
        public int DigitoVerificador => Codigo.Substring(4, 1).ToInt();
        public int FatorDeVencimento => Codigo.Substring(5, 4).ToInt();
        public decimal Valor => decimal.Parse(Codigo.Substring(9, 10), CultureInfo.InvariantCulture) / 100M;
        public string CampoLivre => Codigo.Substring(19, 25);

        /// <summary>
        /// Typed line layout: bank+currency (4), free field 1-5 (5), DV (1), free field 6-15 (10),
        /// DV (1), free field 16-25 (10), DV (1), general DV (1), due factor (4), amount (10).
        /// </summary>
        public CodigoDeBarrasDeBoleto(RepresentacaoNumericaDeBoleto representacao)
        {
            if (representacao == null || string.IsNullOrEmpty(representacao.Representacao))
                throw new Exception("Representação numérica do código de barras não informada!");

            var linha = representacao.Representacao;
            var campoLivre = linha.Substring(4, 5) + linha.Substring(10, 10) + linha.Substring(21, 10);
            Codigo = linha.Substring(0, 4) + linha.Substring(32, 1) + linha.Substring(33, 14) + campoLivre;
        }
    }
}
