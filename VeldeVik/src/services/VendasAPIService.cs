/*
 * Serves the sales area as WCF operations that read contracts, delivery confirmations, outgoing
 * invoices, operation types, freights, orders, invoices, MDFe and CTe records, and that save,
 * delete or record fiscal events on them. Each operation validates the session, starts a
 * WorkingUnit for it, and takes its input from string parameters or a JSON request body. It then
 * hands that input to a Reader for queries, or to a Repositorio and its business objects for
 * writes. Most writes open a transaction, submit changes step by step, log a TransacaoRealizada
 * entry and commit, rolling back on any exception. Every operation ends in FinalizeWork.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Infra.TypeExtension;
using Newtonsoft.Json;
using DataTransfer.DTO;
using WebDocumentos;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MobileDataTransfer.DTO;
using DataAccess.Context;
using DataTransfer.Proxy;
using Domain.Vendas;
using DataAccess.Reader;
using Constants.VO;
using Domain.Administracao;
using Domain.Financeiro;
using Domain.Estoques;
using System.Data.Linq;
using BusinessObjects.service;

namespace VeldeVik.services {
    /// <summary>
    /// WCF endpoint for the sales area. Every operation answers with an ApiResponseDTO: on success
    /// Dados holds the JSON-serialised result, on failure IsSucesso is false and Mensagem carries
    /// the exception text. Write operations run inside one WorkingUnit transaction and record a
    /// TransacaoRealizada log entry before the commit.
    /// </summary>
    public class VendasAPIService : IVendasAPIService {
        public ApiResponseDTO ListaContratosDoAno(string sessionId, string idAnoAgricola) {
            // ValidateSession is called before the try block. If it throws, the exception reaches
            // WCF directly instead of becoming a failed ApiResponseDTO, and neither Init nor
            // FinalizeWork runs for this call. Most operations below follow the same order;
            // RelatorioDeVendas is the exception.
            var session = SessionController.ValidateSession(sessionId);
            try {
                ContratosDeVendaDeGraosDTO lista;
                // WorkingUnit.Init runs after the session check, and FinalizeWork in the finally
                // block releases it on every path.
                WorkingUnit.Init(sessionId);
                // ToInt from Infra.TypeExtension converts the query-string text. Because the
                // conversion runs inside the try, any exception it raises comes back in Mensagem
                // rather than escaping. The reader receives the year Id and returns the whole DTO
                // for that year, which is serialised unchanged.
                lista = new ContratosDeVendaDeGraosReader().ListaContratosDoAno(idAnoAgricola.ToInt());
                // Dados holds JSON text rather than an object, so the client decodes it a second
                // time after reading the response itself. The same convention holds for every
                // Dados value in this class.
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                // Only the exception message is returned. The exception type and stack are
                // dropped, so callers see just the text. No rollback is needed, because this read
                // opened no transaction.
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                // This finally block also runs when Init itself threw, so FinalizeWork is reached
                // on every path once the try has been entered.
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaContratosDoCliente(string sessionId, string idEmpresa, string idCliente, string idAnoAgricola, string idItemDeEstoque) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                List<ContratoDeVendaDeGraosProxy> lista;
                WorkingUnit.Init(sessionId);
                // The four ids are converted in the order the reader method takes them: company,
                // customer, agricultural year, stock item. Each arrives as separate query-string
                // text and passes through ToInt inside the try.
                lista = new ContratoDeVendaDeGraosReader().ListaContratos(idEmpresa.ToInt(), idCliente.ToInt(), idAnoAgricola.ToInt(), idItemDeEstoque.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaContratosComEntregaAutorizada(string sessionId, string idItemDeEstoque, string idCliente, string idAnoAgricola) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                List<ContratoDeVendaDeGraosProxy> lista;
                WorkingUnit.Init(sessionId);
                // Only contracts the reader returns as authorised for delivery are listed,
                // filtered by stock item, customer and agricultural year. The argument order here
                // differs from ListaContratosDoCliente, so each call must match its own reader
                // signature.
                lista = new ContratoDeVendaDeGraosReader().ListaContratosComEntregaAutorizada(idItemDeEstoque.ToInt(), idCliente.ToInt(), idAnoAgricola.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaContratosDaEmpresaECliente(string sessionId, string idEmpresa, string idCliente) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                List<ContratoDeVendaDeGraosProxy> lista;
                WorkingUnit.Init(sessionId);
                // Unlike the other contract lists, this one is filtered only by company and
                // customer, with no year or stock item.
                lista = new ContratoDeVendaDeGraosReader().ListaContratosDaEmpresaECliente(idEmpresa.ToInt(), idCliente.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaConfirmacoesDeEntrega(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                ConfirmacoesDeEntregaDTO lista;
                WorkingUnit.Init(sessionId);
                // The whole request body is read as text and deserialised into the filter. An
                // empty or malformed body throws and comes back as Mensagem.
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDeConfirmacoesDeEntregaDTO dto = JsonConvert.DeserializeObject<FiltroDeConfirmacoesDeEntregaDTO>(inputString);
                // The deserialised filter goes to the reader as it is. Fields left out of the JSON
                // keep the defaults they get from deserialisation.
                lista = new ConfirmacoesDeEntregaReader().ListaConfirmacoes(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaNotasFiscaisDeSaida(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                NotasFiscaisDeSaidaDTO lista;
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // This uses the same body-as-filter pattern as ListaConfirmacoesDeEntrega, here
                // for outgoing invoices. The filter type decides which fields the client may send.
                FiltroDeNotasFiscaisDeSaidaDTO dto = JsonConvert.DeserializeObject<FiltroDeNotasFiscaisDeSaidaDTO>(inputString);
                lista = new NotasFiscaisDeSaidaReader().ListaNotas(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves an outgoing invoice together with everything derived from it: stock movements,
        /// accounting entries, IRPF entries, pending duplicate-change approvals and the settlement
        /// of receivable forecasts. All steps share one transaction, so any exception in any step
        /// undoes the whole save.
        /// </summary>
        public ApiResponseDTO SalvaNotaFiscalDeSaida(string sessionId, Stream inputStream) {
            // A session failure here escapes before the transaction starts, so there is nothing to
            // roll back and the catch block below is not reached.
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // StartTransaction follows Init, and every SubmitChanges below runs inside this
                // one transaction until the commit or the rollback at the end. The intermediate
                // submits make generated Ids and saved rows visible to later steps within the
                // request.
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The user comes from the stored session, not from the request body. Its Id is
                // recorded as the requester when a duplicate-change approval is built.
                var usuario = SessionController.GetSession(sessionId).Usuario;
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // NumeroNotaFiscal, Id and TimeStamp on this dto may be rewritten further down,
                // and this same object is serialised back as the response.
                NotaFiscalDeSaidaDTO dto = JsonConvert.DeserializeObject<NotaFiscalDeSaidaDTO>(inputString);
                // An Id above zero marks an update. Before anything is removed, the main
                // accounting entry of the invoice is loaded and checked with ValidaAnoAgricola. If
                // that check throws, the save stops before any entry has been deleted.
                if (dto.Id > 0) {
                    //exclui eventuais lancamentos anteriores
                    var lancamento = repositorio.LancamentosContabeis.Consulta("Nota Fiscal de Saída", dto.Id);
                    if (lancamento != null) {
                        lancamento.Repositorio = repositorio;
                        lancamento.ValidaAnoAgricola();
                        // The main entry is deleted only when the lookup found it. The two entries
                        // below are deleted by origin text and invoice Id without a prior lookup.
                        repositorio.LancamentosContabeis.Exclui("Nota Fiscal de Saída", dto.Id);
                    }
                    repositorio.LancamentosContabeis.Exclui("Baixa de Estoque NF Saída", dto.Id);
                    repositorio.LancamentosContabeis.Exclui("Embarque Direto NF Saída", dto.Id);
                }
                if (dto.Id > 0) {
                    //exclui eventuais movimentos ja existentes
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Nota Fiscal de Saída", dto.Id);
                    repositorio.SubmitChanges();
                }
                // The state registration is read before the invoice so that its numbering setting
                // can be applied to the dto. A missing registration aborts with a message and the
                // transaction is rolled back.
                InscricaoEstadualBO insc = repositorio.InscricoesEstaduais.Consulta((int)dto.IdInscricaoEstadual);
                if (insc == null) throw new Exception("Inscrição estadual não encontrada!");
                // Giving the BO this request's repository lets its own queries run in the same
                // context and transaction.
                insc.Repositorio = repositorio;
                //se for inclusao e a inscricao estadual esta com numeracao automatica
                //define numero para a nota fiscal
                if (dto.Id == 0 && insc.IsNumeracaoAutomatica) {
                    // The number comes from the last invoice of this state registration plus one.
                    // For example, a last number of 1040 gives "1041". This only happens on
                    // inclusion; an update keeps the number it already has.
                    dto.NumeroNotaFiscal = (repositorio.NotasFiscaisDeSaida.ConsultaNumeroDaUltimaNota(insc.Id) + 1).ToString();
                }
                // An update requires the invoice to exist. A missing one aborts the save.
                NotaFiscalDeSaidaBO notaFiscal = dto.Id == 0 ? new NotaFiscalDeSaidaBO() : repositorio.NotasFiscaisDeSaida.Consulta(dto.Id);
                if (notaFiscal == null) throw new Exception("Nota fiscal não encontrada!");
                notaFiscal.Repositorio = repositorio;
                // A duplicate-change request is stored as an approval instead of being applied
                // directly. Only one pending request per invoice is allowed.
                if (dto.AlteracaoDeDuplicatas != null) {
                    // The pending-approval lookup uses the Id the invoice object holds before
                    // Atualiza has applied the dto. The company passed to the builder is likewise
                    // the one currently on the invoice, not the one in the request.
                    var aprovacoesExistentes = repositorio.Aprovacoes.ListaAprovacoesPendentes(OperacaoAAprovarVO.AlteracaoDeDuplicatasDeNFDeVenda.Codigo, notaFiscal.Id);
                    if (aprovacoesExistentes.Any()) throw new Exception("Alteração de vencimento não permitida porque há outra solicitação pendente para o mesmo documento!");
                    var aprovacao = new AprovacaoBuilder().GeraAlteracaoDeDuplicatasDeNFDeVenda(notaFiscal.IdEmpresa, usuario.Id, dto.AlteracaoDeDuplicatas);
                    repositorio.Aprovacoes.IncluiAprovacao(aprovacao);
                    // The approval is submitted before the invoice itself is updated, so it
                    // persists alongside the rest of the save.
                    repositorio.SubmitChanges();
                }
                // Atualiza applies the client's data to the BO, whether it is new or loaded. Every
                // later step reads the merged BO rather than the dto.
                notaFiscal.Atualiza(dto);
                // Validation runs after Atualiza, so it checks the merged state.
                notaFiscal.Valida();
                // Salva registers the invoice and SubmitChanges writes it. On an inclusion, this
                // is the point where the Id and TimeStamp read below become known.
                repositorio.NotasFiscaisDeSaida.Salva(notaFiscal);
                repositorio.SubmitChanges();
                // This must be computed before dto.Id is overwritten on the next line. If moved
                // after it, every save would be logged as an update.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                // The generated Id and the current TimeStamp go back to the client, so its next
                // save targets this row and passes the concurrency check.
                dto.Id = notaFiscal.Id;
                dto.TimeStamp = notaFiscal.TimeStamp;
                // Stock movements are generated only for items that name a storage location. Items
                // without one touch no stock.
                if (notaFiscal.ItensComIndicacaoDeLocalDeArmazenagem.Any()) {
                    // IsSaida picks the direction: an outgoing invoice generates stock exits and
                    // an incoming one generates stock entries. Both branches submit the movements
                    // before they post any accounting entry.
                    if (notaFiscal.IsSaida) {
                        var movimentos = notaFiscal.GeraSaidasDeEstoque();
                        repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                        // The movements must be submitted first, because the balance check reads
                        // them from the database.
                        repositorio.SubmitChanges();
                        //valida saldos apos os movimentos terem sido gravados
                        repositorio.SaldosDeEstoque.Valida(movimentos);
                        // Return invoices move stock but get no stock-cost accounting entry here.
                        if (!notaFiscal.IsDevolucao) {
                            var lancamento = notaFiscal.ContabilizaSaidasDeEstoque();
                            repositorio.LancamentosContabeis.Salva(lancamento);
                            repositorio.SubmitChanges();
                        }
                    } else {
                        // The incoming branch posts its stock accounting entry without the balance
                        // check and without the return exclusion used in the outgoing branch.
                        var movimentos = notaFiscal.GeraEntradasEmEstoque();
                        repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                        repositorio.SubmitChanges();
                        var lancamento = notaFiscal.ContabilizaEntradasEmEstoque();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                    }
                }
                // Items that carry an origin crop are direct shipments from the field. They get
                // their own entries, and only when the operation type is marked as accountable.
                if (notaFiscal.NaturezaDeOperacao.IsContabilizavel && notaFiscal.ItensComIndicacaoDeLavouraDeOrigem.Any()) {
                    // Outgoing and incoming invoices use opposite direct-shipment postings. Each
                    // is saved and submitted immediately.
                    if (notaFiscal.IsSaida) {
                        //contabiliza embarques diretos
                        var lancamento = notaFiscal.ContabilizaEmbarqueDireto();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                    } else {
                        //contabiliza devolucoes de embarques diretos
                        var lancamento = notaFiscal.ContabilizaDevolucaoDeEmbarqueDireto();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                    }
                }
                // This section posts the revenue-side entry. An outgoing invoice gets at most one
                // of a sale or a purchase return. An incoming accountable invoice gets the general
                // entry-invoice posting. A non-accountable operation type gets none of them.
                if (notaFiscal.IsSaida) {
                    // A sale is recognised only for accountable invoice-type notes whose purpose
                    // is not a return. Returns fall through to the purchase-return branch.
                    if (notaFiscal.NaturezaDeOperacao.IsContabilizavel && notaFiscal.Tipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscalFatura && notaFiscal.Finalidade != FinalidadeDeNFeVO.Devolucao.Codigo) {
                        //contabiliza vendas
                        var lancamento = notaFiscal.ContabilizaVenda();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                        // The IRPF entry is derived from the entry just saved, so the save must
                        // happen first.
                        new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                    } else if (notaFiscal.IsDevolucao && !notaFiscal.IsDevolucaoDeAtivoImobilizado && notaFiscal.NaturezaDeOperacao.IsContabilizavel) {
                        //contabiliza devolucao de compra
                        var lancamento = notaFiscal.ContabilizaDevolucaoDeCompra();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                        // As with the sale, the IRPF posting is derived only after the return
                        // entry has been submitted.
                        new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                    }
                } else if (notaFiscal.IsEntrada && notaFiscal.NaturezaDeOperacao.IsContabilizavel) {
                    //contabiliza entradas para outras noats
                    var lancamento = notaFiscal.ContabilizaEntradas();
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();
                    new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                }
                //----inicio da baixa das previsoes
                var previsoes = (dto.Duplicatas == null ? new List<NotaFiscalDeSaidaDTO.Duplicata>() : dto.Duplicatas.Where(d => d.IdPrevisao != null && d.FormaDeBaixaDaPrevisao != null).ToList());
                // Several duplicates may point at the same forecast. The distinct list avoids
                // loading it twice.
                var idsPrevisoes = previsoes.Select(d => (int)d.IdPrevisao).Distinct().ToList();
                // idsApagar collects the forecasts to delete. The loop both fills it and consults
                // it, so a forecast already marked for deletion is not processed again.
                List<int> idsApagar = new List<int>();
                if (idsPrevisoes.Any()) {
                    // Forecasts are indexed by Id, so each duplicate can reach its forecast and
                    // changes accumulate on the same object.
                    var previsoesCar = repositorio.ContasAReceber.Lista(idsPrevisoes).ToDictionary(p => p.Id);
                    // The loop walks the duplicates, not the forecasts, in the order they arrived.
                    // That order decides which duplicate brings a partial settlement down to zero.
                    foreach (var previsao in previsoes) {
                        // This check runs before the dictionary lookup. Without it, a forecast
                        // already removed from the dictionary would be reported as not found and
                        // abort the save.
                        if (idsApagar.Contains((int)previsao.IdPrevisao))
                            continue;
                        // An unknown forecast aborts the whole invoice save through rollback.
                        if (!previsoesCar.ContainsKey((int)previsao.IdPrevisao))
                            throw new Exception(string.Format("Previsão {0} não encontrada!", (int)previsao.IdPrevisao));
                        var previsaoCar = previsoesCar[(int)previsao.IdPrevisao];
                        // A forecast already converted into a receivable title can no longer be
                        // settled this way.
                        if (previsaoCar.Tipo == "Titulo")
                            throw new Exception(string.Format("A previsão {0} não poderá ser baixada por já foi convertida em título!", (int)previsao.IdPrevisao));
                        // The settlement form is compared with exact texts. Excluir deletes the
                        // forecast whatever its value, even when the duplicate is smaller than the
                        // forecast.
                        if (previsao.FormaDeBaixaDaPrevisao == "Excluir") {
                            idsApagar.Add(previsaoCar.Id);
                            // A forecast removed here is missing from the dictionary afterwards. A
                            // later duplicate pointing at the same forecast is therefore skipped.
                            previsoesCar.Remove((int)previsao.IdPrevisao);
                        } else if (previsao.FormaDeBaixaDaPrevisao == "Atualizar o valor") {
                            // Partial settlement subtracts each duplicate in turn. For example, a
                            // forecast of 1000 with duplicates of 600 and 500 drops to 400 and
                            // then to -100, so it is deleted. Any other settlement form leaves the
                            // forecast unchanged.
                            previsaoCar.ValorPrincipal -= previsao.Valor;
                            // Zero counts as fully settled. For example, a forecast of 600 settled
                            // by one duplicate of 600 is deleted rather than kept with a zero
                            // value.
                            if (previsaoCar.ValorPrincipal <= 0) {
                                idsApagar.Add(previsaoCar.Id);
                                previsoesCar.Remove((int)previsao.IdPrevisao);
                            }
                        }
                    }
                    // Deletions and updates are disjoint, because every deleted Id was also
                    // removed from the dictionary.
                    if (idsApagar.Any())
                        repositorio.ContasAReceber.Exclui(idsApagar.Distinct());
                    // The remaining forecasts are saved even when their values did not change,
                    // because the dictionary holds every loaded forecast that was not deleted.
                    if (previsoesCar.Values.Any())
                        repositorio.ContasAReceber.Salva(previsoesCar.Values);
                    // A single submit persists both the deletions and the updated values.
                    repositorio.SubmitChanges();
                }
                //----fim da baixa das previsoes

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", operacao, notaFiscal.Id);
                WorkingUnit.CommitTransaction();
                // The response returns the updated dto, with any assigned number, Id and
                // TimeStamp, rather than the BO.
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
            } catch (Exception e) {
                // Rollback undoes every SubmitChanges made during this request.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records a request to sell to a defaulting customer as an approval. Only one pending
        /// request per origin document is allowed.
        /// </summary>
        public ApiResponseDTO SalvaSolicitacaoDeVendaAInadimplente(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var usuario = SessionController.GetSession(sessionId).Usuario;
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // The body describes the sale request, and its IdOrigem names the document the
                // request is about.
                var dto = JsonConvert.DeserializeObject<VendaAInadimplenteDTO>(inputString);
                var aprovacoesExistentes = repositorio.Aprovacoes.ListaAprovacoesPendentes(OperacaoAAprovarVO.VendaAInadimplente.Codigo, dto.IdOrigem);
                // The duplicate check relies on the pending approvals already stored. Requests for
                // different origins are independent.
                if (aprovacoesExistentes.Any()) throw new Exception("Há outra solicitação pendente para o mesmo documento!");
                // The builder receives the session user's Id and the whole dto. The request is
                // stored only as a pending approval.
                var aprovacao = new AprovacaoBuilder().GeraSolicitacaoDeVendaAInadimplente(usuario.Id, dto);
                repositorio.Aprovacoes.IncluiAprovacao(aprovacao);
                repositorio.SubmitChanges();
                WorkingUnit.CommitTransaction();
                // Success carries no Dados. Unlike the other writes in this class, this one
                // records no TransacaoRealizada entry.
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The session is validated inside the try block, so an invalid session comes back as a
        /// failed response. An unparsable date makes .Value throw, and that also comes back as
        /// Mensagem.
        /// </summary>
        public ApiResponseDTO RelatorioDeVendas(string sessionId, string dataInicial, string dataFinal) {
            try {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // Both dates are converted before the reader runs, so a bad end date fails even
                // when the start date is valid.
                var dados = new RelatorioDeVendasReader().Consulta(dataInicial.ToDateTime().Value, dataFinal.ToDateTime().Value);
                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(dados), IsSucesso = true };
            } catch (Exception ex) {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Natureza de Operação

        public ApiResponseDTO ListaNaturezasDeOperacoes(string sessionId) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Reads every operation type with no filter and returns them in the reader's
                // order.
                List<NaturezaDeOperacaoDTO> naturezasDeOperacao = new NaturezaDeOperacaoReader().Lista();
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(naturezasDeOperacao), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaNaturezaDeOperacao(string sessionId, string idNatureza) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // The Id arrives as text and is converted with ToInt inside the try.
                var natureza = new NaturezaDeOperacaoReader().Consulta(idNatureza.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(natureza), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Id 0 means inclusion. Any other Id must already exist, or the save throws.
        /// </summary>
        public ApiResponseDTO SalvaNaturezaDeOperacao(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                NaturezaDeOperacaoDTO dto = JsonConvert.DeserializeObject<NaturezaDeOperacaoDTO>(inputString);
                var natureza = dto.Id == 0 ? new NaturezaDeOperacaoBO() : repositorio.NaturezasDeOperacoes.Consulta(dto.Id);
                if (natureza == null) throw new Exception("Natureza de operação não encontrada!");
                // Atualiza applies the dto to the BO, whether it is new or loaded, before the BO
                // is registered for saving.
                natureza.Atualiza(dto);
                repositorio.NaturezasDeOperacoes.Salva(natureza);
                repositorio.SubmitChanges();
                // Unlike the invoice save, dto.Id is never rewritten in this method, so the
                // operation label can still be computed after SubmitChanges.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                // The log records the BO's Id. On an inclusion, that is the Id assigned by the
                // submit above.
                new TransacaoRealizadaService().Salva(sessionId, "NATUREZAS DE OPERAÇÕES", operacao, natureza.Id);
                WorkingUnit.CommitTransaction();
                // Only the identifier of the saved record is returned, not the full record.
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(natureza.Identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ExcluiNaturezaDeOperacao(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // The body is a bare JSON integer, such as 42.
                int id = JsonConvert.DeserializeObject<int>(inputString);
                // Deletion goes straight through the repository by Id. No existence check runs
                // here, unlike the MDFe and CTe deletions.
                repositorio.NaturezasDeOperacoes.Exclui(id);
                repositorio.SubmitChanges();
                // The log uses the Id sent by the client.
                new TransacaoRealizadaService().Salva(sessionId, "NATUREZAS DE OPERAÇÕES", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Fretes de Vendas

        /// <summary>
        /// This method has no catch block. Errors propagate to WCF instead of becoming a failed
        /// ApiResponseDTO; only WorkingUnit is still finalised.
        /// </summary>
        public ApiResponseDTO ListaFretesDeVendas(string sessionId, string incluirFretesALiquidar, string incluirFretesLiquidados) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Both flags arrive as query-string text and are turned into booleans. Together
                // they select freights still to be settled, those already settled, or both.
                FretesDeVendasDTO fretes = new FretesDeVendasReader().ListaFretes(incluirFretesALiquidar.ToBool(), incluirFretesLiquidados.ToBool());
                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(fretes), IsSucesso = true };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaFretesDeVendasIdentificados(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // The body is a JSON array of freight Ids, such as [3, 7], and the reader returns
                // only those freights.
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(inputString);
                FretesDeVendasDTO fretes = new FretesDeVendasReader().ListaFretes(ids);
                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(fretes), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Pedidos de Vendas

        public ApiResponseDTO ListaPedidosDeVenda(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDePedidosDeVendaDTO dto = JsonConvert.DeserializeObject<FiltroDePedidosDeVendaDTO>(inputString);
                // The filter in the body decides which sales orders the reader returns.
                var listaPedidosDeVenda = new PedidosDeVendaReader().ListaPedidosDeVenda(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(listaPedidosDeVenda), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        public ApiResponseDTO ListaVendasPorPedido(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDeVendasPorPedidoDTO dto = JsonConvert.DeserializeObject<FiltroDeVendasPorPedidoDTO>(inputString);
                // This uses the same filter-in-body pattern, listing sales per order as the reader
                // builds them.
                var vendas = new VendasPorPedidoReader().ListaVendasPorPedido(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(vendas), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Faturas
        /// <summary>
        /// Like ListaFretesDeVendas, there is no catch block here, so exceptions reach WCF
        /// directly.
        /// </summary>
        public ApiResponseDTO ListaFaturas(string sessionId, string ano, string mes) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Year and month arrive as separate text values. Both are converted before the
                // reader runs.
                var faturas = new FaturasReader().ListaFaturas(ano.ToInt(), mes.ToInt());
                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(faturas), IsSucesso = true };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region MDFe

        public ApiResponseDTO ListaMDFes(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDeMDFesDTO dto = JsonConvert.DeserializeObject<FiltroDeMDFesDTO>(inputString);
                // The MDFe list is driven entirely by the filter DTO read from the body.
                MDFesDTO lista = new MDFesReader().ListaMDFes(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaMDFe(string sessionId, string idMDFe) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // The reader loads one MDFe by its Id and returns it as a DTO.
                MDFeDTO dto = new MDFeReader().ConsultaMDFe(idMDFe.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(dto), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO SalvaMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // NumeroDoManifesto on this dto may be filled in below before the dto reaches the
                // BO.
                MDFeDTO dto = JsonConvert.DeserializeObject<MDFeDTO>(inputString);
                InscricaoEstadualBO insc = repositorio.InscricoesEstaduais.Consulta(dto.IdInscricaoEstadual);
                if (insc == null) throw new Exception("Inscrição estadual não encontrada!");
                // A registration that already has a repository keeps it; otherwise it gets this
                // request's repository.
                insc.Repositorio = insc.Repositorio ?? repositorio;
                // Automatic numbering uses the MDFe sequence of the registration. For example, a
                // last manifest of 57 makes this one "58". This only applies on inclusion.
                if (dto.Id == 0 && insc.IsNumeracaoAutomaticaMDFe)
                    dto.NumeroDoManifesto = string.Format("{0}", repositorio.MDFes.ConsultaNumeroDoUltimoManifesto(insc.Id) + 1);
                // Id 0 creates a new MDFe; any other Id must already exist, or the save aborts and
                // rolls back.
                var mdfe = dto.Id == 0 ? new MDFeBO() : repositorio.MDFes.ConsultaMDFe(dto.Id);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                // The repository is attached before Atualiza, so that Atualiza and the save run
                // against this request's repository.
                mdfe.Repositorio = repositorio;
                mdfe.Atualiza(dto);
                repositorio.MDFes.SalvaMDFe(mdfe);
                // After this submit the MDFe has its Id, which the identifier, the log entry and
                // the response use.
                repositorio.SubmitChanges();
                var identificador = mdfe.Identificador;
                // Dados on the identifier carries the manifest number, so the client can show the
                // number that was assigned.
                identificador.Dados = mdfe.NumeroDoManifesto;
                // dto.Id is left untouched in this method, so the label reflects the Id the client
                // sent.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", operacao, mdfe.Id);
                WorkingUnit.CommitTransaction();
                // The response carries the identifier rather than the whole MDFe.
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Transmission, rejection, authorisation, cancellation and closing each change the MDFe
        /// state through its BO method, which may throw when the transition is not allowed. The new
        /// state is then saved and logged.
        /// </summary>
        public ApiResponseDTO RegistraTransmissaoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeTransmissaoDeMDFeDTO>(inputString);
                // The notice names the MDFe. An unknown Id aborts with "MDFe não encontrado!".
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(aviso.IdMDFe);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // The receipt number from the notice is handed to the BO, which records the
                // transmission.
                mdfe.RegistraTransmissao(aviso.NumeroReciboSefaz);
                repositorio.MDFes.SalvaMDFe(mdfe);
                repositorio.SubmitChanges();
                // The log uses the Id from the notice, which is the Id of the MDFe just saved.
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "TRANSMISSÃO", aviso.IdMDFe);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(mdfe.Identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraRejeicaoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeRejeicaoDeMDFeDTO>(inputString);
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(aviso.IdMDFe);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // Rejection takes nothing from the notice besides the Id. The BO changes the state
                // by itself.
                mdfe.RegistraRejeicao();
                repositorio.MDFes.SalvaMDFe(mdfe);
                repositorio.SubmitChanges();
                // The rejection reason goes into the log, because it is not stored on the MDFe
                // here.
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "REJEIÇÃO", aviso.IdMDFe, aviso.Motivo);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(mdfe.Identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Only logs the rejected event. No MDFe state is changed.
        /// </summary>
        public ApiResponseDTO RegistraRejeicaoDeEventoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeRejeicaoDeEventoDeMDFeDTO>(inputString);
                // The log operation is the event name sent by the client, so each rejected event
                // appears under its own label.
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", aviso.Evento, aviso.IdMDFe, aviso.Motivo);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraAutorizacaoDeUsoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeAutorizacaoDeUsoDeMDFeDTO>(inputString);
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(aviso.IdMDFe);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // Authorisation hands the emission date, access key, protocol number and returned
                // XML file to the MDFe.
                mdfe.RegistraAutorizacaoDeUso(aviso.DataDeEmissao, aviso.ChaveDeAcesso, aviso.NumeroProtocoloAutorizacao, aviso.ArquivoXml);
                repositorio.MDFes.SalvaMDFe(mdfe);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "AUTORIZAÇÃO DE USO", aviso.IdMDFe);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraCancelamentoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // The body is the bare MDFe Id as a JSON integer.
                int idMDFe = JsonConvert.DeserializeObject<int>(inputString);
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(idMDFe);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // The cancellation is saved before the CTes are unlinked, each step with its own
                // submit inside the same transaction.
                mdfe.RegistraCancelamento();
                repositorio.MDFes.SalvaMDFe(mdfe);
                repositorio.SubmitChanges();
                //desvincula os CTes
                if (mdfe.CTes != null && mdfe.CTes.Any()) {
                    repositorio.CTes.DesvinculaCTesDeMDFe(mdfe.Id);
                    repositorio.SubmitChanges();
                }
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "CANCELAMENTO", idMDFe);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraEncerramentoDeMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                int idMDFe = JsonConvert.DeserializeObject<int>(inputString);
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(idMDFe);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // Closing needs only the Id from the body.
                mdfe.RegistraEncerramento();
                repositorio.MDFes.SalvaMDFe(mdfe);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "ENCERRAMENTO", idMDFe);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletion can be refused for state reasons, which apply in production only, or to keep
        /// the numbering sequence intact.
        /// </summary>
        public ApiResponseDTO ExcluiMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                int id = JsonConvert.DeserializeObject<int>(inputString);
                MDFeBO mdfe = repositorio.MDFes.ConsultaMDFe(id);
                if (mdfe == null) throw new Exception("MDFe não encontrado!");
                mdfe.Repositorio = repositorio;
                // In production, documents that are authorised, closed or cancelled cannot be
                // deleted. Outside production these checks are skipped.
                if (mdfe.IsAmbienteProducao) {
                    // The three state checks run in this order, so an authorised MDFe is reported
                    // as authorised even if other flags are also set.
                    if (mdfe.IsAutorizado) throw new Exception("Operação não permitida para MDFe autorizado!");
                    if (mdfe.IsEncerrado) throw new Exception("Operação não permitida para MDFe encerrado!");
                    if (mdfe.IsCancelado) throw new Exception("Operação não permitida para MDFe cancelado!");
                }
                // Under automatic numbering, only the highest number may be deleted. For example,
                // with a last number of 57, deleting 55 is refused and deleting 57 is allowed, so
                // the next new manifest reuses 57.
                if (mdfe.IsAmbienteProducao && mdfe.InscricaoEstadual.IsNumeracaoAutomatica) {
                    var ultimoManifesto = repositorio.MDFes.ConsultaNumeroDoUltimoManifesto(mdfe.IdInscricaoEstadual);
                    // NumeroDoManifesto is stored as text and converted with ToInt for the
                    // comparison. A number equal to or above the last one is allowed.
                    if (mdfe.NumeroDoManifesto.ToInt() < ultimoManifesto)
                        throw new Exception("Exclusão não permitida para impedir quebra de sequência da numeração!");
                }
                // Deletion runs only after every check has passed.
                repositorio.MDFes.ExcluiMDFe(id);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MDFes", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region CTe

        public ApiResponseDTO ListaCTes(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDeCTesDTO dto = JsonConvert.DeserializeObject<FiltroDeCTesDTO>(inputString);
                // The CTe list reader receives the filter DTO from the body.
                CTesDTO lista = new CTesReader().ListaCTes(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaCTesIdentificados(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                // The body is a JSON array of CTe Ids. This list comes from CTeReader, not from
                // the CTesReader used for filtered searches.
                var ids = JsonConvert.DeserializeObject<IEnumerable<int>>(inputString);
                var dados = new CTeReader().ListaCTes(ids);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(dados), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaCTesSemMDFe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                FiltroDeCTesDTO dto = JsonConvert.DeserializeObject<FiltroDeCTesDTO>(inputString);
                // Uses the same filter type as ListaCTes, but calls a reader method for CTes
                // without an MDFe.
                CTesDTO lista = new CTesReader().ListaCTesSemMDFe(dto);
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaCTe(string sessionId, string idCTe) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // The reader loads one CTe by its Id and returns it as a DTO.
                CTeDTO dto = new CTeReader().ConsultaCTe(idCTe.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(dto), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the last number used, not the next one. The caller adds one.
        /// </summary>
        public ApiResponseDTO ConsultaNumeroDoUltimoCTe(string sessionId, string idInscricaoEstadual) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();
                // A read-only lookup: it creates a repository but starts no transaction.
                int numeroDoCte = repositorio.CTes.ConsultaNumeroDoUltimoCTe(idInscricaoEstadual.ToInt());
                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(numeroDoCte), IsSucesso = true };
            } catch (Exception e) {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO SalvaCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                CTeDTO dto = JsonConvert.DeserializeObject<CTeDTO>(inputString);
                InscricaoEstadualBO insc = repositorio.InscricoesEstaduais.Consulta(dto.IdInscricaoEstadual);
                if (insc == null) throw new Exception("Inscrição estadual não encontrada!");
                // As in SalvaMDFe, a registration that already has a repository keeps it.
                insc.Repositorio = insc.Repositorio ?? repositorio;
                // Automatic CTe numbering works like the MDFe numbering: the last number plus one,
                // on inclusion only.
                if (dto.Id == 0 && insc.IsNumeracaoAutomaticaCTe)
                    dto.Identificacao.NumeroDoCTe = string.Format("{0}", repositorio.CTes.ConsultaNumeroDoUltimoCTe(insc.Id) + 1);
                //remetente
                var remetente = repositorio.ClientesFornecedores.ConsultaPeloCnpjCpfInscricaoEstadual(dto.Remetente.Cnpj, dto.Remetente.Cpf, dto.Remetente.InscricaoEstadual);
                remetente = remetente ?? new Domain.Financeiro.ClienteFornecedorBO();
                remetente.Repositorio = remetente.Repositorio ?? repositorio;
                remetente.Atualiza(dto.Remetente);
                repositorio.ClientesFornecedores.Salva(remetente);
                // The sender is submitted at once, so its Id exists and can be written back into
                // dto.Remetente before the CTe is updated from the dto.
                repositorio.SubmitChanges();
                dto.Remetente.Id = remetente.Id;
                //destinatario
                var destinatario = repositorio.ClientesFornecedores.ConsultaPeloCnpjCpfInscricaoEstadual(dto.Destinatario.Cnpj, dto.Destinatario.Cpf, dto.Destinatario.InscricaoEstadual);
                destinatario = destinatario ?? new Domain.Financeiro.ClienteFornecedorBO();
                destinatario.Repositorio = destinatario.Repositorio ?? repositorio;
                destinatario.Atualiza(dto.Destinatario);
                repositorio.ClientesFornecedores.Salva(destinatario);
                repositorio.SubmitChanges();
                dto.Destinatario.Id = destinatario.Id;
                //cte
                var cte = dto.Id <= 0 ? new CTeBO() {
                    Carga = new CTeBO.CargaBO(),
                    Documentos = new CTeBO.DocumentosBO(),
                    Cobranca = new CTeBO.CobrancaBO() {
                        Duplicatas = new List<CTeBO.DuplicataBO>(),
                        Fatura = new CTeBO.FaturaBO()
                    }
                } : repositorio.CTes.ConsultaCTe(dto.Id);
                // An update for an Id that does not exist aborts the save, and the sender and
                // recipient upserts roll back with it.
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                cte.Atualiza(dto);
                repositorio.CTes.SalvaCTe(cte);
                // After this submit, the loop below reads IdContaAReceber from the CTe's own
                // duplicates.
                repositorio.SubmitChanges();
                // Dados carries the CTe number, so the client can show the number that was
                // assigned.
                var identificador = cte.Identificador;
                identificador.Dados = cte.Identificacao.NumeroDoCTe;
                //tela de log
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "CTes", operacao, cte.Id);
                //contas a receber
                foreach (var contaAReceberDTO in dto.Cobranca.Duplicatas) {
                    var partela = cte.Cobranca.Duplicatas.FirstOrDefault(d => d.NumeroDaParcela == contaAReceberDTO.NumeroDaParcela);
                    if (partela != null) {
                        // operacao is reused here. The CTe's own log entry was written before the
                        // loop, so overwriting the variable does not change that entry.
                        operacao = contaAReceberDTO.IdContaAReceber == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", operacao, partela.IdContaAReceber);
                    }
                }
                WorkingUnit.CommitTransaction();
                // The customer/supplier cache is cleared after a commit and after a rollback.
                // Either way, the next read reloads senders and recipients from the database.
                DataAccess.Cache.CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                DataAccess.Cache.CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraTransmissaoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeTransmissaoDeCTeDTO>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(aviso.IdCTe);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // The access key is recorded when the CTe is transmitted.
                cte.RegistraTransmissao(aviso.ChaveDeAcesso);
                repositorio.CTes.SalvaCTe(cte);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "TRANSMISSÃO", aviso.IdCTe);
                WorkingUnit.CommitTransaction();
                // Returns the identifier so that the client can refresh the document it
                // transmitted.
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(cte.Identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraRejeicaoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeRejeicaoDeCTeDTO>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(aviso.IdCTe);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // A rejection keeps the key and the returned XML on the CTe, and the reason goes
                // to the log.
                cte.RegistraRejeicao(aviso.ChaveDeAcesso, aviso.ArquivoXml);
                repositorio.CTes.SalvaCTe(cte);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "REJEIÇÃO", aviso.IdCTe, aviso.Motivo);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(cte.Identificador) };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Only writes a log entry, using the Id and reason from the notice. No CTe state is
        /// changed.
        /// </summary>
        public ApiResponseDTO RegistraRejeicaoDeEventoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeRejeicaoDeEventoDeMDFeDTO>(inputString);
                // The log operation is the event name from the notice, filed under CTes.
                new TransacaoRealizadaService().Salva(sessionId, "CTes", aviso.Evento, aviso.IdMDFe, aviso.Motivo);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraAutorizacaoDeUsoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeAutorizacaoDeUsoDeCTeDTO>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(aviso.IdCTe);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // Authorisation stores the protocol, the access key and the XML.
                cte.RegistraAutorizacaoDeUso(aviso.NumeroProtocoloAutorizacao, aviso.ChaveDeAcesso, aviso.ArquivoXml);
                repositorio.CTes.SalvaCTe(cte);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "AUTORIZAÇÃO DE USO", aviso.IdCTe);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraCancelamentoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                int id = JsonConvert.DeserializeObject<int>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(id);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // Cancelling a CTe changes only its own state. Unlike the MDFe cancellation,
                // nothing is unlinked here.
                cte.RegistraCancelamento();
                repositorio.CTes.SalvaCTe(cte);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "CANCELAMENTO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO RegistraEncerramentoDeCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                int id = JsonConvert.DeserializeObject<int>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(id);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // Closing takes only the Id from the body.
                cte.RegistraEncerramento();
                repositorio.CTes.SalvaCTe(cte);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "ENCERRAMENTO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The e-mail address is recorded only in the log.
        /// </summary>
        public ApiResponseDTO RegistraEnvioDeCTePorEmail(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                var aviso = JsonConvert.DeserializeObject<AvisoDeEnvioDeCTePorEmailDTO>(inputString);
                // Nothing on the CTe is loaded or changed; the Id for the log comes from the
                // notice.
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "ENVIO POR E-MAIL", aviso.IdCTe, aviso.Email);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ExcluiCTe(string sessionId, Stream inputStream) {
            var session = SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                StreamReader reader = new StreamReader(inputStream);
                String inputString = reader.ReadToEnd();
                int id = JsonConvert.DeserializeObject<int>(inputString);
                CTeBO cte = repositorio.CTes.ConsultaCTe(id);
                if (cte == null) throw new Exception("CTe não encontrado!");
                cte.Repositorio = repositorio;
                // The same production and sequence rules as for MDFe deletion apply. For example,
                // with a last CTe of 120, only CTe 120 may be deleted.
                if (cte.IsAmbienteProducao) {
                    if (cte.IsAutorizado) throw new Exception("Operação não permitida para CTe autorizado!");
                    if (cte.IsEncerrado) throw new Exception("Operação não permitida para CTe encerrado!");
                    if (cte.IsCancelado) throw new Exception("Operação não permitida para CTe cancelado!");
                }
                if (cte.IsAmbienteProducao && cte.InscricaoEstadual.IsNumeracaoAutomatica) {
                    var ultimoCte = repositorio.CTes.ConsultaNumeroDoUltimoCTe(cte.IdInscricaoEstadual);
                    // The CTe number is text inside Identificacao and is converted with ToInt, as
                    // in the MDFe deletion.
                    if (cte.Identificacao.NumeroDoCTe.ToInt() < ultimoCte)
                        throw new Exception("Exclusão não permitida para impedir quebra de sequência da numeração!");
                }
                // Deletion runs only after the state and sequence checks have passed.
                repositorio.CTes.ExcluiCTe(id);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CTes", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            } catch (Exception e) {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
    }
}
