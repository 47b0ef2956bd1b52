/*
 * Derives IRPF entries from managerial accounting entries. Contabiliza skips entries that are
 * null, entries made while IRPF is disabled and entries in the closed period. It then removes any
 * IRPF entries already made from the same origin and checks whether the entry qualifies: it must
 * be a payable, touch a cash-linked account, or involve one of the parameterised advance accounts.
 * Qualifying entries are turned into IRPF entries by the entry itself, then validated, replaced
 * and saved. Every path past the closing-date check ends in SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.service;

namespace Domain.IRPF
{
    public class LancamentoIRPFService : BasicService
    {
        /// <summary>
        /// Collects the ledger accounts linked to current accounts, without duplicates; the list is
        /// rebuilt from the repository on every read.
        /// </summary>
        public List<int> IdsContasContabeisRelacionadasAoCaixa {
            get {
                var ids = from c in this.repositorio.ContasCorrentes.ListaContas() where c.IdContaContabil != null select c.IdContaContabil.Value;
                return ids.Distinct().ToList();
            }
        }

        public bool IsConsiderarCompensacoesDeAdiantamentosAFornecedores 
            => this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONSIDERAR_COMPENSACOES_DE_ADIANTAMENTOS_A_FORNECEDORES_NO_IRPF");

        /// <summary>
        /// These account ids query the repository on each read and return 0 when the parameter
        /// points to no account, so callers test for &gt; 0 before matching.
        /// </summary>
        public int IdContaDeAdiantamentosAFornecedores {
            get {
                var conta = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES");
                return conta == null ? 0 : conta.Id;
            }
        }

        public int IdContaDeAdiantamentosDeClientes {
            get {
                var conta = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
                return conta == null ? 0 : conta.Id;
            }
        }

        public int IdContaDeMercadoriasAReceberFaturamentoAntecipado {
            get {
                var conta = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FATURAMENTO_ANTECIPADO");
                return conta == null ? 0 : conta.Id;
            }
        }

        /// <summary>
        /// The closing date is cached after the first successful read for the life of this service;
        /// a missing parameter throws instead of caching.
        /// </summary>
        private DateTime DataDeEncerramentoIRPF {
            get {
                if (this.dataDeEncerramentoIRPF != null)
                    return (DateTime)this.dataDeEncerramentoIRPF;
                this.dataDeEncerramentoIRPF = this.repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_IRPF");
                if (this.dataDeEncerramentoIRPF == null)
                    throw new Exception("Data de encerramento IRPF não encontrada!");
                return (DateTime)this.dataDeEncerramentoIRPF;
            }
        }

        private DateTime? dataDeEncerramentoIRPF;

        public LancamentoIRPFService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public void Contabiliza(LancamentoContabilBO lancamentoGerencial)
        {
            if (lancamentoGerencial == null)
                return;

            if (!this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO"))
                return;

            // Either date on or before the closing date is enough to skip, so an entry moved out
            // of a closed period is still left alone.
            if (lancamentoGerencial.DataReferenciaOriginal <= this.DataDeEncerramentoIRPF || lancamentoGerencial.DataReferencia <= this.DataDeEncerramentoIRPF)
                return;

            // The deletion happens before the qualification filter, so an entry that no longer
            // qualifies loses its earlier IRPF entries.
            this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoGerencial.Id);

            var ehContasPagar = lancamentoGerencial.Origem == "ContasAPagar";
            var ehRecebimento = lancamentoGerencial.Origem == "RecebimentoDeTitulo";
            var envolveCaixa = lancamentoGerencial.IdsContasAcionadas.Intersect(this.IdsContasContabeisRelacionadasAoCaixa).Any();

            var consideraAdiantamentoDeCliente = ehRecebimento && IdContaDeAdiantamentosDeClientes > 0 && lancamentoGerencial.IdsContasAcionadas.Contains(IdContaDeAdiantamentosDeClientes);

            // Only credits to the advance-billing account count; a debit to it does not qualify
            // the entry.
            var ehAdiantamentoDeFaturamentoAntecipado = IdContaDeMercadoriasAReceberFaturamentoAntecipado > 0 && lancamentoGerencial.Creditos.Any(c => c.IdContaContabil == IdContaDeMercadoriasAReceberFaturamentoAntecipado);

            // Any single condition is enough to proceed. When the supplier-advance parameter is
            // on, an entry also passes this filter if it touches the supplier-advance account.
            if (!ehContasPagar && !envolveCaixa && !consideraAdiantamentoDeCliente && !(IsConsiderarCompensacoesDeAdiantamentosAFornecedores && IdContaDeAdiantamentosAFornecedores > 0 && lancamentoGerencial.IdsContasAcionadas.Contains(IdContaDeAdiantamentosAFornecedores)) && !ehAdiantamentoDeFaturamentoAntecipado)
            {
                // This submit persists the deletion made above even though nothing new is
                // generated.
                this.repositorio.SubmitChanges();
                return;
            }

            var lancamentosIRPF = lancamentoGerencial.ContabilizaIRPF();

            if (lancamentosIRPF == null)
            {
                this.repositorio.SubmitChanges();
                return;
            }

            foreach (var lancamentoIRPF in lancamentosIRPF)
            {
                // A failing Valida throws before SubmitChanges, so the earlier deletion and the
                // save below are not submitted.
                lancamentoIRPF.Valida();
            }

            // Clearing every origin named by the generated entries before saving keeps them from
            // being duplicated when an entry is processed again.
            var idsOrigem = (from l in lancamentosIRPF where l.IdOrigem != null select l.IdOrigem.Value).ToList();

            this.repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsOrigem);
            this.repositorio.LancamentosIRPF.Salva(lancamentosIRPF);
            this.repositorio.SubmitChanges();
        }

        /// <summary>
        /// Entries are processed one at a time, each with its own submit, so a failure stops the
        /// loop after earlier entries were already submitted.
        /// </summary>
        public void AtualizaLancamentoIRPF(IEnumerable<LancamentoContabilBO> lancamentos)
        {
            foreach (var lancamento in lancamentos)
            {
                this.Contabiliza(lancamento);
            }
        }
    }
}
