/*
 * Holds the 47-digit numeric line of a boleto and reads its fields from fixed positions. An
 * instance comes from typed text or from a CodigoDeBarrasDeBoleto. Typed text must leave exactly
 * 47 digits once other characters are stripped. From a barcode, the line is rebuilt with a
 * modulo-10 check digit for each of the first three fields. The free field and the barcode are
 * derived back through CodigoDeBarrasDeBoleto.
 */
using System;
using Infra.TypeExtension;
using Infra.Service;

namespace Domain.type
{
    public class RepresentacaoNumericaDeBoleto
    {
        /// <summary>
        /// The setter does no checking. Only the string constructor enforces 47 digits, so a
        /// shorter value assigned here makes the Substring getters throw.
        /// </summary>
        public string Representacao { get; set; }
        /// <summary>
        /// Every getter returns zero (the free field null) when Representacao is null or empty, so a
        /// default-constructed instance reads as all zeros instead of throwing.
        /// </summary>
        public int CodigoDoBancoFavorecido { get { return string.IsNullOrEmpty( Representacao) ? 0 : Representacao.Substring(0, 3).ToInt(); } }
        public int CodigoDaMoeda { get { return string.IsNullOrEmpty( Representacao) ? 0 : Representacao.Substring(3, 1).ToInt(); } }
        /// <summary>
        /// The layout is bank 0-2, currency 3, three free-field blocks each followed by its check
        /// digit (ending at 31), the general check digit at 32, the due-date factor 33-36 and the
        /// value 37-46.
        /// </summary>
        public int DigitoVerificador { get { return string.IsNullOrEmpty(Representacao) ? 0 : Representacao.Substring(32, 1).ToInt(); } }
        public int FatorDeVencimento { get { return string.IsNullOrEmpty(Representacao) ? 0 : Representacao.Substring(33, 4).ToInt(); } }
        public decimal Valor 
        { 
            get 
            {
                if (string.IsNullOrEmpty(Representacao)) return decimal.Zero;
                // The value is the last ten digits, in cents: "0000012345" gives 12345, which
                // becomes 123.45.
                int valorEmCentavos = Representacao.Substring(37, 10).ToInt();
                return decimal.Round(valorEmCentavos / new decimal(100), 2);
            } 
        }
        public string CampoLivre { get { return string.IsNullOrEmpty(Representacao) ? null : new CodigoDeBarrasDeBoleto(this).CampoLivre; } }
        public string CodigoDeBarras 
        {
            get
            {
                // Any exception while building the barcode comes back as null instead of
                // propagating.
                try
                {
                    return new CodigoDeBarrasDeBoleto(this).Codigo;
                }
                catch
                {
                    return null;
                }
            }
        }

        public RepresentacaoNumericaDeBoleto(){}

        public RepresentacaoNumericaDeBoleto(string representacao)
        {
            if (representacao == null)
                throw new Exception("Representação numérica do código de barras nula!");
            if (representacao.Length == 0)
                throw new Exception("Representação numérica do código de barras vazia!");

            // Stripping first lets formatted input with dots and spaces pass. Only the remaining
            // digits are counted against 47.
            string numericos = representacao.RemoveNonNumericChars();
            if (numericos.Length != 47)
                throw new Exception("Tamanho da representação numérica do código de barras diferente do padrão!");
            if (!numericos.IsNumeric())
                throw new Exception("Representação do código de barras não numérica!");

            this.Representacao = numericos;
        }

        public RepresentacaoNumericaDeBoleto(CodigoDeBarrasDeBoleto codigoDeBarras)
        {
            if (codigoDeBarras == null)
                throw new Exception("Código de barras nulo!");

            var codigoDoBancoFavorecido = codigoDeBarras.CodigoDoBancoFavorecido.ToString("000");
            var codigoDaMoeda = codigoDeBarras.CodigoDaMoeda.ToString("0");
            var fatorDeVencimento = codigoDeBarras.FatorDeVencimento.ToString("0000");
            // This gives ten digits only under a culture whose decimal separator is a comma:
            // 123.45 becomes "00000123,45", then "0000012345".
            var valorEmCentavos = codigoDeBarras.Valor.ToString("00000000.00").Replace(",", "");

            //PARTE 1 - Código do favorecido + Código da Moeda + 5 primeiras posições do campo livre
            var parte1SemDV = codigoDoBancoFavorecido + codigoDaMoeda + codigoDeBarras.CampoLivre.Substring(0, 5);
            // These take free-field characters 5-14 and 15-24, so CampoLivre needs at least 25
            // characters.
            var parte2 = codigoDeBarras.CampoLivre.Substring(5, 10);
            var parte3 = codigoDeBarras.CampoLivre.Substring(15, 10);
            // The barcode's general check digit is copied as is, not recalculated.
            var dv1 = codigoDeBarras.DigitoVerificador.ToString("0");
            var parte4 = fatorDeVencimento + valorEmCentavos;

            var calculadorDV = new CalculadorDeDigitoVerificador();
            var DVParte1 = calculadorDV.CalculaDVModulo10(parte1SemDV).ToString("0");
            var DVParte2 = calculadorDV.CalculaDVModulo10(parte2).ToString("0");
            var DVParte3 = calculadorDV.CalculaDVModulo10(parte3).ToString("0");
            
            // The lengths add up to 3+1+5+1 + 10+1 + 10+1 + 1 + 4+10 = 47, matching the positions
            // the getters read.
            this.Representacao = parte1SemDV + DVParte1 + parte2 + DVParte2 + parte3 + DVParte3 + dv1 + parte4;
        }
    }
}
