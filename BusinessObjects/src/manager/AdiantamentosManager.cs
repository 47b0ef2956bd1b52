/*
 * Loads, saves and deletes advances (adiantamentos) tied to financial movements, together with
 * their accounting entries, supplier-invoice integrations and IRPF entries. Work goes through two
 * persistence paths: the data context from WorkingUnit.GetDb(), committed with repeated
 * SubmitChanges calls, and the shared repositorio field, committed by its own SubmitChanges after
 * the accounting entries. Both the save method and the advance-based delete refuse to continue
 * when the linked movement has Situacao "R". Within those methods, the advance itself is submitted
 * before the accounting entry that is keyed on its Id is looked up or built.
 */
using Domain.entity;
using System.Linq;
using Infra.TypeExtension;
using Constants.VO;
using DataAccess.DAO;
using System;
using Domain.interfaces;
using DataAccess.Context;
using System.Collections.Generic;

namespace BusinessObjects.manager
{
    public class AdiantamentosManager
    {
        /// <summary>
        /// Returns null when no advance is linked to the movement id. Otherwise it fills Partidas
        /// according to Tipo and loads Integracoes before returning, so Partidas is never null
        /// after a match.
        /// </summary>
        public Adiantamento ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacaoFinanceira)
        {
            var db = DataAccess.Context.WorkingUnit.GetDb();

            var adiantamento = new AdiantamentoDAO().ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(idMovimentacaoFinanceira);

            if (adiantamento == null)
                return null;

            // "Outros" loads only the CREDITO entries with origin "Adiantamento". "Baixa" loads
            // credits first and then debits into one list. Any other Tipo, such as "Dinheiro",
            // gets an empty list.
            if (adiantamento.Tipo == "Outros")
                adiantamento.Partidas = new PartidaContabilDAO().Lista(db, "Adiantamento", adiantamento.Id, "CREDITO").ToList(); //O débito será na movimentação financeira
            else if (adiantamento.Tipo == "Baixa")
            {
                adiantamento.Partidas = new PartidaContabilDAO().Lista(db, "Adiantamento", adiantamento.Id, "CREDITO").ToList();
                adiantamento.Partidas.AddRange(new PartidaContabilDAO().Lista(db, "Adiantamento", adiantamento.Id, "DEBITO").ToList());
            }
            else adiantamento.Partidas = new List<PartidaContabil>();

            adiantamento.Integracoes = new DataAccess.Repository.IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDoAdiantamento(adiantamento.Id);
            
            return adiantamento;
        }

