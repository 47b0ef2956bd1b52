/*
 * Exposes service endpoints for accounts payable and receivable: deleting payables, changing their
 * due dates, recording payment of titles, and listing receivables and their summary. Each endpoint
 * validates the session, reads the whole request stream as JSON into a DTO, and brackets its work
 * between WorkingUnit.Init and WorkingUnit.FinalizeWork. The endpoints that write also open a
 * transaction, commit it only after every step and audit record has succeeded, and roll it back on
 * any exception. Errors inside the try are not thrown to the caller but returned as an
 * ApiResponseDTO with IsSucesso false and the exception message.
 */
namespace VeldeVik.services
{
    using Domain.Servicos;
    using Domain.Vendas;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using DataTransfer.DTO;
    using Newtonsoft.Json;
    using DataAccess.Context;
    using DataAccess.Reader;
    using Domain;
    using Domain.Administracao;
    using Domain.Financeiro;
    using Domain.Frotas;
    using Domain.dto;
    using Domain.ContabilidadeGerencial;
    using Repositorio = DataAccess.Context.Repositorio;
    using System.Text;
    using BusinessObjects.service;
    using ICSharpCode.SharpZipLib.Zip;
    using System.ServiceModel;

    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Deletes the payables named in the ExclusaoDTO together with their dependent records, in
        /// this order: reimbursable expenses on debit notes, foreign-currency documents, accounting
        /// entries and their IRPF entries (for the payable itself, its interest provision and its
        /// exchange variation), supplier-invoice integrations, the payables, and finally one audit
        /// record per payable.
        /// </summary>
        public ApiResponseDTO ExcluiContasAPagar(String sessionId, Stream inputStream)
        {
            // ValidateSession runs before the try, so a failure there propagates to the caller
            // instead of becoming an ApiResponseDTO, and no WorkingUnit or transaction is started.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var data = streamReader.ReadToEnd();

                ExclusaoDTO dto = JsonConvert.DeserializeObject<ExclusaoDTO>(data);

                List<ContaAPagarBO> contasAPagar = repositorio.ContasAPagar.Lista(dto.Ids);

                // Comparing counts rejects the request when an id has no payable, for example 3
                // ids with 2 found; nothing has been changed yet, so the rollback undoes nothing.
                if (contasAPagar.Count != dto.Ids.Count) throw new Exception("Uma ou mais contas a pagar não foram encontradas!");

                repositorio.Associa(contasAPagar);

                // The origin checks reject the whole batch if any single payable came from a
                // freight, service order or financing contract. Payroll and payroll-tax payables
                // pass only when their Valor is zero. Origins are matched by exact string.
                if (contasAPagar.Any(c => c.Origem == "FreteDeCompra")) throw new Exception("Operação não permitida para títulos originados em fretes de compras!");
                if (contasAPagar.Any(c => c.Origem == "FreteDeVenda")) throw new Exception("Operação não permitida para títulos originados em fretes de vendas!");
                if (contasAPagar.Any(c => c.Origem == "FreteDeGraos")) throw new Exception("Operação não permitida para títulos originados em fretes de grãos!");
                if (contasAPagar.Any(c => c.Origem == "Servicos")) throw new Exception("Operação não permitida para títulos originados em ordens de serviços!");
                if (contasAPagar.Any(c => c.Origem == "Financiamento")) throw new Exception("Operação não permitida para títulos originados em contratos de financiamento!");
                if (contasAPagar.Any(c => c.Origem == "Folha Pgto" && c.Valor != 0)) throw new Exception("Operação não permitida para títulos originados em folhas de pagamento!");
                if (contasAPagar.Any(c => c.Origem == "Tributo Sobre Folha" && c.Valor != 0)) throw new Exception("Operação não permitida para títulos originados em tributos sobre folha de pagamento!");

                // Only positive debit note ids are collected; a null or zero id means the payable
                // has no note.
                var idsDeNotasDeDebito = contasAPagar.Where(c => c.IdNotaDeDebito.HasValue && c.IdNotaDeDebito.Value > 0).Select(c => c.IdNotaDeDebito.Value).ToList();

                if (idsDeNotasDeDebito.Any())
                {
                    var notasDeDebito = repositorio.NotasDeDebito.ListaNotas(idsDeNotasDeDebito).ToDictionary(n => n.Id);
                    foreach (var conta in contasAPagar)
                    {
                        if (!conta.IdNotaDeDebito.HasValue || conta.IdNotaDeDebito.Value == 0)
                            continue;

                        // A payable whose note was not returned by ListaNotas is skipped rather
                        // than failing the deletion.
                        if (!notasDeDebito.ContainsKey(conta.IdNotaDeDebito.Value))
                            continue;

                        var notaDeDebito = notasDeDebito[conta.IdNotaDeDebito.Value];
                        notaDeDebito.Repositorio = repositorio;
                        // Removes from the note the reimbursable expense tied to this payable,
                        // identified by the "Conta a Pagar" label and the payable id.
                        notaDeDebito.ExcluiDespesaAReembolsar("Conta a Pagar", conta.Id);
                    }

                    repositorio.SubmitChanges();
                }

                // An IdMoeda greater than zero marks a payable held in a foreign currency; only
                // those payables have currency documents deleted.
                var idsEmMoedaEstrangeira = contasAPagar.Where(c => c.IdMoeda > 0).Select(c => c.Id).ToList();

                if (idsEmMoedaEstrangeira.Any())
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Pagar", idsEmMoedaEstrangeira);
                    repositorio.SubmitChanges();
                }

