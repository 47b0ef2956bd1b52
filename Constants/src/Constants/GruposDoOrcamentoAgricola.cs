/*
 * Agricultural-budget group texts, in upper case without accents. RECEITA LIQUIDA here therefore
 * does not equal the accented income-statement text, while RECEITA BRUTA and RESULTADO OPERACIONAL
 * do. GruposParaRelatorio returns all eight in report order, NENHUM first. Grupos returns five,
 * dropping ReceitaLiquida, MargemDeContribuicao and ResultadoOperacional.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class GruposDoOrcamentoAgricola
    {
        public const string Nenhum = "NENHUM";
        public const string ReceitaBruta = "RECEITA BRUTA";
        public const string Impostos = "IMPOSTOS";
        public const string ReceitaLiquida = "RECEITA LIQUIDA";
        public const string CustosVariaveis = "CUSTOS VARIAVEIS";
        public const string CustosFixos = "CUSTOS FIXOS";
        public const string MargemDeContribuicao = "MARGEM DE CONTRIBUICAO";
        public const string ResultadoOperacional = "RESULTADO OPERACIONAL";

        public static List<string> GruposParaRelatorio
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    Nenhum,
                    ReceitaBruta,
                    Impostos,
                    ReceitaLiquida,
                    CustosVariaveis,
                    CustosFixos,
                    MargemDeContribuicao,
                    ResultadoOperacional
                };

                return grupos;
            }
        }

        /// <summary>
        /// A new five-item list on each read, with NENHUM still first.
        /// </summary>
        public static List<string> Grupos
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    Nenhum,
                    ReceitaBruta,
                    Impostos,
                    CustosVariaveis,
                    CustosFixos
                };

                return grupos;
            }
        }
    }
}
