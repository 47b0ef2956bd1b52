/*
 * Crop names used in moisture tests, in upper case. Nomes returns all twelve in alphabetical order
 * rather than declaration order. Sinonimo reduces a free-form product description to one of these
 * names, or to null.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NomesDeProdutosNaDeterminacaoDeUmidade
    {
        public const string Soja = "SOJA";
        public const string Milho = "MILHO";
        public const string Arroz = "ARROZ";
        public const string Feijao = "FEIJÃO";
        public const string Sorgo = "SORGO";
        public const string Trigo = "TRIGO";
        public const string Cevada = "CEVADA";
        public const string Triticale = "TRITICALE";
        public const string AveiaBranca = "AVEIA BRANCA";
        public const string AveiaPreta = "AVEIA PRETA";
        public const string Aveia = "AVEIA";
        public const string Centeio = "CENTEIO";

        public static List<string> Nomes
        {
            get
            {
                List<string> nomes = new List<string>();

                nomes.Add(Arroz);
                nomes.Add(Aveia);
                nomes.Add(AveiaBranca);
                nomes.Add(AveiaPreta);
                nomes.Add(Centeio);
                nomes.Add(Cevada);
                nomes.Add(Feijao);
                nomes.Add(Milho);
                nomes.Add(Soja);
                nomes.Add(Sorgo);
                nomes.Add(Trigo);
                nomes.Add(Triticale);

                return nomes;
            }
        }

        /// <summary>
        /// Trims nome and upper-cases it with the current culture, then returns the first constant
        /// found anywhere in it, so test order decides ties. For example, " milho e soja " becomes
        /// "MILHO E SOJA" and returns SOJA, because Soja is tested first. AVEIA BRANCA and AVEIA
        /// PRETA are tested before the plain AVEIA they contain, so "aveia preta" returns AVEIA
        /// PRETA. "feijao" without the tilde returns null, as does any unmatched text, and a null
        /// nome throws.
        /// </summary>
        public static string Sinonimo(string nome)
        {
            string i = nome.Trim().ToUpper();

            if (i.Contains(Soja)) return Soja;
            else if (i.Contains(Milho)) return Milho;
            else if (i.Contains(Arroz)) return Arroz;
            else if (i.Contains(Feijao)) return Feijao;
            else if (i.Contains(Sorgo)) return Sorgo;
            else if (i.Contains(Trigo)) return Trigo;
            else if (i.Contains(Cevada)) return Cevada;
            else if (i.Contains(Triticale)) return Triticale;
            else if (i.Contains(AveiaBranca)) return AveiaBranca;
            else if (i.Contains(AveiaPreta)) return AveiaPreta;
            else if (i.Contains(Aveia)) return Aveia;
            else if (i.Contains(Centeio)) return Centeio;
            else return null;
        }
    }
}