                repositorio.LancamentosContabeis.Exclui("ContasAPagar", dto.Ids);

                var dataEncerramentoIrpf = repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf;

                // The entries are listed for the same origin and ids, and only those dated
                // strictly after the IRPF closing date have their IRPF entries removed. An entry
                // dated exactly on the closing date is therefore kept.
                var lancamentosContabeis = repositorio.LancamentosContabeis.Lista("ContasAPagar", dto.Ids);

                var lancamentosIrpf = lancamentosContabeis.Where(l => l.DataReferencia > dataEncerramentoIrpf).Select(l => l.Id).ToList();

                repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(lancamentosIrpf);

                // Any nonzero provision, negative included, selects the payable here. The exclude,
                // list, filter and IRPF steps repeat the pattern used for the payable's own
                // entries.
                var idsComProvisao = contasAPagar.Where(c => c.ValorDosJurosProvisionados != 0).Select(c => c.Id).ToList();

                if (idsComProvisao.Any())
                {
                    repositorio.LancamentosContabeis.Exclui("ProvisaoDeJuros", idsComProvisao);

                    lancamentosContabeis = repositorio.LancamentosContabeis.Lista("ProvisaoDeJuros", idsComProvisao);

                    lancamentosIrpf = lancamentosContabeis.Where(l => l.DataReferencia > dataEncerramentoIrpf).Select(l => l.Id).ToList();

                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(lancamentosIrpf);
                }

                // Exchange-variation entries follow the same pattern, selected by a nonzero
                // ValorDaVariacaoCambial and keyed by their own origin label.
                var idsEmVariacao = contasAPagar.Where(c => c.ValorDaVariacaoCambial != 0).Select(c => c.Id).ToList();

                if (idsEmVariacao.Any())
                {
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a pagar", idsEmVariacao);

                    lancamentosContabeis = repositorio.LancamentosContabeis.Lista("Variação cambial de conta a pagar", idsEmVariacao);

                    lancamentosIrpf = lancamentosContabeis.Where(l => l.DataReferencia > dataEncerramentoIrpf).Select(l => l.Id).ToList();

                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(lancamentosIrpf);
                }

                // Each SubmitChanges pushes one step's changes inside the still-open transaction,
                // so the accounting and integration rows are gone before the payables themselves
                // are deleted.
                repositorio.SubmitChanges();

                repositorio.ContasAPagar.ExcluiIntegracoesDeContasAPagarComNotasFiscaisDeFornecedores(dto.Ids);

                repositorio.SubmitChanges();

                repositorio.ContasAPagar.ExcluiContasAPagar(dto.Ids);

                repositorio.SubmitChanges();

                // One builder is reused and cleared for each payable, so every audit text holds
                // only that payable's fields.
                var sb = new StringBuilder();

