/*
 * Rebuilds the IRPF entries from a given date onward. It reads the accounting entries of the
 * "MovimentacaoFinanceira" and "Adiantamento" kinds, preloads the related financial pools, and
 * keeps only entries that match one of the cases below before calling ContabilizaIRPF on each. It
 * then deletes the stored IRPF entries from that date and saves the new set in one submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.IRPF;
using DataAccess.Context;
using Constants;

namespace BusinessObjects.service
{
    public class GeradorDeLancamentosRetroativosIRPF
    {
        /// <summary>
        /// Every query and the final save go through this single repository instance.
        /// </summary>
        readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Filled on first read and then reused, so accounts changed later in the object's life are
        /// not picked up.
        /// </summary>
        List<int> idsContasContabeisRelacionadasAoCaixa;
        public List<int> IdsContasContabeisRelacionadasAoCaixa
        {
            get
            {
                if (idsContasContabeisRelacionadasAoCaixa != null) return idsContasContabeisRelacionadasAoCaixa;
                var ids = repositorio.ContasCorrentes.ListaContas().
                    Where(c => c.IdContaContabil.HasValue).Select(c => c.IdContaContabil.Value);
                idsContasContabeisRelacionadasAoCaixa = ids.Distinct().ToList();
                return idsContasContabeisRelacionadasAoCaixa;
            }
        }

        /// <summary>
        /// Queries the parameter each time it is read, and gives 0 when no account is configured.
        /// </summary>
        public int IdContaDeAdiantamentosDeClientes
        {
            get
            {
                var conta = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
                return conta?.Id ?? 0;
            }
        }

        public int IdContaDeAdiantamentosAFornecedores
        {
            get
            {
                var conta = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES");
                return conta?.Id ?? 0;
            }
        }

        public bool IsConsiderarCompensacoesDeAdiantamentosAFornecedores
        {
            get
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONSIDERAR_COMPENSACOES_DE_ADIANTAMENTOS_A_FORNECEDORES_NO_IRPF");
            }
        }

        public void GeraLancamentos(DateTime dataInicial)
        {
            var inicio = DateTime.Now;
            var ctx = (System.Data.Linq.DataContext)WorkingUnit.GetDb();
            // Timeout of 1800 seconds, or 30 minutes, for the long queries below.
            ctx.CommandTimeout = 1800;

            var contabeis = repositorio.LancamentosContabeis.Lista(new List<string> { "MovimentacaoFinanceira", "Adiantamento" }, dataInicial);
            repositorio.Associa(contabeis);

            repositorio.MovimentacoesFinanceiras.CarregaPool(dataInicial);
            repositorio.AdiantamentosAFornecedores.CarregaPool(dataInicial);
            repositorio.PagamentosDeTitulos.CarregaPoolPorMovimentacaoFinanceira(dataInicial);
            repositorio.PagamentosDeTitulos.CarregaPoolPorAdiantamentoCompensado(dataInicial);
            repositorio.DebitosDeContasAPagar.CarregaPool();
            repositorio.CreditosDeContasAReceber.CarregaPool();

            var lancamentosIRPF = new List<LancamentoIRPFBO>();

            foreach (var contabil in contabeis)
            {
                var isContasAPagar = contabil.Origem == "ContasAPagar";
                var isCaixa = contabil.IdsContasAcionadas.Intersect(IdsContasContabeisRelacionadasAoCaixa).Any();
                var isAdto = contabil.Origem == "RecebimentoDeTitulo" && contabil.IdsContasAcionadas.Contains(IdContaDeAdiantamentosDeClientes);
                // For example, an entry whose origin is "Adiantamento" that touches no cash-linked
                // or client-advance account is skipped. The exception is when the compensation
                // flag is on and the entry touches the supplier-advance account.
                var isForaDosCasos = !isContasAPagar && !isCaixa && !isAdto;
                if (isForaDosCasos && !(IsConsiderarCompensacoesDeAdiantamentosAFornecedores && contabil.IdsContasAcionadas.Contains(IdContaDeAdiantamentosAFornecedores))) continue;
                var lancamentos = contabil.ContabilizaIRPF();
                // Entries that produce a null result add nothing to the list.
                if (lancamentos == null) continue;
                lancamentosIRPF.AddRange(lancamentos);
            }

            // Deleting from the same start date before saving means that running again replaces
            // the entries instead of duplicating them. Both steps are committed by SubmitChanges.
            repositorio.LancamentosIRPF.ExcluiLancamentosAPartirDe(dataInicial);
            repositorio.LancamentosIRPF.Salva(lancamentosIRPF);
            repositorio.SubmitChanges();
            // Writes the elapsed seconds to the debug output only.
            System.Diagnostics.Debug.WriteLine(string.Format("Tempo total: {0:#,##0} segundos", (DateTime.Now - inicio).TotalSeconds));
        }
    }
}