        /// <summary>
        /// A single repository instance serves save and both delete overloads. Changes queued
        /// through it are committed only by repositorio.SubmitChanges, separately from
        /// db.SubmitChanges.
        /// </summary>
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Persists the advance and, for "Dinheiro", its financial movement. It then rebuilds the
        /// advance's accounting entry, replacing any existing one, and passes the saved entry to
        /// the IRPF service.
        /// </summary>
        public Adiantamento SalvaAdiantamento(Adiantamento adiantamento)
        {
            var db = DataAccess.Context.WorkingUnit.GetDb();

            DataAccess.Entity.MovimentacaoFinanceiraEntity movimentacao = null;
            // The advance account is loaded before any write because both the "Dinheiro" branch
            // (Fornecedor.Nome, IdTitular) and the accounting-entry factory read it.
            var contaDeAdiantamento = repositorio.ContasDeAdiantamento.Consulta(adiantamento.IdContaDeAdiantamento);

            // A linked movement with Situacao "R" stops the save before anything is submitted. A
            // linked id whose movement no longer exists is tolerated: movimentacao stays null and,
            // for "Dinheiro", a new movement is created.
            if (adiantamento.IdMovimentacaoFinanceira != null)
            {
                movimentacao = db.GetTable< DataAccess.Entity.MovimentacaoFinanceiraEntity>()
                    .Where(m => m.Id == adiantamento.IdMovimentacaoFinanceira)
                    .FirstOrDefault();

                if (movimentacao != null)
                {
                    if (movimentacao.Situacao == "R")
                        throw new Exception("O lançamento financeiro correspondente já foi reconciliado!");
                }
            }

            // Id 0 marks a new advance to insert. Otherwise Attach(entity, true) registers it as
            // modified, so it is updated without being loaded first.
            if (adiantamento.Id == 0)
                db.GetTable<Adiantamento>().InsertOnSubmit(adiantamento);
            else
                db.GetTable<Adiantamento>().Attach(adiantamento, true);

            // This submit gives a new advance its Id, which the accounting lookup and factory
            // below use as the origin key.
            db.SubmitChanges();

            // Only "Dinheiro" creates or refreshes a financial movement. Other types keep whatever
            // IdMovimentacaoFinanceira they carry.
            if(adiantamento.Tipo == "Dinheiro")
            {
                var contaCorrente = repositorio.ContasCorrentes.ConsultaConta(adiantamento.IdContaCorrente.Value);
                if (contaCorrente == null)
                    throw new Exception("Conta corrente não encontrada");
                contaCorrente.Repositorio = repositorio;
                if (movimentacao == null)
                    movimentacao = new DataAccess.Entity.MovimentacaoFinanceiraEntity();
                movimentacao.IdContaCorrente = adiantamento.IdContaCorrente.Value;
                movimentacao.Data = adiantamento.Data;
                movimentacao.DataVencimento = adiantamento.Data;
                movimentacao.IdAnoAgricola = adiantamento.IdAnoAgricola;
                movimentacao.NomeFavorecido = contaDeAdiantamento.Fornecedor.Nome;
                movimentacao.IdClienteFornecedor = contaDeAdiantamento.IdTitular ?? 0;
                // "CREDITO" maps to ENTRADA with the Recebimento operation. Any other value,
                // including "DEBITO" or null, maps to SAIDA with Pagamento.
                movimentacao.Natureza = adiantamento.Natureza == "CREDITO"?"ENTRADA":"SAIDA";
                movimentacao.IdOperacao = adiantamento.Natureza == "CREDITO" ? OperacaoFinanceiraVO.Recebimento.Id : OperacaoFinanceiraVO.Pagamento.Id;
                movimentacao.NumeroDoDocumento = adiantamento.NumeroDocumento;
                movimentacao.Valor = adiantamento.Valor;
                movimentacao.Descricao = adiantamento.Historico.Truncate(150);
                // Each save resets the movement to "N" with no balance reconciliation. This point
                // is reached only when the movement was not "R", as checked above.
                movimentacao.Situacao = "N";
                movimentacao.IdConciliacaoDeSaldo = null;
                movimentacao.Origem = "Adiantamento";

                // An existing movement was read through this same context, so its field changes
                // are already tracked. Only a new one needs InsertOnSubmit.
                if (movimentacao.Id == 0)
                    db.GetTable<DataAccess.Entity.MovimentacaoFinanceiraEntity>().InsertOnSubmit(movimentacao);

                // The first submit gives a new movement its Id. The second writes that Id back
                // into the advance, which this context tracks because it was inserted or attached
                // above.
                db.SubmitChanges();

                adiantamento.IdMovimentacaoFinanceira = movimentacao.Id;

                db.SubmitChanges();
            }

            // Finds any existing entry with origin "Adiantamento" for this advance, so the rebuilt
            // entry replaces it instead of adding a second one.
            var lancamento = repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamento.Id);

            var novolancamento = new Domain.ContabilidadeGerencial.LancamentoContabilDeAdiantamentoFactory(repositorio)
                .CriaLancamento(adiantamento, contaDeAdiantamento);
            novolancamento.Repositorio = repositorio;
            novolancamento.Valida();

            // Copying Id and TimeStamp from the stored entry makes Salva act on that record rather
            // than a new one.
            if (lancamento != null)
            {
                novolancamento.Id = lancamento.Id;
                novolancamento.TimeStamp = lancamento.TimeStamp;
            }

            repositorio.LancamentosContabeis.Salva(novolancamento);

            repositorio.SubmitChanges();

            new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(novolancamento);