                foreach (var cap in contasAPagar)
                {
                    sb.Clear();
                    sb.AppendLine($"Emissão: {cap.DataEmissao:dd/MM/yyyy}");
                    sb.AppendLine($"Vencimento: {cap.DataVencimento:dd/MM/yyyy}");
                    // The details come from the entities loaded before the deletion, so they are
                    // still available after the rows are removed.
                    sb.AppendLine($"Fornecedor: {cap.Fornecedor.Nome}");
                    if (!string.IsNullOrWhiteSpace(cap.NumeroDocumento)) sb.AppendLine($"Documento: {cap.NumeroDocumento}");
                    if (!string.IsNullOrWhiteSpace(cap.NumeroParcela)) sb.AppendLine($"Parcela: {cap.NumeroParcela}");
                    if (!string.IsNullOrWhiteSpace(cap.Observacoes)) sb.AppendLine($"Observações: {cap.Observacoes}");
                    sb.AppendLine($"Valor principal: {cap.ValorPrincipal:#,##0.00}");
                    // The provision line appears only for positive values, although any nonzero
                    // value drove the provision deletion above.
                    if (cap.ValorDosJurosProvisionados > 0) sb.AppendLine($"Provisão de juros: {cap.ValorDosJurosProvisionados:#,##0.00}");
                    // The same justification is appended to every payable's text. The
                    // null-conditional keeps a request without a Justificativa from failing.
                    if (!string.IsNullOrWhiteSpace(dto.Justificativa?.Texto)) sb.AppendLine($"Justificativa: {dto.Justificativa.Texto}");
                    var trs = new TransacaoRealizadaService();
                    // Audit records are written inside the transaction, so a failure here also
                    // rolls back the whole deletion.
                    trs.Salva(sessionId, "CONTAS A PAGAR", "EXCLUSÃO", cap.Id, sb.ToString());
                }

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception ex)
            {
                // The rollback undoes every SubmitChanges made so far; FinalizeWork in the finally
                // block runs on both the success and the failure path.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Sets one new due date on every listed payable through AlteraDataDeVencimento, saves
        /// them, and writes a single audit record covering all the ids.
        /// </summary>
        public ApiResponseDTO AlteraVencimentoDeContasAPagar(String sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var data = streamReader.ReadToEnd();

                var dto = JsonConvert.DeserializeObject<AlteracaoDeVencimentoDeContasAPagarDTO>(data);

                var repositorioDeContasAPagar = repositorio.ContasAPagar;
                List<ContaAPagarBO> contasAPagarBoToChange = repositorioDeContasAPagar.Lista(dto.IdsContasAPagar);

                // Any id without a payable aborts the request before a date is changed.
                if (contasAPagarBoToChange.Count != dto.IdsContasAPagar.Count) throw new Exception("Conta(s) a pagar não encontrada(s)!");

                repositorio.Associa(contasAPagarBoToChange);

                foreach (var conta in contasAPagarBoToChange)
                {
                    // An exception raised for any single payable rolls back the change for the
                    // whole batch.
                    conta.AlteraDataDeVencimento(dto.DataDeVencimento);
                }

                repositorio.ContasAPagar.Salva(contasAPagarBoToChange);

                repositorio.SubmitChanges();

                // One audit entry covers every id and records the new date formatted as
                // dd/MM/yyyy.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", dto.IdsContasAPagar, $"Novo vencimento {dto.DataDeVencimento:dd/MM/yyyy}");

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes one of two paths depending on IsPendente: it either stores an approval request or
        /// executes the payment. Both paths then return the listed titles serialized as JSON.
        /// </summary>
        public ApiResponseDTO SalvaPagamentoDeTitulos(String sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The user is needed only on the pending path, where it is recorded in the
                // approval.
                var usuario = SessionController.GetSession(sessionId).Usuario;
                var streamReader = new StreamReader(inputStream);
                var data = streamReader.ReadToEnd();

                var pagamentoDeTitulosDTO = JsonConvert.DeserializeObject<PagamentoDeTitulosDTO>(data);

                // For a pending request no payment is executed; an approval built from the
                // company, the user and the whole DTO is stored instead.
                if (pagamentoDeTitulosDTO.IsPendente)
                {
                    var aprovacao = new AprovacaoBuilder().GeraPagamentoDeTituloComAcrescimo(
                        pagamentoDeTitulosDTO.IdEmpresa, usuario.Id, pagamentoDeTitulosDTO);

                    repositorio.Aprovacoes.IncluiAprovacao(aprovacao);
                    repositorio.SubmitChanges();
                }
                else
                {
                    new PagamentoDeTitulosService(sessionId, pagamentoDeTitulosDTO).ExecutaPagamento();

                    // The rebate step runs only when this system parameter reads as true.
                    var customizacaoCompras = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS");

                    if (customizacaoCompras)
                    {
                        // The titles are loaded after ExecutaPagamento, so GeraFaturaveis works on
                        // their state following the payment.
                        var titulos = repositorio.ContasAPagar.Lista(pagamentoDeTitulosDTO.IdsTitulosPagos);
                        repositorio.Associa(titulos);

                        var faturaveis = new FaturavelDeRebateService(repositorio).GeraFaturaveis(titulos);
                        repositorio.Faturaveis.Salva(faturaveis);
                        repositorio.SubmitChanges();

                        // The billables are audited only after SubmitChanges, and each Id is
                        // passed to the audit record.
                        new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "INCLUSÃO", faturaveis.Select(f => f.Id));
                    }
                }

                // The titles are read inside the open transaction. On the pending path no payment
                // ran in this method, so the returned data reflects the titles before any payment.
                var readerDeTitulos = new ContasAPagarReader();

                var titulosDTO = readerDeTitulos.ListaContasAPagar(pagamentoDeTitulosDTO.IdsTitulosPagos);

                // The commit comes after the read, so a failure in listing the titles also rolls
                // back the payment or the approval.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(titulosDTO) };
            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// This endpoint only reads data and opens no transaction, so its catch has nothing to roll
        /// back; FinalizeWork still runs.
        /// </summary>
        public ApiResponseDTO ListaResumoDeContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var data = streamReader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDoResumoDeContasAReceberDTO>(data);

                // The filter DTO is passed unchanged to the reader, and the summary it returns is
                // serialized into Dados.
                var resumo = new ResumoDeContasAReceberReader().ListaResumo(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(resumo) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Follows the same read-only pattern as the summary endpoint but returns the detailed
        /// receivables that match the filter.
        /// </summary>
        public ApiResponseDTO ListaContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var data = streamReader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroContasAReceberDTO>(data);

                var contas = new ContasAReceberReader().ListaContasAReceber(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contas) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

    }
}
