/*
 * Adds six endpoints to the partial FinanceiroAPIService: deleting a financing contract, three
 * read-only listings, sending a payment notification and deleting a financial movement. Each
 * endpoint validates the session, reads the whole request stream as JSON and brackets its work
 * with WorkingUnit.Init and FinalizeWork. The two delete endpoints and the notification endpoint
 * also start a transaction, commit it at the end and roll it back when anything inside the try
 * throws. Exceptions inside the try are never rethrown; they come back as an ApiResponseDTO with
 * IsSucesso false and the exception message. The write endpoints build their own Repositorio, call
 * SubmitChanges after each stage and record an audit entry through TransacaoRealizadaService just
 * before committing.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using BusinessObjects.manager;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Vendas;
using Newtonsoft.Json;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Deletes a financing contract identified by a bare JSON integer. It refuses when a
        /// release has already been received or an instalment has a payment. Otherwise it removes
        /// the instalments, their accounting and IRPF entries, and the contract's own principal and
        /// interest-provision entries, then the contract itself.
        /// </summary>
        public ApiResponseDTO ExcluiContratoDeFinanciamento(string sessionId, Stream inputStream)
        {
            // Validation runs before the try, so a failure here is not turned into an
            // ApiResponseDTO, and FinalizeWork is not run for it.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // Everything up to CommitTransaction belongs to one transaction. The catch rolls
                // it back even after several SubmitChanges calls have run.
                WorkingUnit.StartTransaction();

                Repositorio db = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                // The body is only the contract id, such as 42. Any other shape makes
                // DeserializeObject throw, and the caller gets IsSucesso false with that message.
                var idContrato = JsonConvert.DeserializeObject<int>(jsonData);

                var liberacoes = db.MovimentacoesFinanceiras.ListaLiberacoesDoFinanciamento(idContrato);
                if (liberacoes.Any())
                    throw new Exception("Operação não permitida para contrato com liberações já recebidas!");

                var parcelas = db.ContasAPagar.ListaContasAPagarDeContratoDeFinanciamento(idContrato);
                // The instalments are attached to db before their Pagamentos are inspected for the
                // payment check.
                db.Associa(parcelas);

                if (parcelas.Any(c => c.Pagamentos.Any()))
                    throw new Exception("Operação não permitida para contrato com parcelas pagas!");

                // The instalments are deleted first. Their ids are still read from the in-memory
                // list afterwards to find the accounting entries that refer to them.
                db.ContasAPagar.ExcluiContasAPagar(parcelas.Select(c => c.Id));
                db.SubmitChanges();

                List<int> idsContasAPagar = parcelas.Select(c => c.Id).ToList();

                // Accounting entries are found by origin name plus origin ids. Regular instalment
                // entries and interest-provision entries are merged, so their ids are collected in
                // one pass.
                List<LancamentoContabilBO> lancamentos = db.LancamentosContabeis.Lista("ContasAPagar", idsContasAPagar);
                List<LancamentoContabilBO> lancamentosProvisaoJuros = db.LancamentosContabeis.Lista("ProvisaoDeJuros", idsContasAPagar);
                lancamentos.AddRange(lancamentosProvisaoJuros);
                // The ids are captured before Exclui so that IRPF entries linked to these
                // accounting entries can be removed by origin.
                var idsLancamentos = lancamentos.Select(l => l.Id).ToList();
                db.LancamentosContabeis.Exclui(lancamentos);
                db.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsLancamentos);

                // The principal and interest-provision entries are keyed by the contract id rather
                // than by instalment ids. The Any checks skip both deletes when a contract has no
                // such entries.
                List<LancamentoContabilBO> lancamentosDoFinanciamento = db.LancamentosContabeis.Lista("Financiamento - Valor principal", idContrato);
                if (lancamentosDoFinanciamento.Any())
                {
                    db.LancamentosContabeis.Exclui("Financiamento - Valor principal", idContrato);
                    db.LancamentosIRPF.ExcluiLancamentosDasOrigens(lancamentosDoFinanciamento.Select(l => l.Id).ToList());
                }

                List<LancamentoContabilBO> lancamentosProvisaoDoFinanciamento = db.LancamentosContabeis.Lista("Financiamento - Provisão Juros", idContrato);
                if (lancamentosProvisaoDoFinanciamento.Any())
                {
                    db.LancamentosContabeis.Exclui("Financiamento - Provisão Juros", idContrato);
                    db.LancamentosIRPF.ExcluiLancamentosDasOrigens(lancamentosProvisaoDoFinanciamento.Select(l => l.Id).ToList());
                }

                // All entry deletions are submitted before the contract row is deleted, so the
                // contract is removed last.
                db.SubmitChanges();

                db.ContratosDeFinanciamento.ExcluiContrato(idContrato);
                db.SubmitChanges();

                // The audit record is written inside the same transaction, so a later failure
                // rolls it back too.
                new TransacaoRealizadaService().Salva(sessionId, "CONTRATO DE FINANCIAMENTO", "EXCLUSÃO", idContrato);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only report with no transaction and no Repositorio. The filter JSON goes to the
        /// reader, and Dados carries the result as a JSON string.
        /// </summary>
        public ApiResponseDTO ConsultaRelatorioDeFinanciamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDoRelatorioDeFinanciamentosDTO>(jsonData);

                var relatorio = new RelatorioDeFinanciamentosReader().GeraRelatorio(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(relatorio) };
            }
            catch (Exception ex)
            {
                // No rollback is done here because no transaction was started.
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same read-only pattern as the financing report, for the fleet service-order balance.
        /// </summary>
        public ApiResponseDTO ListaBalancoDeOrdensDeServicosFrotas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDoBalancoDeOrdensDeServicosFrotasDTO>(jsonData);

                var balanco = new BalancoDeOrdensDeServicosFrotasReader().Lista(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(balanco) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same read-only pattern, returning the financial movements that match the filter.
        /// </summary>
        public ApiResponseDTO ListaMovimentacoesFinanceiras(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDeMovimentacoesFinanceirasDTO>(jsonData);

                var movimentacoesFinanceiras = new MovimentacoesFinanceirasReader().Lista(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(movimentacoesFinanceiras) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Sends a payment notification for a financial movement. It loads the movement's title
        /// payments and may find or generate a receipt. It then builds and stores the text, updates
        /// the supplier's notification email when it changed, sends the message and records audit
        /// entries for the movement and its payables.
        /// </summary>
        public ApiResponseDTO EnviaNotificacaoDePagamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio db = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                var notificacao = JsonConvert.DeserializeObject<NotificacaoDePagamentoDTO>(jsonData);

                // Requests without IdMovimentacaoFinanceira are rejected with a message about
                // advance compensations.
                if (!notificacao.IdMovimentacaoFinanceira.HasValue)
                    throw new Exception("Operação não disponível para compensações de adiantamentos!");

                var movimentacaoFinanceira = db.MovimentacoesFinanceiras.ConsultaMovimentacao(notificacao.IdMovimentacaoFinanceira.Value);
                if (movimentacaoFinanceira == null)
                    throw new Exception("Movimentação não encontrada!");

                movimentacaoFinanceira.Repositorio = db;
                movimentacaoFinanceira.PagamentosDeTitulos = db.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(movimentacaoFinanceira.Id);
                db.Associa(movimentacaoFinanceira.PagamentosDeTitulos);

                // The payment method is taken from the first payment. First throws when the
                // movement has no payments, and that is returned as a failed response.
                notificacao.FormaDePagamento = movimentacaoFinanceira.PagamentosDeTitulos.First().FormaPagamento;

                // Distinct lists a payable paid by several payments of this movement only once,
                // both in the origins query and in the second audit entry.
                var idsContasAPagar = movimentacaoFinanceira.PagamentosDeTitulos.Select(p => p.IdContaAPagar).Distinct();
                var origens = new OrigemDeContaAPagarReader().ListaOrigensDeContasAPagar(idsContasAPagar);
                ReciboBO recibo = null;

                // A receipt is handled only when a template id is sent. An existing receipt for
                // this movement is reused; otherwise one is generated from the notification, the
                // movement and the origins.
                if (notificacao.IdModeloDoRecibo.HasValue)
                {
                    recibo = db.Recibos.ConsultaRecibo("Movimentação Financeira", movimentacaoFinanceira.Id) ?? new ReciboService().GeraRecibo(notificacao, movimentacaoFinanceira, origens);
                    recibo.IdFornecedor = notificacao.IdFornecedor;
                    recibo.Repositorio = db;
                    // A receipt with Id 0 is new, and only then is it saved and submitted. An
                    // existing receipt is not passed to Salva here, so its new IdFornecedor is set
                    // only on the in-memory object.
                    if (recibo.Id == 0)
                    {
                        db.Recibos.Salva(recibo);
                        db.SubmitChanges();
                        db.Recibos.Salva(recibo);
                        db.SubmitChanges();
                    }
                }

                var servico = new NotificacaoDePagamentoService();
                // The text is built before the notification is stored, so the stored record
                // includes it.
                notificacao.Texto = servico.MontaTexto(notificacao, movimentacaoFinanceira.PagamentosDeTitulos, origens);
                new NotificacaoDePagamentoRepository().Inclui(new List<NotificacaoDePagamentoDTO>() { notificacao });

                var fornecedor = db.ClientesFornecedores.Consulta(notificacao.IdFornecedor);
                // The email sent with this notification becomes the supplier's notification
                // address, but only when the supplier exists and the stored address differs.
                if (fornecedor != null && fornecedor.EmailNotificacaoPagamentos != notificacao.Email)
                {
                    fornecedor.Repositorio = fornecedor.Repositorio ?? db;
                    fornecedor.EmailNotificacaoPagamentos = notificacao.Email;
                    db.ClientesFornecedores.Salva(fornecedor);
                    // The cache entry keyed by the current connection's database name is removed
                    // before the supplier change is submitted.
                    CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
                    db.SubmitChanges();
                }

                // The receipt list is null when no template was requested, so no receipt goes with
                // the message.
                servico.EnviaNotificacoes(new List<NotificacaoDePagamentoDTO>() { notificacao }, recibo == null ? null : new List<ReciboBO>() { recibo });

                // Two audit entries carry the email: one for the movement id and one for the
                // distinct payable ids.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "NOTIFICAÇÃO POR E-MAIL", notificacao.IdMovimentacaoFinanceira.Value, notificacao.Email);
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "NOTIFICAÇÃO POR E-MAIL", idsContasAPagar, notificacao.Email);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a financial movement and undoes its effects according to its Origem. It first
        /// detaches it from any debit note and reverses the source records. It then deletes the
        /// movement and finally removes the related accounting entries.
        /// </summary>
        public ApiResponseDTO ExcluiMovimentacaoFinanceira(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio db = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonData = reader.ReadToEnd();
                var idMovimentacao = JsonConvert.DeserializeObject<int>(jsonData);

                var movimentacaoFinanceira = db.MovimentacoesFinanceiras.ConsultaMovimentacao(idMovimentacao);
                if (movimentacaoFinanceira == null)
                    throw new Exception("Movimentação financeira não encontrada!");

                movimentacaoFinanceira.Repositorio = db;

                // When a debit note lists this movement as a reimbursable expense, that expense is
                // removed and the note is saved before anything else changes.
                var notaDeDebito = db.NotasDeDebito.ConsultaNotaVinculadaAMovimentacaoFinanceira(idMovimentacao);
                if (notaDeDebito != null)
                {
                    notaDeDebito.Repositorio = db;
                    notaDeDebito.ExcluiDespesaAReembolsar("Movimentação Financeira", movimentacaoFinanceira.Id);
                    db.NotasDeDebito.SalvaNota(notaDeDebito);
                    db.SubmitChanges();
                }

                // An Origem not named here skips this reversal, but the movement is still deleted
                // below.
                switch (movimentacaoFinanceira.Origem)
                {
                    case "Adiantamento":
                        new AdiantamentosManager().ExcluiAdiantamento(movimentacaoFinanceira);
                        break;
                    case "Contas a pagar":
                        // For payables, the payments made by this movement are loaded, and the
                        // titles they settled are fetched by distinct id.
                        var pagamentos = db.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(movimentacaoFinanceira.Id);
                        db.Associa(pagamentos);
                        var idsContasAPagar = pagamentos.Select(p => p.IdContaAPagar).Distinct().ToList();
                        var titulos = db.ContasAPagar.Lista(idsContasAPagar);
                        // The titles are distinct but the payments may not be. For example, two
                        // payments of one title give 2 payments and 1 title, and the deletion is
                        // aborted.
                        if (titulos.Count != pagamentos.Count)
                            throw new Exception("Falha ao recuperar os títulos baixados!");
                        db.Associa(titulos);
                        foreach (var pagamento in pagamentos)
                        {
                            var titulo = titulos.FirstOrDefault(t => t.Id == pagamento.IdContaAPagar);
                            if (titulo == null)
                                continue;
                            // Each payment is reversed on its title: its discounts, fine, interest
                            // paid and other additions are subtracted, and the interest provision
                            // it wrote off is added back.
                            titulo.ValorDosDescontos -= pagamento.ValorDosDescontos;
                            titulo.ValorDaMulta -= pagamento.ValorDaMulta;
                            titulo.ValorDosJurosPagos -= pagamento.ValorDosJuros;
                            titulo.ValorDeOutrosAcrescimos -= pagamento.ValorDeOutrosAcrescimos;
                            titulo.ValorDosJurosProvisionados += pagamento.ValorBaixaProvisaoJuros;
                            // The title's value is recomputed from its parts. For example,
                            // principal 1000 with no discounts, fine 0, interest paid 0 and
                            // provisioned interest restored to 30 gives 1030.
                            titulo.Valor = titulo.ValorPrincipal - titulo.ValorDosDescontos + titulo.ValorDaMulta + titulo.ValorDosJurosPagos +
                                           titulo.ValorDosJurosProvisionados + titulo.ValorDeOutrosAcrescimos + titulo.ValorDaVariacaoCambial;
                        }
                        db.ContasAPagar.Salva(titulos);
                        var idsPagamentos = pagamentos.Select(p => p.Id);
                        db.PagamentosDeTitulos.ExcluiPagamentos(idsPagamentos);
                        
                        // This system parameter enables removal of rebate receivables tied to the
                        // reversed instalments.
                        var servicoFilaDeFaturamentoDeRebate = db.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS");
                        if (servicoFilaDeFaturamentoDeRebate)
                        {
                            List<int> idsFaturaveis = new List<int>();
                            foreach (var contaAPagar in titulos)
                            {
                                // Only titles linked to invoice integrations can have rebate
                                // receivables.
                                if (!contaAPagar.IntegracoesDeNotasFiscais.Any())
                                    continue;
                                var idsNotasFiscais = contaAPagar.IntegracoesDeNotasFiscais.Select(i => i.IdNotaFiscal).Distinct().ToList();
                                // Receivables are matched to the instalment only by text; the
                                // number is followed by a space in the description, so "parcela 1"
                                // does not match instalment 10, 11 and so on.
                                var faturaveisADesprezar = db.Faturaveis.ListaFaturaveisDasOrigens("Rebate sobre nota fiscal", idsNotasFiscais)
                                    .Where(f => f.Descricao.Contains("parcela " + contaAPagar.NumeroParcela + " "));
                                // A single rebate that has already been invoiced aborts the whole
                                // deletion, and the catch rolls back everything done so far.
                                if (faturaveisADesprezar.Any(f => f.IsFaturado))
                                    throw new Exception("Operação não permitida para nota com rebate já faturado!");
                                idsFaturaveis.AddRange(faturaveisADesprezar.Select(f => f.Id));
                            }
                            // The combined id list is deleted even when it is empty, and the audit
                            // entry lists the same ids.
                            db.Faturaveis.Exclui(idsFaturaveis);
                            db.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "EXCLUSÃO", idsFaturaveis);
                        }
                        db.SubmitChanges();
                        break;
                    case "Contas a receber":
                        new ContasAReceberManager().CancelaRecebimentos(movimentacaoFinanceira);
                        break;
                }

                // The movement row is deleted after the origin-specific reversal and before its
                // accounting entries.
                db.MovimentacoesFinanceiras.ExcluiMovimentacao(idMovimentacao);
                db.SubmitChanges();

                // The second switch on the same Origem decides which accounting entries go.
                // Advances skip this step, initial balances remove their balance-implantation
                // entries, and every other origin removes the single entry whose origin is the
                // movement.
                switch (movimentacaoFinanceira.Origem)
                {
                    case "Adiantamento":
                        break;
                    case "Saldo inicial":
                        db.LancamentosContabeis.Exclui("Implantação de saldo em c/c", movimentacaoFinanceira.Id);
                        db.SubmitChanges();
                        break;
                    default:
                        var lancamento = db.LancamentosContabeis.Consulta("MovimentacaoFinanceira", idMovimentacao);
                        if (lancamento != null)
                        {
                            lancamento.Repositorio = db;
                            // ValidaAnoAgricola runs before the entry is deleted. If it throws,
                            // the whole movement deletion is rolled back.
                            lancamento.ValidaAnoAgricola();
                            db.LancamentosContabeis.Exclui(lancamento.Id);
                            // The IRPF entry is removed only when IRPF is enabled and the entry's
                            // reference date is after the IRPF closing date.
                            if (db.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > db.ParametrosDeSistema.DataDeEncerramentoIrpf)
                                db.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
                        }
                        break;
                }

                // Interest-provision write-off entries are removed for every origin, advances
                // included.
                db.LancamentosContabeis.Exclui("BaixaDeProvisaoDeJuros", movimentacaoFinanceira.Id);
                db.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "EXCLUSÃO", movimentacaoFinanceira.Id);

                WorkingUnit.CommitTransaction();
                
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