            return adiantamento;
        }

        /// <summary>
        /// Deletes the advance and its linked movement, then any "Pagamento de Título" record it
        /// came from, then its accounting and IRPF entries. It is blocked by existing invoice
        /// integrations or a reconciled movement.
        /// </summary>
        public void ExcluiAdiantamento(Adiantamento adiantamento)
        {
            var db = DataAccess.Context.WorkingUnit.GetDb();

            DataAccess.Entity.MovimentacaoFinanceiraEntity movimentacao = null;

            // Integrations are reloaded by advance Id, so the check does not depend on the list
            // the caller passed in.
            adiantamento.Integracoes = new DataAccess.Repository.IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDoAdiantamento(adiantamento.Id);

            if (adiantamento.Integracoes.Count > 0)
                throw new System.Exception("A baixa não pode ser excluída porque possui integração com uma nota fiscal de fornecedor. Para excluir esta baixa, basta remover a respectiva integração.");

            if (adiantamento.IdMovimentacaoFinanceira != null)
            {
                movimentacao = db.GetTable<DataAccess.Entity.MovimentacaoFinanceiraEntity>()
                    .Where(m => m.Id == adiantamento.IdMovimentacaoFinanceira)
                    .FirstOrDefault();

                if (movimentacao != null)
                {
                    if (movimentacao.Situacao == "R")
                        throw new Exception("O lançamento financeiro correspondente já foi reconciliado!");
                }
            }

            // GetOriginalEntityState returns null for an entity this context does not track.
            // Attaching it first lets DeleteOnSubmit accept an advance that was loaded elsewhere.
            if (db.GetTable<Adiantamento>().GetOriginalEntityState(adiantamento) == null)
                db.GetTable<Adiantamento>().Attach(adiantamento);

            db.GetTable<Adiantamento>().DeleteOnSubmit(adiantamento);

            db.SubmitChanges();

            if(movimentacao != null)
            {
                db.GetTable<DataAccess.Entity.MovimentacaoFinanceiraEntity>().DeleteOnSubmit(movimentacao);
                db.SubmitChanges();
            }

            // When the advance came from a title payment, that payment record (IdOrigemDaBaixa) is
            // deleted too. A missing record raises an exception.
            if(adiantamento.OrigemDaBaixa == "Pagamento de Título")
            {
                var pagamento = new PagamentoDeTituloDAO().Consulta(adiantamento.IdOrigemDaBaixa.Value);
                
                if (pagamento == null)
                    throw new System.Exception("Registro do pagamento não encontrado!");

                db.GetTable<PagamentoDeTitulo>().DeleteOnSubmit(pagamento);
                db.SubmitChanges();
            }

            // Each entry gets Repositorio set before ValidaAnoAgricola runs. IRPF entries are
            // removed only when IRPF is enabled and DataReferencia falls strictly after
            // DataDeEncerramentoIrpf, so an entry dated exactly on the closing date keeps them.
            var lancamentos = repositorio.LancamentosContabeis.Lista("Adiantamento", adiantamento.Id);

            if (lancamentos.Any())
            {
                foreach (var lancamento in lancamentos)
                {
                    lancamento.Repositorio = repositorio;
                    lancamento.ValidaAnoAgricola();
                    repositorio.LancamentosContabeis.Exclui(lancamento.Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
                }
            }

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Finds the advance by movement id and throws when none exists. It removes the advance's
        /// accounting and IRPF entries as in the other overload, commits only when there were
        /// entries, and finally deletes the advance through AdiantamentoDAO.
        /// </summary>
        public void ExcluiAdiantamento(Domain.Financeiro.MovimentacaoFinanceiraBO movimentacao)
        {
            var adiantamento = new AdiantamentoDAO().ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(movimentacao.Id);

            if (adiantamento == null)
                throw new Exception("Falha ao recuperar o adiantamento vinculado à movimentação financeira!");

            var lancamentos = repositorio.LancamentosContabeis.Lista("Adiantamento", adiantamento.Id);

            if (lancamentos.Any())
            {
                foreach (var lancamento in lancamentos)
                {
                    lancamento.Repositorio = repositorio;
                    lancamento.ValidaAnoAgricola();
                    repositorio.LancamentosContabeis.Exclui(lancamento.Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
                }

                repositorio.SubmitChanges();
            }
            
            new AdiantamentoDAO().Exclui(adiantamento);
        }
    }
}
