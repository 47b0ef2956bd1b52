/*
 * Holds the eight payroll category labels and exposes them through Categorias, which builds the
 * list on its first read and returns that same instance afterwards.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Categorias de folha de pagamento
    /// </summary>
    public class CategoriasDeFolhaDePagamento
    {
        public const string SalarioMensal = "Salário Mensal";
        public const string DecimoTerceiro = "Décimo Terceiro";
        public const string ProLabore = "Pró-labore";
        public const string AdiantamentoSalario = "Adiantamento Salário";
        public const string AdiantamentoDecimoTerceiro = "Adiantamento Décimo Terceiro";
        public const string Ferias = "Férias";
        public const string Rescisao = "Rescisão";
        public const string Autonomos = "Autônomos";

        /// <summary>
        /// Null until Categorias is first read. inicializa fills it once, so additions made by a
        /// caller persist for later callers.
        /// </summary>
        static List<string> categorias;
        public static List<string> Categorias 
        {
            get
            {
                if (categorias == null) inicializa();
                return categorias;
            }
        }

        private static void inicializa()
        {
            // The list order differs from the declaration order: Autonomos comes fourth, right
            // after ProLabore, and consumers see that order.
            categorias = new List<string>();
            categorias.Add(CategoriasDeFolhaDePagamento.SalarioMensal);
            categorias.Add(CategoriasDeFolhaDePagamento.DecimoTerceiro);
            categorias.Add(CategoriasDeFolhaDePagamento.ProLabore);
            categorias.Add(CategoriasDeFolhaDePagamento.Autonomos);
            categorias.Add(CategoriasDeFolhaDePagamento.AdiantamentoSalario);
            categorias.Add(CategoriasDeFolhaDePagamento.AdiantamentoDecimoTerceiro);
            categorias.Add(CategoriasDeFolhaDePagamento.Ferias);
            categorias.Add(CategoriasDeFolhaDePagamento.Rescisao);
        }
    }
}
