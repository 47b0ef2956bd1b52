/*
 * Exposes the accounts-payable and financial-movement endpoints of the finance API service. Each
 * method validates the session, calls WorkingUnit.Init for it, reads a JSON body from the request
 * stream (or takes a string id) and hands the work to repositories, readers, managers or services.
 * The outcome is wrapped in an ApiResponseDTO carrying IsSucesso plus either serialized Dados or
 * the exception message. Methods that write open a transaction after Init, commit only after the
 * audit record is written through TransacaoRealizadaService, and roll back in catch; the listing
 * methods never start one. FinalizeWork runs in every finally, whether the call succeeded or
 * failed.
 */
using BusinessObjects.manager;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.Frotas;
using Domain.IRPF;
using Domain.Vendas;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Moves a financial movement to a new date and carries that date to the linked payment,
        /// receipt or advance, to its accounting entry and IRPF processing, and to both sides of a
        /// transfer between accounts when the movement belongs to one.
        /// </summary>
        public ApiResponseDTO AlteraDataDeMovimentacaoFinanceira(string sessionId, Stream inputStream)
        {
            // This call sits before the try, so anything it raises reaches the caller directly
            // instead of becoming an IsSucesso false response, and FinalizeWork does not run for
            // it.
            SessionController.ValidateSession(sessionId);

            try
            {
                // Init must come before StartTransaction; every write below shares this one
                // transaction, so a throw at any later step rolls back the movement date together
                // with the accounting changes.
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                // The body carries IdOrigem and Data; IdOrigem is the movement id and is reused
                // below as the key for the payment or receipt update and for the accounting entry
                // lookup.
                var alteracaoDeDataDto = JsonConvert.DeserializeObject<AlteracaoDeDataDTO>(dadosEmJSon);

                var movimentacaoFinanceiraBo = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(alteracaoDeDataDto.IdOrigem);
                // A missing movement aborts the whole call; the message comes back in Mensagem
                // after the rollback.
                if (movimentacaoFinanceiraBo == null) throw new Exception("Movimentação não encontrada!");
                // The business object is given the same repository instance so every later save
                // goes through the same context.
                movimentacaoFinanceiraBo.Repositorio = repositorio;

                movimentacaoFinanceiraBo.Data = alteracaoDeDataDto.Data;

                // The movement date is saved and submitted first, before any origin-specific
                // update.
                repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacaoFinanceiraBo);
                repositorio.SubmitChanges();

                LancamentoContabilBO lancamentoContabilBo = null;

                // The match is on exact string literals; any other Origem, including null, falls
                // to default and only the accounting entry is redated.
                switch (movimentacaoFinanceiraBo.Origem)
                {
                    case "Contas a pagar":
                        var pagamentoDeTituloRepository = new PagamentoDeTituloRepository();
                        // The payment update is keyed by the movement id, and the entry is looked
                        // up under origin "MovimentacaoFinanceira" with that same id.
                        pagamentoDeTituloRepository.AlteraDataDePagamento(alteracaoDeDataDto.IdOrigem, alteracaoDeDataDto.Data);
                        lancamentoContabilBo = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", alteracaoDeDataDto.IdOrigem);
                        break;
                    case "Contas a receber":
                        var recebimentoDeTituloRepository = new RecebimentoDeTituloRepository();
                        recebimentoDeTituloRepository.AlteraDataDeRecebimento(alteracaoDeDataDto.IdOrigem, alteracaoDeDataDto.Data);
                        lancamentoContabilBo = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", alteracaoDeDataDto.IdOrigem);
                        break;
                    case "Adiantamento":
                        // For an advance the movement id only locates the linked advance; if none
                        // is found, lancamentoContabilBo stays null and no accounting entry is
                        // changed.
                        var adiantamento = new AdiantamentosManager().ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(alteracaoDeDataDto.IdOrigem);
                        if (adiantamento != null)
                        {
                            var adiantamentoAFornecedorRepository = new AdiantamentoAFornecedorRepository();
                            adiantamentoAFornecedorRepository.AlteraData(adiantamento.Id, alteracaoDeDataDto.Data);
                            // Here the entry is keyed by origin "Adiantamento" and the advance's
                            // own id, not by the movement id.
                            lancamentoContabilBo = repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamento.Id);
                        }
                        break;
                    default:
                        lancamentoContabilBo = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", alteracaoDeDataDto.IdOrigem);
                        break;
                }

                if (lancamentoContabilBo != null)
                {
                    // The entry's reference date follows the new movement date; Valida runs before
                    // Salva, so an entry it rejects throws and undoes everything above.
                    lancamentoContabilBo.DataReferencia = alteracaoDeDataDto.Data;

                    lancamentoContabilBo.Repositorio = repositorio;
                    lancamentoContabilBo.Valida();
                    repositorio.LancamentosContabeis.Salva(lancamentoContabilBo);
                    repositorio.SubmitChanges();

                    // The entry is submitted before LancamentoIRPFService.Contabiliza is called
                    // with it.
                    new LancamentoIRPFService(repositorio).Contabiliza(lancamentoContabilBo);
                }

                // When the movement belongs to a transfer between accounts, the transfer's
                // AlteraData is applied and both movements and both accounting entries are saved
                // in one SubmitChanges, then each side's entry goes through IRPF processing.
                if (movimentacaoFinanceiraBo.IdTransferencia.HasValue)
                {
                    var transferenciaEntreContasBo = repositorio.TransferenciasEntreContas.Consulta(movimentacaoFinanceiraBo.IdTransferencia.Value);
                    if (transferenciaEntreContasBo != null)
                    {
                        transferenciaEntreContasBo.Repositorio = repositorio;
                        transferenciaEntreContasBo.AlteraData(alteracaoDeDataDto.Data);
                        repositorio.TransferenciasEntreContas.SalvaTransferencia(transferenciaEntreContasBo);
                        repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferenciaEntreContasBo.MovimentacaoFinanceiraDeOrigem);
                        repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferenciaEntreContasBo.MovimentacaoFinanceiraDeDestino);

                        repositorio.LancamentosContabeis.Salva(transferenciaEntreContasBo.LancamentoContabilDeOrigem);
                        repositorio.LancamentosContabeis.Salva(transferenciaEntreContasBo.LancamentoContabilDeDestino);

                        repositorio.SubmitChanges();

                        new LancamentoIRPFService(repositorio).Contabiliza(transferenciaEntreContasBo.LancamentoContabilDeOrigem);
                        new LancamentoIRPFService(repositorio).Contabiliza(transferenciaEntreContasBo.LancamentoContabilDeDestino);
                    }
                }

                var transacaoRealizadaService = new TransacaoRealizadaService();
                // The audit text holds the new date as day/month/year and is recorded before
                // CommitTransaction.
                transacaoRealizadaService.Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", alteracaoDeDataDto.IdOrigem, $"Nova data: {alteracaoDeDataDto.Data:dd/MM/yyyy}");

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception e)
            {
                // Rollback discards every change made in the try; only e.Message is returned to
                // the client.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Changes only the due date of a financial movement through
        /// MovimentacaoFinanceiraRepository.AlteraVencimento; unlike
        /// AlteraDataDeMovimentacaoFinanceira it touches no payment, accounting entry or transfer.
        /// </summary>
        public ApiResponseDTO AlteraVencimentoDeMovimentacaoFinanceira(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                // The same AlteracaoDeDataDTO is reused: IdOrigem is the movement id and Data is
                // the new due date.
                var alteracaoDeVencimentoDto = JsonConvert.DeserializeObject<AlteracaoDeDataDTO>(dadosEmJSon);

                var movimentacaoFinanceiraRepository = new MovimentacaoFinanceiraRepository();
                movimentacaoFinanceiraRepository.AlteraVencimento(alteracaoDeVencimentoDto.IdOrigem, alteracaoDeVencimentoDto.Data);

                var transacaoRealizadaService = new TransacaoRealizadaService();
                // The audit record is written inside the transaction before the commit, so a
                // failure here also rolls back the due date change.
                transacaoRealizadaService.Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", alteracaoDeVencimentoDto.IdOrigem, $"Novo vencimento: {alteracaoDeVencimentoDto.Data:dd/MM/yyyy}");

                WorkingUnit.CommitTransaction();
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

        /// <summary>
        /// Read-only listing of balance reconciliations for one account; no transaction is started,
        /// so the catch has nothing to roll back.
        /// </summary>
        public ApiResponseDTO ListaConciliacoesDaConta(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                // The body must be a bare JSON integer such as 42, which gives idConta 42; any
                // other shape throws here and returns a failed response.
                var idConta = JsonConvert.DeserializeObject<Int32>(dadosEmJSon);

                var conciliacaoDeSaldoReader = new ConciliacoesDeSaldosReader();
                var conciliacoes = conciliacaoDeSaldoReader.ListaConciliacoesDaConta(idConta);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(conciliacoes) };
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
        /// Read-only: deserializes the summary filters and returns
        /// ResumoDeContasAPagarReader.ConsultaResumo's result as JSON in Dados.
        /// </summary>
        public ApiResponseDTO ListaResumoDeContasAPagar(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                var filtros = JsonConvert.DeserializeObject<FiltroDoResumoDeContasAPagarDTO>(dadosEmJSon);

                var resumoDeContasAPagarReader = new ResumoDeContasAPagarReader();
                var resumo = resumoDeContasAPagarReader.ConsultaResumo(filtros);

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
        /// Read-only: filters from the body go straight to ContasAPagarReader.ListaContasAPagar and
        /// the result is serialized into Dados.
        /// </summary>
        public ApiResponseDTO ListaContasAPagar(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                var filtros = JsonConvert.DeserializeObject<FiltroContasAPagarDTO>(dadosEmJSon);

                var contasAPagarReader = new ContasAPagarReader();
                var contasAPagar = contasAPagarReader.ListaContasAPagar(filtros);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contasAPagar) };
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
        /// Read-only: lists the origins of a set of accounts payable.
        /// </summary>
        public ApiResponseDTO ListaOrigensDeContasAPagar(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                // The body is a JSON array of integer ids, for example [3, 7]; the whole list goes
                // to the reader in one call.
                var idsContasAPagar = JsonConvert.DeserializeObject<List<Int32>>(dadosEmJSon);

                var origensDeContaAPagarReader = new OrigemDeContaAPagarReader();
                var origens = origensDeContaAPagarReader.ListaOrigensDeContasAPagar(idsContasAPagar);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(origens) };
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
        /// Read-only, but it goes through Repositorio.DebitosDeContasAPagar rather than a reader
        /// class; the body is a JSON array of account-payable ids, as in
        /// ListaOrigensDeContasAPagar.
        /// </summary>
        public ApiResponseDTO ListaDebitosDeContasAPagar(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                var idsContasAPagar = JsonConvert.DeserializeObject<List<Int32>>(dadosEmJSon);

                var debitosDeContasAPagar = repositorio.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(idsContasAPagar);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(debitosDeContasAPagar) };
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
        /// Settles accounts payable against a supplier's advance balance. When the chosen origin
        /// balance sits in a different advance account than the destination, ValorTotalDaBaixa is
        /// first moved between the two, creating the destination account if needed, and accounted;
        /// then the settlement runs, rebate billables are optionally generated, and the refreshed
        /// accounts payable are returned.
        /// </summary>
        public ApiResponseDTO CompensaContasAPagar(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                var compensacaoDTO = JsonConvert.DeserializeObject<CompensacaoDeContasAPagarDTO>(dadosEmJSon);

                var adiantamentosAFornecedoresParaBaixaReader = new AdiantamentosAFornecedoresParaBaixaReader();
                // Advance balances are listed for the DTO's company and supplier; the origin is
                // the entry whose IdContaDeAdiantamento matches IdContaDeAdiantamentoDeOrigem.
                var adiantamentosParaBaixa = adiantamentosAFornecedoresParaBaixaReader.ListaAdiantamentos(compensacaoDTO.IdEmpresa, compensacaoDTO.IdFornecedor);

                var saldoDeOrigem = adiantamentosParaBaixa.Saldos.FirstOrDefault(s => s.IdContaDeAdiantamento == compensacaoDTO.IdContaDeAdiantamentoDeOrigem);
                // Starts empty so that, when no transfer is needed, the audit record for transfers
                // below gets an empty id list.
                var transfs = new List<AdiantamentoAFornecedorBO>();

                // Equal ids mean the balance already sits in the destination account, and the
                // whole transfer block is skipped.
                if (saldoDeOrigem.IdContaDeAdiantamento != compensacaoDTO.IdContaDeAdiantamento)
                {
                    // An id of 0 means no destination account was chosen, so the query is skipped
                    // and a new account is created below.
                    var contaDeAdiantamentoDeDestino = compensacaoDTO.IdContaDeAdiantamento == 0 ? null : repositorio.ContasDeAdiantamento.Consulta(compensacaoDTO.IdContaDeAdiantamento);
                    if (contaDeAdiantamentoDeDestino == null)
                    {
                        // The new account is tied to the accounting account stored under this
                        // parameter key; without it the call throws and rolls back.
                        var contaContabilBo = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES");
                        if (contaContabilBo == null) throw new Exception("Conta contábil de adiantamentos não encontrada!");

                        var fornecedor = repositorio.ClientesFornecedores.Consulta(compensacaoDTO.IdFornecedor);
                        if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
                        fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;

                        contaDeAdiantamentoDeDestino = new ContaDeAdiantamentoBO { Ativa = true, IdContaContabil = contaContabilBo.Id, IdEmpresa = compensacaoDTO.IdEmpresa, IdTitular = compensacaoDTO.IdFornecedor };
                        repositorio.ContasDeAdiantamento.Salva(contaDeAdiantamentoDeDestino);
                        // Submitting here lets the new account's Id be read and written back into
                        // the DTO, so ExecutaBaixa works against the account just created.
                        repositorio.SubmitChanges();

                        compensacaoDTO.IdContaDeAdiantamento = contaDeAdiantamentoDeDestino.Id;
                    }

                    contaDeAdiantamentoDeDestino.Repositorio = repositorio;

                    var contaDeAdiantamentoDeOrigem = repositorio.ContasDeAdiantamento.Consulta(saldoDeOrigem.IdContaDeAdiantamento);
                    if (contaDeAdiantamentoDeOrigem == null) throw new Exception("Conta de adiantamento não encontrada!");
                    contaDeAdiantamentoDeOrigem.Repositorio = repositorio;

                    // The transfer takes the origin account, the destination account, the
                    // settlement date and the total settlement value.
                    var transferenciaDeAdiantamentoAFornecedorBo = new TransferenciaDeAdiantamentoAFornecedorBO(contaDeAdiantamentoDeOrigem, contaDeAdiantamentoDeDestino, compensacaoDTO.DataDaBaixa, compensacaoDTO.ValorTotalDaBaixa) { Repositorio = repositorio };
                    // Transfere returns the advance records it produced; they are saved and
                    // submitted before they are accounted.
                    transfs = transferenciaDeAdiantamentoAFornecedorBo.Transfere();

                    repositorio.AdiantamentosAFornecedores.Salva(transfs);
                    repositorio.SubmitChanges();

                    // The first and last returned records are handed to Contabiliza; with a
                    // one-element list both arguments are the same record.
                    var lancamentos = transferenciaDeAdiantamentoAFornecedorBo.Contabiliza(transfs.First(), transfs.Last());

                    repositorio.LancamentosContabeis.Salva(lancamentos);
                    repositorio.SubmitChanges();
                }

                var compensacaoDeContasAPagarService = new CompensacaoDeContasAPagarService();
                // The settlement runs only after any transfer is submitted, using the DTO whose
                // destination id may have been replaced above.
                compensacaoDeContasAPagarService.ExecutaBaixa(sessionId, compensacaoDTO);

                // A boolean system parameter switches on extra behaviour: the settled accounts
                // payable are reloaded, FaturavelDeRebateService builds billables from them, and
                // these are saved and audited under "FILA DE FATURAMENTO".
                var custoBehaviorAtivado = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS");
                if (custoBehaviorAtivado)
                {
                    var contasAPagarBaixadas = repositorio.ContasAPagar.Lista(compensacaoDTO.Baixas.Select(b => b.IdContaAPagar));

                    repositorio.Associa(contasAPagarBaixadas);

                    var faturaveis = new FaturavelDeRebateService(repositorio).GeraFaturaveis(contasAPagarBaixadas);

                    repositorio.Faturaveis.Salva(faturaveis);
                    repositorio.SubmitChanges();

                    var transacaoRealizadaServiceFatu = new TransacaoRealizadaService();
                    transacaoRealizadaServiceFatu.Salva(sessionId, "FILA DE FATURAMENTO", "INCLUSÃO", faturaveis.Select(f => f.Id));
                }

                var transacaoRealizadaService = new TransacaoRealizadaService();
                // Two audit records are written: one for the settled accounts payable and one for
                // the advance transfer records, the latter empty when no transfer ran.
                transacaoRealizadaService.Salva(sessionId, "CONTAS A PAGAR", "BAIXA POR CONTA DE ADIANTAMENTO", compensacaoDTO.Baixas.Select(b => b.IdContaAPagar));
                transacaoRealizadaService.Salva(sessionId, "ADIANTAMENTOS", "TRANSFERÊNCIA", transfs.Select(a => a.Id));

                var idContasAPagarBaixadas = compensacaoDTO.Baixas.Select(p => p.IdContaAPagar).ToList();
                // The settled accounts payable are read back before the commit and returned
                // serialized in Dados.
                var contasAPagar = new ContasAPagarReader().ListaContasAPagar(idContasAPagarBaixadas);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contasAPagar) };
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

        /// <summary>
        /// Returns one account payable by id; the id arrives as a string and is converted with the
        /// ToInt extension. No transaction is opened.
        /// </summary>
        public ApiResponseDTO ConsultaContaAPagar(string sessionId, string idContaAPagar)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var contaAPagarReader = new ContaAPagarReader();

                var contaAPagar = contaAPagarReader.ConsultaContaAPagar(idContaAPagar.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contaAPagar) };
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
        /// Creates a series of recurring accounts payable from one DTO, with their foreign-currency
        /// documents, one accounting entry per account built from a template, and optional
        /// exchange-variation entries, then returns the created accounts as listed by
        /// ContasAPagarReader.
        /// </summary>
        public ApiResponseDTO SalvaContasAPagarRecorrentes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var streamReader = new StreamReader(inputStream);
                var dadosEmJSon = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<LancamentoDeContasAPagarRecorrentesDTO>(dadosEmJSon);

                var contasAPagarBuilder = new ContaAPagarBuilder();
                // The builder expands the single DTO into the list of accounts payable that is
                // saved below.
                var contasAPagar = contasAPagarBuilder.CriaContasAPagar(dto);

                repositorio.Associa(contasAPagar);
                repositorio.ContasAPagar.Salva(contasAPagar);
                // Submitted before anything else so the accounts exist when their documents and
                // accounting entries are created, and their ids can be audited.
                repositorio.SubmitChanges();

                // Only accounts that carry a foreign-currency document contribute one; when none
                // do, nothing is saved for documents.
                var documentos = contasAPagar.Where(c => c.DocumentoEmMoedaEstrangeira != null).Select(c => c.DocumentoEmMoedaEstrangeira).ToList();

                repositorio.Associa(documentos);

                if (documentos.Any())
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(documentos);
                    repositorio.SubmitChanges();
                }

                var lancamentos = new List<LancamentoContabilBO>();

                // Entries are built only when the template has partidas; each account gets its own
                // entry and it is validated one by one, so one rejected entry rolls back every
                // account in the series.
                if (dto.LancamentoContabil.Partidas.Any())
                {
                    foreach (var contaAPagar in contasAPagar)
                    {
                        var lancamento = new LancamentoContabilFactory().Cria(dto.LancamentoContabil, contaAPagar);
                        lancamento.Repositorio = repositorio;
                        lancamento.Valida();
                        lancamentos.Add(lancamento);
                    }
                }

                // Exchange-variation entries also require partidas in the template and a nonzero
                // variation. The parametrized accounting accounts are loaded once outside the
                // loop; for example, three accounts with both conditions met yield six entries
                // saved together.
                if (dto.LancamentoContabil.Partidas.Any() && dto.ValorDaVariacaoCambial != 0)
                {
                    var contasContabeisParametrizadas = repositorio.ContasContabeis.ListaContasParametrizadas();

                    foreach (var contaAPagar in contasAPagar)
                    {
                        var lancamentoDeVariacaoCambial = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(dto, contaAPagar, contasContabeisParametrizadas);
                        lancamentoDeVariacaoCambial.Repositorio = repositorio;
                        lancamentos.Add(lancamentoDeVariacaoCambial);
                    }
                }

                // All entries, ordinary and exchange-variation, are saved in a single call and
                // submitted once.
                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();

                var transacaoRealizadaService = new TransacaoRealizadaService();
                var contasAPagarIds = contasAPagar.Select(c => c.Id).ToList();
                transacaoRealizadaService.Salva(sessionId, "CONTAS A PAGAR", "INCLUSÃO", contasAPagarIds);

                // The commit comes before the created accounts are read back, unlike
                // CompensaContasAPagar, which reads before committing.
                WorkingUnit.CommitTransaction();

                var contasAPagarDTO = new ContasAPagarReader().ListaContasAPagar(contasAPagarIds);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(contasAPagarDTO) };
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
