using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    /// <summary>
    /// 
    /// </summary>
    public class BalancoFinanceiroDTO
    {
        /// <summary>
        /// 
        /// </summary>
        public class Balanco
        {
            /// <summary>
            /// Gets or sets the movimentos.
            /// </summary>
            /// <value>The movimentos.</value>
            public List<ItemDeBalanco> Movimentos { get; set; }

            /// <summary>
            /// Gets or sets the sumario.
            /// </summary>
            /// <value>The sumario.</value>
            public ItemDeBalanco Sumario { get; set; }

            /// <summary>
            /// Calculas the saldos finais.
            /// </summary>
            public void CalculaSaldosFinais()
            {
                // Throws if Movimentos is null; an empty list leaves nothing changed. Each item's
                // SaldoFinal is recomputed from its own SaldoInicial, Entradas and Saidas,
                // overwriting whatever was loaded.
                foreach(var movimento in Movimentos)
                {
                    // Must run before CalculaSumario when the summary depends on final balances,
                    // since the summary only sums the inputs and then derives its own final
                    // balance.
                    movimento.CalculaSaldoFinal();
                }
            }

            /// <summary>
            /// Calculas the entradas.
            /// </summary>
            public void CalculaEntradas()
            {
                // Inverse of CalculaSaldosFinais: here SaldoFinal is treated as known and Entradas
                // is derived, so calling both on the same items makes the later call overwrite the
                // value the earlier one produced.
                foreach (var movimento in Movimentos)
                {
                    // Each item's Entradas is overwritten, so any loaded value is lost.
                    movimento.CalculaEntradas();
                }
            }

            /// <summary>
            /// Calculas the sumario.
            /// </summary>
            public void CalculaSumario()
            {
                // Sumario must already be set, or this throws. Sums over an empty Movimentos give
                // zero, so the summary then ends with all balances at zero.
                Sumario.SaldoInicial = Movimentos.Sum(m => m.SaldoInicial);
                Sumario.Entradas = Movimentos.Sum(m => m.Entradas);
                Sumario.Saidas = Movimentos.Sum(m => m.Saidas);
                // The summary's final balance is derived from the summed fields rather than summed
                // directly; both give the same figure because the formula is linear. For example,
                // opening balances 100 and 50, inflows 30 and 0, and outflows 20 and 10 give 150 +
                // 30 - 30 = 150.
                Sumario.CalculaSaldoFinal();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public class ItemDeBalanco
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            /// <value>The identifier.</value>
            public int Id { get; set; }

            /// <summary>
            /// Gets or sets the nome.
            /// </summary>
            /// <value>The nome.</value>
            public string Nome { get; set; }

            /// <summary>
            /// Gets or sets the saldo inicial.
            /// </summary>
            /// <value>The saldo inicial.</value>
            public decimal SaldoInicial { get; set; }

            /// <summary>
            /// Gets or sets the entradas.
            /// </summary>
            /// <value>The entradas.</value>
            public decimal Entradas { get; set; }

            /// <summary>
            /// Gets or sets the saidas.
            /// </summary>
            /// <value>The saidas.</value>
            public decimal Saidas { get; set; }

            /// <summary>
            /// Gets or sets the saldo final.
            /// </summary>
            /// <value>The saldo final.</value>
            public decimal SaldoFinal { get; set; }

            /// <summary>
            /// Calculas the saldo final.
            /// </summary>
            public void CalculaSaldoFinal()
            {
                // Example: SaldoInicial 100, Entradas 40, Saidas 25 gives SaldoFinal 115.
                SaldoFinal = SaldoInicial + Entradas - Saidas;
            }

            /// <summary>
            /// Calculas the entradas.
            /// </summary>
            public void CalculaEntradas()
            {
                // Rearranged form of the final-balance formula. Example: SaldoFinal 115,
                // SaldoInicial 100, Saidas 25 gives Entradas 40.
                Entradas = SaldoFinal - SaldoInicial + Saidas;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public class GeracaoDeCaixa
        {
            /// <summary>
            /// Gets or sets the grupos.
            /// </summary>
            /// <value>The grupos.</value>
            public List<GrupoDeGeracaoDeCaixa> Grupos { get; set; }

            /// <summary>
            /// Gets or sets the resultado.
            /// </summary>
            /// <value>The resultado.</value>
            public ItemDeGeracaoDeCaixa Resultado { get; set; }

            /// <summary>
            /// Calculas the totais dos grupos.
            /// </summary>
            public void CalculaTotaisDosGrupos()
            {
                // Throws if Grupos is null. Group totals must be filled in before CalculaResultado
                // reads them.
                foreach(var grupo in Grupos)
                {
                    // Overwrites each group's Valor with the sum of its items; an empty item list
                    // yields zero.
                    grupo.Calcula();
                }
            }

            /// <summary>
            /// Calculas the resultado.
            /// </summary>
            public void CalculaResultado()
            {
                // Needs at least two groups or it throws; the first group's total minus the
                // second's becomes the result, and any further groups are ignored. For example,
                // 500 and 320 give 180. Resultado must not be null.
                Resultado.Valor = Grupos[0].Valor - Grupos[1].Valor;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public class GrupoDeGeracaoDeCaixa
        {
            /// <summary>
            /// Gets or sets the nome.
            /// </summary>
            /// <value>The nome.</value>
            public string Nome { get; set; }

            /// <summary>
            /// Gets or sets the natureza.
            /// </summary>
            /// <value>The natureza.</value>
            public string Natureza { get; set; }

            /// <summary>
            /// Gets or sets the valor.
            /// </summary>
            /// <value>The valor.</value>
            public decimal Valor { get; set; }

            /// <summary>
            /// Gets or sets the itens.
            /// </summary>
            /// <value>The itens.</value>
            public List<ItemDeGeracaoDeCaixa> Itens { get; set; }

            /// <summary>
            /// Calculas this instance.
            /// </summary>
            public void Calcula()
            {
                // Throws if Itens is null.
                Valor = Itens.Sum(i => i.Valor);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public class ItemDeGeracaoDeCaixa
        {
            /// <summary>
            /// Gets or sets the natureza.
            /// </summary>
            /// <value>The natureza.</value>
            public string Natureza { get; set; }

            /// <summary>
            /// Gets or sets the identifier grupo.
            /// </summary>
            /// <value>The identifier grupo.</value>
            public int IdGrupo { get; set; }

            /// <summary>
            /// Gets or sets the nome.
            /// </summary>
            /// <value>The nome.</value>
            public string Nome { get; set; }

            /// <summary>
            /// Gets or sets the valor.
            /// </summary>
            /// <value>The valor.</value>
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Gets or sets the contas correntes.
        /// </summary>
        /// <value>The contas correntes.</value>
        public Balanco ContasCorrentes { get; set; }

        /// <summary>
        /// Gets or sets the geracao de caixa por conta contabil.
        /// </summary>
        /// <value>The geracao de caixa por conta contabil.</value>
        public GeracaoDeCaixa GeracaoDeCaixaPorContaContabil { get; set; }

        /// <summary>
        /// Gets or sets the contas a receber.
        /// </summary>
        /// <value>The contas a receber.</value>
        public Balanco ContasAReceber { get; set; }

        /// <summary>
        /// Gets or sets the contas a pagar.
        /// </summary>
        /// <value>The contas a pagar.</value>
        public Balanco ContasAPagar { get; set; }

        /// <summary>
        /// Calculas this instance.
        /// </summary>
        public void Calcula()
        {
            // Final balances must be computed before the summary, which sums the item fields.
            ContasCorrentes.CalculaSaldosFinais();
            ContasCorrentes.CalculaSumario();

            // Group totals must be computed before the result is taken from the first two groups.
            GeracaoDeCaixaPorContaContabil.CalculaTotaisDosGrupos();
            GeracaoDeCaixaPorContaContabil.CalculaResultado();

            // Final balances must be computed before the summary, as for the other two balances.
            ContasAReceber.CalculaSaldosFinais();
            ContasAReceber.CalculaSumario();

            // Every section used here must be non-null, or Calcula throws at that point and leaves
            // the later sections uncalculated.
            ContasAPagar.CalculaSaldosFinais();
            ContasAPagar.CalculaSumario();
        }
    }
}
