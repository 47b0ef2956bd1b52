/*
 * Two service endpoints read financing contracts from a JSON request body, save them, then rebuild
 * the payables and accounting entries derived from them. Each endpoint runs inside one WorkingUnit
 * transaction: it is committed after the audit records are written, or rolled back on any
 * exception, with the exception message returned in ApiResponseDTO. Each endpoint clones its
 * contracts before applying the payload, and later compares the clone with the updated contract to
 * decide which entries to post. The single-contract path also trims surplus payables, handles
 * foreign-currency documents and posts entries for the amount borrowed. The batch path only
 * updates existing contracts and adds interest-provision entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Newtonsoft.Json;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Session validation runs outside the try block, so a failure there is neither rolled back
        /// nor turned into an ApiResponseDTO; every later step shares the same Repositorio and
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaContratoDeFinanciamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var data = reader.ReadToEnd();
                var payload = JsonConvert.DeserializeObject<ContratoDeFinanciamentoDTO>(data);

                // Id 0 means a new contract; any other Id must already exist. A missing contract
                // raises an exception, which the catch turns into a rollback and a failure
                // response.
                var contrato = payload.Id == 0 ? new ContratoDeFinanciamentoBO() : repositorio.ContratosDeFinanciamento.ConsultaContrato(payload.Id);
                if (contrato == null) throw new Exception("Contrato não encontrado!");
                contrato.Repositorio = repositorio;

                // The clone keeps the pre-update values (Id, IdMoeda, amount borrowed, interest
                // payable). The currency and accounting branches below compare these with the
                // updated contract.
                var contratoOriginal = contrato.Clona();

                contrato.Atualiza(payload);
                repositorio.ContratosDeFinanciamento.SalvaContrato(contrato);
                // The contract is submitted before the payables are processed, and later steps
                // read contrato.Id.
                repositorio.SubmitChanges();

                var contaAPagarExistentes =
                    payload.Id == 0
                        ? new List<ContaAPagarBO>()
                        : repositorio.ContasAPagar.ListaContasAPagarDeContratoDeFinanciamento(payload.Id);

                // The highest Id among the existing payables separates old from new for the audit
                // log. For example, with existing Ids 10, 11 and 12 this is 12, so a regenerated
                // payable saved as 13 is logged as INCLUSÃO and 10–12 as ALTERAÇÃO. With no
                // existing payables it is 0, so every payable counts as new.
                var maiorIdOriginal = contaAPagarExistentes.Any() ? contaAPagarExistentes.Max(c => c.Id) : 0;

                repositorio.Associa(contaAPagarExistentes);

                // Surplus payables are taken from the end of the list in repository order. For
                // example, with 12 existing payables and 10 instalments, Skip(10) removes the last
                // 2. If any of those has a payment, the whole save is aborted.
                if (contaAPagarExistentes.Count > contrato.Parcelas.Count)
                {
                    var parcelasRemovidas = contaAPagarExistentes.Skip(contrato.Parcelas.Count).ToList();

                    if (parcelasRemovidas.Any(e => e.Pagamentos.Any()))
                        throw new Exception("A exclusão de parcelas pagas não é permitida!");

                    var idsParcelasRemovidas = parcelasRemovidas.Select(c => c.Id).ToList();

                    repositorio.ContasAPagar.ExcluiContasAPagar(idsParcelasRemovidas);

                    // This uses the original contract's currency Id, because the removed payables
                    // were created under it. When that Id is above 1, their foreign-currency
                    // documents and exchange-variation entries are deleted too.
                    if (contratoOriginal.IdMoeda > 1)
                    {
                        repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Pagar", idsParcelasRemovidas);
                        repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a pagar", idsParcelasRemovidas);
                    }
                }

                // All ledger entries from the ContasAPagar and ProvisaoDeJuros origins for every
                // existing payable are deleted, including those just removed. The IRPF entries
                // that originated from them are deleted as well, so they can be regenerated
                // without duplicates.
                if(contaAPagarExistentes.Any())
                {
                    var idsContasAPagarExistentes = contaAPagarExistentes.Select(c => c.Id).ToList();

                    var lancamentosExistentes = repositorio.LancamentosContabeis.Lista("ContasAPagar", idsContasAPagarExistentes);
                    var lancamentosDeProvisaoDeJuros = repositorio.LancamentosContabeis.Lista("ProvisaoDeJuros", idsContasAPagarExistentes);
                    lancamentosExistentes.AddRange(lancamentosDeProvisaoDeJuros);

                    // The entry Ids are collected from the listed entries so that IRPF entries can
                    // be deleted by their origin.
                    var idLancamentosContabeisExistentes = lancamentosExistentes.Select(l => l.Id).ToList();

                    repositorio.LancamentosContabeis.Exclui(lancamentosExistentes);

                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idLancamentosContabeisExistentes);
                }

                // Existing payables are passed in so they can be updated rather than recreated.
                // The result is the full set that is saved and later audited.
                var contaAPagars = contrato.GeraOuAtualizaContasAPagar(contaAPagarExistentes);

                repositorio.ContasAPagar.Salva(contaAPagars);
                repositorio.SubmitChanges();

                // When a contract switches from a currency Id above 1 to Id 1, the
                // foreign-currency documents and exchange-variation entries of all current
                // payables are deleted. If the contract is still above 1, the amounts are
                // recomputed instead.
                if (contratoOriginal.IdMoeda > 1 && contrato.IdMoeda == 1)
                {
                    var idsContasARemover = contaAPagars.Select(c => c.Id).ToList();

                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Pagar", idsContasARemover);
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a pagar", idsContasARemover);
                }
                else if(contrato.IdMoeda > 1)
                {
                    repositorio.Moedas.CriaPool();

                    foreach (var cap in contaAPagars)
                    {
                        // TaxaDeCambioInicial is nullable, and .Value throws when it is empty.
                        // That exception rolls the whole save back.
                        cap.AtualizaDocumentoEmMoedaEstrangeira(contrato.TaxaDeCambioInicial.Value);
                        cap.ValorPrincipal = cap.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                        // A payable that already has payments gets zero provisioned interest and
                        // keeps its current exchange variation. Unpaid payables take both values
                        // from the document at the initial exchange rate.
                        cap.ValorDosJurosProvisionados = cap.Pagamentos.Any() ? 0 : cap.DocumentoEmMoedaEstrangeira.ValorDosJurosAoCambioInicial;
                        cap.ValorDaVariacaoCambial = cap.Pagamentos.Any() ? cap.ValorDaVariacaoCambial : cap.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                        // The total is principal plus interest (provisioned and paid), exchange
                        // variation, fine and other additions, minus discounts. For example, 1000
                        // + 50 + 0 + 20 + 0 + 0 − 10 = 1060.
                        cap.Valor = cap.ValorPrincipal + cap.ValorDosJurosProvisionados + cap.ValorDosJurosPagos + cap.ValorDaVariacaoCambial + cap.ValorDaMulta + cap.ValorDeOutrosAcrescimos - cap.ValorDosDescontos;

                        repositorio.ContasAPagar.Salva(contaAPagars);
                    }

                    repositorio.DocumentosEmMoedaEstrangeira.Salva(contaAPagars.Select(c => c.DocumentoEmMoedaEstrangeira));
                    repositorio.SubmitChanges();
                }

                var lancamentosContabeis = new List<LancamentoContabilBO>();

                // The accounting closing date decides whether a change must be posted as an
                // adjustment after the closed period or as a regular entry.
                var dataFechamentoContabil = repositorio.ParametrosDeSistema.ValorDeParametroAsDateTime("DATA_FECHAMENTO_CONTABIL");

                // An adjustment is used only for an existing contract whose amount borrowed
                // changed and whose contracting date is on or before the closing date. It is dated
                // the day after closing and carries only the difference: 100000 changed to 120000
                // posts 20000. Otherwise, a changed amount, which includes a new contract with a
                // nonzero amount, gets a full entry from ContabilizaValorTomado.
                var isEdicao = contratoOriginal.Id > 0 && contrato.ValorTomadoEmMoedaCorrente != contratoOriginal.ValorTomadoEmMoedaCorrente && dataFechamentoContabil >= contrato.DataDaContratacao;
                if (isEdicao)
                {
                    var dataDoAjuste = dataFechamentoContabil.AddDays(1);
                    var valor = contrato.ValorTomadoEmMoedaCorrente - contratoOriginal.ValorTomadoEmMoedaCorrente;

                    var lancamentoContabil = contrato.ContabilizaAjusteDoValorTomado(dataDoAjuste, valor);
                    lancamentosContabeis.Add(lancamentoContabil);
                }
                else if (contrato.ValorTomadoEmMoedaCorrente != contratoOriginal.ValorTomadoEmMoedaCorrente)
                {
                    var lancamentoContabil = contrato.ContabilizaValorTomado();
                    lancamentosContabeis.Add(lancamentoContabil);
                }

                // Interest-provision entries are produced only when this system parameter is true.
                var contabilizarProvisaoDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
                if (contabilizarProvisaoDeJuros)
                {
                    // This follows the same adjustment rule as the amount borrowed, applied to the
                    // interest payable in the current currency.
                    var edicaoJurosAPagar = contratoOriginal.Id > 0 && contrato.ValorDosJurosAPagarEmMoedaCorrente != contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente && dataFechamentoContabil >= contrato.DataDaContratacao;
                    if (edicaoJurosAPagar)
                    {
                        var dataDoAjuste = dataFechamentoContabil.AddDays(1);
                        var valor = contrato.ValorDosJurosAPagarEmMoedaCorrente - contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente;

                        var lancamentoContabil = contrato.ContabilizaAjusteDaProvisaoDeJuros(dataDoAjuste, valor);
                        lancamentosContabeis.Add(lancamentoContabil);
                    }
                    else if(contrato.ValorDosJurosAPagarEmMoedaCorrente != contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente)
                    {
                        // When the interest payable drops to zero, no entry is posted; the
                        // contract's existing provision entry is deleted instead.
                        if (contrato.ValorDosJurosAPagar == 0)
                            repositorio.LancamentosContabeis.Exclui("Financiamento - Provisão Juros", contrato.Id);
                        else
                        {
                            var lancamentoContabil = contrato.ContabilizaProvisaoDeJuros();
                            lancamentosContabeis.Add(lancamentoContabil);
                        }
                    }
                }

                repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
                
                // The entries must be submitted before the audit log reads their Ids.
                repositorio.SubmitChanges();

                // The operation type follows the payload Id: 0 is logged as INCLUSÃO, anything
                // else as ALTERAÇÃO.
                new TransacaoRealizadaService().Salva(sessionId, "CONTRATO DE FINANCIAMENTO", payload.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", contrato.Id);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", payload.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", lancamentosContabeis.Select(l => l.Id), "Via contrato");

                foreach (var cp in contaAPagars)
                {
                    new TransacaoRealizadaService().Salva(
                        sessionId,
                        "CONTAS A PAGAR",
                        cp.Id > maiorIdOriginal ? "INCLUSÃO" : "ALTERAÇÃO",
                        cp.Id,
                        "Via contrato");
                }

                WorkingUnit.CommitTransaction();

                // On success, the only data returned is the contract's Identificador serialized as
                // JSON.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contrato.Identificador) };
            }
            catch (Exception e)
            {
                // Any exception in the try block, including the validation messages thrown above,
                // rolls back all changes. Its message is returned to the caller, and FinalizeWork
                // runs either way.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// This is the batch variant: every payload Id must match an existing contract, so no
        /// contracts are created. Surplus payables are not trimmed, and no currency or
        /// amount-borrowed entries are handled.
        /// </summary>
        public ApiResponseDTO SalvaContratosDeFinanciamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var data = reader.ReadToEnd();
                var payload = JsonConvert.DeserializeObject<List<ContratoDeFinanciamentoDTO>>(data);

                var ids = payload.Select(c => c.Id).ToList();
                var contratos = repositorio.ContratosDeFinanciamento.ListaContratos(ids).ToDictionary(c => c.Id);
                
                repositorio.Associa(contratos.Values);

                // The clones are made before the loop below applies the payloads, so they hold the
                // pre-update values used for the interest comparison.
                var contratosOriginais = contratos.Values.Select(c => c.Clona()).ToDictionary(c => c.Id);
                
                foreach (var contratoDto in payload)
                {
                    // One unknown Id aborts the whole batch, including contracts already updated
                    // in memory. The message names the contract number, not the Id.
                    if(!contratos.ContainsKey(contratoDto.Id))
                        throw new Exception($"Contrato {contratoDto.NumeroDoContrato} não encontrado!");

                    var contrato = contratos[contratoDto.Id];
                    contrato.Atualiza(contratoDto);
                }

                repositorio.ContratosDeFinanciamento.SalvaContratos(contratos.Values);
                repositorio.SubmitChanges();

                var contaAPagarExistentes = repositorio.ContasAPagar.ListaContasAPagarDeContratosDeFinanciamento(ids);

                var maiorIdOriginal = contaAPagarExistentes.Any() ? contaAPagarExistentes.Max(c => c.Id) : 0;

                repositorio.Associa(contaAPagarExistentes);

                if (contaAPagarExistentes.Any())
                {
                    var idsContasAPagarExistentes = contaAPagarExistentes.Select(c => c.Id).ToList();

                    var lancamentosContabeis = repositorio.LancamentosContabeis.Lista("ContasAPagar", idsContasAPagarExistentes);
                    var lancamentosDeProvisaoDeJuros = repositorio.LancamentosContabeis.Lista("ProvisaoDeJuros", idsContasAPagarExistentes);
                    lancamentosContabeis.AddRange(lancamentosDeProvisaoDeJuros);

                    var idLancamentosContabeisExistentes = lancamentosContabeis.Select(l => l.Id).ToList();

                    repositorio.LancamentosContabeis.Exclui(lancamentosContabeis);

                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idLancamentosContabeisExistentes);
                }

                var contaAPagars = new List<ContaAPagarBO>();

                // Payables are grouped by contract Id, and a contract with no payables gets an
                // empty group.
                var contasPorContrato = contaAPagarExistentes.ToLookup(c => c.IdContratoDeFinanciamento.Value);

                foreach (var contrato in contratos.Values)
                {
                    // Unlike the single-contract path, existing payables are ordered by due date
                    // before being matched against the regenerated instalments.
                    var existentes = contasPorContrato[contrato.Id].OrderBy(c => c.DataVencimento).ToList();

                    var novasContas = contrato.GeraOuAtualizaContasAPagar(existentes);

                    contaAPagars.AddRange(novasContas);
                }

                repositorio.ContasAPagar.Salva(contaAPagars);
                repositorio.SubmitChanges();

                var contabilizarProvisaoDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
                if (contabilizarProvisaoDeJuros)
                {
                    var lancamentosContabeis = new List<LancamentoContabilBO>();
                    var dataFechamentoContabil = repositorio.ParametrosDeSistema.ValorDeParametroAsDateTime("DATA_FECHAMENTO_CONTABIL");
                    foreach (var contrato in contratos.Values)
                    {
                        if (!contratosOriginais.ContainsKey(contrato.Id)) continue;
                        var contratoOriginal = contratosOriginais[contrato.Id];

                        // Unlike the single-contract path, there is no Id check and the adjustment
                        // is dated today rather than the day after closing.
                        var edicaoJurosAPagar = contrato.ValorDosJurosAPagarEmMoedaCorrente != contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente && dataFechamentoContabil >= contrato.DataDaContratacao;
                        if (edicaoJurosAPagar)
                        {
                            var dataDoAjuste = DateTime.Today;
                            var valor = contrato.ValorDosJurosAPagarEmMoedaCorrente - contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente;

                            var lancamentoContabil = contrato.ContabilizaAjusteDaProvisaoDeJuros(dataDoAjuste, valor);
                            lancamentosContabeis.Add(lancamentoContabil);
                        }
                        else if (contrato.ValorDosJurosAPagarEmMoedaCorrente != contratoOriginal.ValorDosJurosAPagarEmMoedaCorrente)
                        {
                            if (contrato.ValorDosJurosAPagar == 0)
                                repositorio.LancamentosContabeis.Exclui("Financiamento - Provisão Juros", contrato.Id);
                            else
                            {
                                var lancamentoContabil = contrato.ContabilizaProvisaoDeJuros();
                                lancamentosContabeis.Add(lancamentoContabil);
                            }
                        }
                    }

                    repositorio.LancamentosContabeis.Salva(lancamentosContabeis);

                    repositorio.SubmitChanges();

                    // The audit record for accounting entries is written only when the
                    // interest-provision parameter is on, and it is always logged as ALTERAÇÃO.
                    new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "ALTERAÇÃO", lancamentosContabeis.Select(l => l.Id), "Via contrato");
                }

                foreach (var contrato in contratos.Values)
                {
                    // Every contract in the batch already existed, so each is logged as ALTERAÇÃO.
                    new TransacaoRealizadaService().Salva(sessionId, "CONTRATO DE FINANCIAMENTO", "ALTERAÇÃO", contrato.Id);
                }

                foreach (var cp in contaAPagars)
                {
                    new TransacaoRealizadaService().Salva(
                        sessionId,
                        "CONTAS A PAGAR",
                        cp.Id > maiorIdOriginal ? "INCLUSÃO" : "ALTERAÇÃO",
                        cp.Id,
                        "Via contrato");
                }

                WorkingUnit.CommitTransaction();

                // The batch returns only the success flag, with no data.
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
