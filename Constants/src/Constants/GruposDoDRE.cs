/*
 * Income-statement group texts, split into lists for assignment, reporting and compatibility
 * checks. Grupos holds the eight groups an item can be assigned to, including NÃO SE APLICA.
 * Subtotal lines such as RECEITA LÍQUIDA, LUCRO BRUTO and RESULTADO appear only in the report and
 * compatibility lists. Every group in Grupos other than NÃO SE APLICA falls in exactly one of
 * GruposDeNaturezaCredora (two entries) or GruposDeNaturezaDevedora (five entries), so a new
 * assignable group should also be placed in one of them. Every getter builds a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class GruposDoDRE
    {
        /// <summary>
        /// Has the same text as the not-applicable group among the income-tax result groups, so the
        /// two compare equal.
        /// </summary>
        public const string NaoSeAplica = "NÃO SE APLICA";
        public const string ReceitaBruta = "RECEITA BRUTA";
        public const string DeducoesDaReceitaBruta = "DEDUÇÕES DA RECEITA BRUTA";
        public const string ReceitaLiquida = "RECEITA LÍQUIDA";
        public const string Custos = "CUSTOS";
        public const string CPV = "CUSTOS DOS PRODUTOS VENDIDOS";
        public const string LucroBruto = "LUCRO BRUTO";
        public const string Despesas = "DESPESAS";
        public const string Ebitda = "EBITDA";
        public const string JurosIrDepreciacoes = "JUROS, IR, DEPRECIAÇÕES";
        public const string ResultadoOperacional = "RESULTADO OPERACIONAL";
        public const string ReceitasNaoOperacionais = "RECEITAS NÃO OPERACIONAIS";
        public const string DespesasNaoOperacionais = "DESPESAS NÃO OPERACIONAIS";
        public const string Resultado = "RESULTADO";
        public const string TotalDosCustosEDespesas = "TOTAL DOS CUSTOS E DESPESAS";
        public static List<string> Grupos
        { 
            get
            {
                List<string> grupos = new List<string>()
                {
                    NaoSeAplica,
                    ReceitaBruta,
                    DeducoesDaReceitaBruta,
                    Custos,
                    CPV,
                    Despesas,
                    ReceitasNaoOperacionais,
                    DespesasNaoOperacionais,
                };
                return grupos;
            }
        }

        /// <summary>
        /// Thirteen lines in report order, from gross revenue down to the final result. CPV comes
        /// before Custos here, although the other lists put Custos first. Neither NÃO SE APLICA nor
        /// the combined costs-and-expenses total is included.
        /// </summary>
        public static List<string> GruposParaRelatorio
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    ReceitaBruta,
                    DeducoesDaReceitaBruta,
                    ReceitaLiquida,
                    CPV,
                    Custos,
                    LucroBruto,
                    Despesas,
                    Ebitda,
                    JurosIrDepreciacoes,
                    ResultadoOperacional,
                    ReceitasNaoOperacionais,
                    DespesasNaoOperacionais,
                    Resultado
                };

                return grupos;
            }
        }

        /// <summary>
        /// The report list minus Ebitda and JurosIrDepreciacoes, eleven entries in all, with Custos
        /// ahead of CPV.
        /// </summary>
        public static List<string> GruposCompativeisComUnidadesDeNegocio
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    ReceitaBruta,
                    DeducoesDaReceitaBruta,
                    ReceitaLiquida,
                    Custos,
                    CPV,
                    LucroBruto,
                    Despesas,
                    ResultadoOperacional,
                    ReceitasNaoOperacionais,
                    DespesasNaoOperacionais,
                    Resultado
                };

                return grupos;
            }
        }

        /// <summary>
        /// Only costs, expenses and their combined total; TotalDosCustosEDespesas appears in no
        /// other list.
        /// </summary>
        public static List<string> GruposCompativeisComCentrosDeCustos
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    Custos,
                    Despesas,
                    TotalDosCustosEDespesas
                };

                return grupos;
            }
        }

        /// <summary>
        /// Two revenue groups; together with the five debit-nature groups they cover the seven
        /// assignable groups without overlap.
        /// </summary>
        public static List<string> GruposDeNaturezaCredora
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    ReceitaBruta,
                    ReceitasNaoOperacionais
                };

                return grupos;
            }
        }

        public static List<string> GruposDeNaturezaDevedora
        {
            get
            {
                List<string> grupos = new List<string>()
                {
                    DeducoesDaReceitaBruta,
                    Custos,
                    CPV,
                    Despesas,
                    DespesasNaoOperacionais
                };

                return grupos;
            }
        }
    }
}
