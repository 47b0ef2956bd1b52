/*
 * Service operations for receivables, payment authorizations and lists of paid or received titles,
 * each returning an ApiResponseDTO. Write operations validate the session, open a unit of work and
 * a transaction, read a JSON body from the input stream, load entities through a new Repositorio,
 * change them with domain methods, save and submit, write an audit record through
 * TransacaoRealizadaService, then commit. Any exception inside the try rolls back and comes back
 * as IsSucesso false with the exception message, and FinalizeWork always closes the unit of work.
 * Read operations skip the transaction and return the reader's result serialized into Dados.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using DataAccess.Context;
using DataTransfer.DTO;
using Newtonsoft.Json;
using DataTransfer.Proxy;
using Infra.TypeExtension;
using Domain.Financeiro;
using BusinessObjects.service;
using DataAccess.Reader;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        #region Contas a Receber
        /// <summary>
        /// Settles a batch of receivables against a customer advance: it saves the receipts, moves
        /// the advance to the titles' company or client when they differ, writes off each title
        /// with its accounting entry, optionally emits events, and commits everything at once.
        /// </summary>
        public ApiResponseDTO CompensaContasAReceber(string sessionId, Stream inputStream)
        {
            // Session validation sits before the try, so a failure here is not turned into an
            // error response, and neither the rollback nor FinalizeWork runs.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var sr = new StreamReader(inputStream);
                var jsonEntrada = sr.ReadToEnd();
                var compensacao = JsonConvert.DeserializeObject<CompensacaoDeContasAReceberDTO>(jsonEntrada);
                var idsReceber = compensacao.Recebimentos.Select(r => r.IdContaAReceber).ToArray();
                // Keyed by Id so the write-off loop below can look up each receipt's title; ids
                // that Lista does not return are simply absent and are reported there.
                var contasAReceber = repositorio.ContasAReceber.Lista(idsReceber).ToDictionary(c => c.Id);
                repositorio.Associa(contasAReceber.Values);

                var recebimentos = new List<RecebimentoDeTituloBO>();

                foreach (var recebimento in compensacao.Recebimentos)
                {
                        var recebimentoBO = new RecebimentoDeTituloBO
                        {
                            Repositorio = repositorio,
                            DataRecebimento = compensacao.DataDaBaixa,
                            IdContaAReceber = recebimento.IdContaAReceber,
                            ValorPrincipal = recebimento.ValorPrincipal,
                            ValorDosDescontos = recebimento.ValorDoDesconto,
                            ValorRecebido = recebimento.ValorParaRecebimento
                        };
                        recebimentos.Add(recebimentoBO);
                }

                // Receipts are saved and submitted before the advance transfer and the write-offs,
                // all inside the same transaction, so a later failure rolls them back too.
                repositorio.RecebimentosDeTitulos.SalvaRecebimentos(recebimentos);
                repositorio.SubmitChanges();

                // First throws when no title was loaded, which ends up as an error response. Only
                // the first title's company and client are compared with the advance, and the
                // transfer value is the DTO's ValorTotalDosTitulos rather than a sum computed
                // here.
                var contaAReceber = contasAReceber.Values.First();
                // Three cases: a different company gives an inter-company transfer that yields a
                // list of entries; the same company with a different client gives one inter-client
                // entry; the same company and client need no transfer.
                if (compensacao.Adiantamento.IdEmpresa != contaAReceber.IdEmpresa)
                {
                    var transferenciaService = new TransferenciaDeAdiantamentoDeClienteBO
                    {
                        Repositorio = repositorio,
                        DataReferencia = compensacao.DataDaBaixa,
                        IdClienteDeDestino = contaAReceber.IdCliente,
                        IdClienteDeOrigem = compensacao.Adiantamento.IdCliente,
                        IdEmpresaDeDestino = contaAReceber.IdEmpresa,
                        IdEmpresaDeOrigem = compensacao.Adiantamento.IdEmpresa,
                        Valor = compensacao.ValorTotalDosTitulos
                    };

                    var lancamentos = transferenciaService.TransfereAdiantamentoEntreEmpresas();
                    repositorio.LancamentosContabeis.Salva(lancamentos);
                    repositorio.SubmitChanges();

                    // The audit record lists the id of each entry the inter-company transfer
                    // produced.
                    new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentos.Select(l => l.Id));
                }
                else if (compensacao.Adiantamento.IdCliente != contaAReceber.IdCliente)
                {
                    var transferenciaService = new TransferenciaDeAdiantamentoDeClienteBO
                    {
                        Repositorio = repositorio,
                        DataReferencia = compensacao.DataDaBaixa,
                        IdClienteDeDestino = contaAReceber.IdCliente,
                        IdClienteDeOrigem = compensacao.Adiantamento.IdCliente,
                        IdEmpresaDeDestino = contaAReceber.IdEmpresa,
                        IdEmpresaDeOrigem = compensacao.Adiantamento.IdEmpresa,
                        Valor = compensacao.ValorTotalDosTitulos
                    };

                    var lancamento = transferenciaService.TransfereAdiantamentoEntreClientes();
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();
                    // Here the transfer yields a single entry, so one id is audited.
                    new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamento.Id);
                }

                var lancamentos2 = new List<Domain.ContabilidadeGerencial.LancamentoContabilBO>();

                // Baixa must run before ContabilizaBaixa, because the entry is built from the
                // receipt just applied to the title.
                foreach (var recebimento in recebimentos)
                {
                    // A receipt whose title was not loaded aborts the whole batch, and the
                    // rollback also undoes the receipts saved above.
                    if (contasAReceber.ContainsKey(recebimento.IdContaAReceber) == false)
                        throw new Exception(String.Format("Título {0} não encontrado!", recebimento.IdContaAReceber));

                    var contaReceber = contasAReceber[recebimento.IdContaAReceber];
                    contaReceber.Baixa(recebimento);

                    var lancamento = contaReceber.ContabilizaBaixa(recebimento);
                    lancamentos2.Add(lancamento);
                }

                repositorio.ContasAReceber.Salva(contasAReceber.Values);
                repositorio.LancamentosContabeis.Salva(lancamentos2);
                repositorio.SubmitChanges();

                // Events are generated from the write-off entries only when the IRPF_ATIVADO
                // parameter is true; otherwise the list stays empty and no events are saved or
                // sent.
                var irpf = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO");
                var eventos = irpf ? lancamentos2.Select(l => l.GeraEventoDeContabilizacaoRealizada()).ToList() : new List<Domain.Evento.EventoBO>();
                if (eventos.Any()) repositorio.Eventos.SalvaEventos(eventos);
                // Exchange-variation entries of the settled titles are removed, matched by that
                // description and the title ids.
                repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", idsReceber);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "BAIXA POR CONTA DE ADIANTAMENTO", idsReceber);

                // The database name is captured while the repository is still in use, because
                // event inclusion happens after the commit.
                var strConexao = repositorio.DatabaseName;

                WorkingUnit.CommitTransaction();

                // Events are included after CommitTransaction, so they go out only when the
                // write-offs are already committed.
                if (eventos.Any()) EventosService.IncluiEventos(strConexao, eventos);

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
        /// Deletes receivables after every one of them passes its own deletion check, removes their
        /// foreign-currency records and linked accounting entries, and audits each deletion with a
        /// summary of the title.
        /// </summary>
        public ApiResponseDTO ExcluiContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var sr = new StreamReader(inputStream);
                var jsonEntrada = sr.ReadToEnd();
                var excluir = JsonConvert.DeserializeObject<ExclusaoDTO>(jsonEntrada);
                var contasAReceber = repositorio.ContasAReceber.Lista(excluir.Ids);

                // All requested ids must exist; for example, 3 ids with only 2 found aborts before
                // anything is deleted.
                if (contasAReceber.Count != excluir.Ids.Count)
                    throw new Exception("Conta(s) a receber não encontrada(s)!");

                repositorio.Associa(contasAReceber);

                // Validation errors are gathered instead of stopping at the first one, so the
                // single exception message lists every title that cannot be deleted.
                var builderErros = new StringBuilder();

                foreach (var conta in contasAReceber)
                {
                    try
                    {
                        conta.ValidaParaExclusao();
                    }
                    catch (Exception ex)
                    {
                        builderErros.AppendLine(ex.Message);
                    }
                }

                if (builderErros.Length > 0)
                    throw new Exception(builderErros.ToString());

                repositorio.ContasAReceber.Exclui(excluir.Ids);

                // Titles whose IdMoeda is not 1 also have their foreign-currency document records
                // and exchange-variation entries removed.
                var idsNaoReais = contasAReceber.Where(c => c.IdMoeda != 1).Select(c => c.Id).ToList();

                if (idsNaoReais.Any())
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Receber", idsNaoReais);
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", idsNaoReais);
                }

                // Entries linked to the titles are validated before deletion; the repository is
                // assigned first, and any Valida exception aborts the whole operation.
                var lancamentos = contasAReceber.Where(c => c.LancamentoContabil != null).Select(c => c.LancamentoContabil).ToList();

                if (lancamentos.Any())
                {
                    foreach (var lancamento in lancamentos)
                    {
                        lancamento.Repositorio = repositorio;
                        lancamento.Valida();
                    }

                    var idsLancamentos = lancamentos.Select(l => l.Id).ToList();
                    repositorio.LancamentosContabeis.Exclui(idsLancamentos);

                    // IRPF records are removed only for entries dated after the IRPF closing date;
                    // entries on or before that date keep their IRPF records.
                    idsLancamentos = lancamentos.Where(l => l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf).Select(l => l.Id).ToList();
                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsLancamentos);
                }

                repositorio.SubmitChanges();

                // Audit texts are built after SubmitChanges from the entities loaded earlier, one
                // record per title; the builder is cleared on each pass so texts do not pile up.
                var builder = new StringBuilder();

                foreach (var conta in contasAReceber)
                {
                    builder.Clear();
                    builder.AppendLine(String.Format("Emissão: {0:dd/MM/yyyy}", conta.DataEmissao));
                    builder.AppendLine(String.Format("Vencimento: {0:dd/MM/yyyy}", conta.DataVencimento));
                    builder.AppendLine("Cliente: " + conta.Cliente.Nome);
                    if (!String.IsNullOrWhiteSpace(conta.NumeroDocumento)) builder.AppendLine("Documento: " + conta.NumeroDocumento);
                    if (!String.IsNullOrWhiteSpace(conta.NumeroParcela)) builder.AppendLine("Parcela: " + conta.NumeroParcela);
                    if (!String.IsNullOrWhiteSpace(conta.Observacoes)) builder.AppendLine("Observações: " + conta.Observacoes);
                    builder.AppendLine(String.Format("Valor: {0:#,##0.00}", conta.Valor));
                    // The null-conditional lets the request omit Justificativa entirely.
                    if (!String.IsNullOrWhiteSpace(excluir.Justificativa?.Texto)) builder.AppendLine("Justificativa: " + excluir.Justificativa.Texto);
                    new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "EXCLUSÃO", conta.Id, builder.ToString());
                }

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
        /// Changes due dates in one of two modes, chosen by the request: it either creates approval
        /// requests or applies the new date, fine and interest directly.
        /// </summary>
        public ApiResponseDTO AlteraDataDeVencimentoDeContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var sr = new StreamReader(inputStream);
                var jsonEntrada = sr.ReadToEnd();
                var dados = JsonConvert.DeserializeObject<AlteracaoDeVencimentoDeContasAReceberDTO>(jsonEntrada);
                var idsContasAReceber = dados.ContasAReceber.Select(c => c.Id).ToList();
                var contasAReceber = repositorio.ContasAReceber.Lista(idsContasAReceber);

                if (contasAReceber.Count != idsContasAReceber.Count)
                    throw new Exception("Conta(s) a receber não encontrada(s)!");

                repositorio.Associa(contasAReceber);

                // Only the first item decides the mode, and that mode applies to all items in the
                // request.
                if (dados.ContasAReceber.First().AlteracaoDeVencimento != null)
                {
                    var ids = dados.ContasAReceber.Select(c => c.Id).ToList();
                    var aprovacoesPendentes = repositorio.Aprovacoes.ListaAprovacoesPendentes(Constants.VO.OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo, ids);
                    // A pending approval of this kind for any one of the ids rejects the whole
                    // request.
                    if (aprovacoesPendentes.Any()) throw new Exception("Alteração de vencimento não permitida porque há outra solicitação pendente para o mesmo documento!");

                    var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                    var aprovacoesAGerar = new List<Domain.Administracao.AprovacaoBO>();

                    foreach (var conta in dados.ContasAReceber)
                    {
                        // One approval per item, tied to that item's company and to the user of
                        // the current session; no title is changed in this mode and no audit
                        // record is written.
                        var aprovacao = new Domain.Administracao.AprovacaoBuilder().GeraAlteracaoDeVencimentoDeContaAReceberAAprovar(conta.IdEmpresa, usuario.Id, conta.AlteracaoDeVencimento);
                        aprovacoesAGerar.Add(aprovacao);
                    }

                    repositorio.Aprovacoes.IncluiAprovacoes(aprovacoesAGerar);
                    repositorio.SubmitChanges();
                }
                else
                {
                    // ToDictionary throws when the request repeats an id; each loaded title has a
                    // matching item, because the load used the same ids.
                    var dictContasDTO = dados.ContasAReceber.ToDictionary(c => c.Id);

                    foreach (var conta in contasAReceber)
                    {
                        var contaDTO = dictContasDTO[conta.Id];
                        // DataVencimento.Value throws when no date was sent, which becomes an
                        // error response; Date drops any time part.
                        conta.AlteraDataDeVencimento(dados.DataVencimento.Value.Date, contaDTO.ValorDaMulta, contaDTO.ValorDosJuros);
                    }

                    repositorio.ContasAReceber.Salva(contasAReceber);
                    // The fine and interest percentages are stored as system parameters, not per
                    // title, so they replace the saved values for later use.
                    repositorio.ParametrosDeSistema.AtualizaParametro("MULTA_CONTAS_A_RECEBER", dados.PercMulta);
                    repositorio.ParametrosDeSistema.AtualizaParametro("JUROS_CONTAS_A_RECEBER", dados.PercJuros);
                    repositorio.SubmitChanges();

                    new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "ALTERAÇÃO", idsContasAReceber, String.Format("Novo vencimento {0:dd/MM/yyyy}", dados.DataVencimento.Value));
                }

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
        /// Returns a customer's receivable forecasts; the id arrives as a string and ToInt converts
        /// it. Session validation here sits inside the try, so a failure comes back as an error
        /// response.
        /// </summary>
        public ApiResponseDTO ListaPrevisoesDeCliente(string sessionId, string idCliente)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var previsoes = new PrevisoesDeContasAReceberReader().ListaPrevisoesDeCliente(idCliente.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(previsoes) };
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
        #endregion

        #region Pagamentos

        public ApiResponseDTO ListaAutorizacoesDePagamento(string sessionId, string dataInicial, string dataFinal)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                // ToDateTime yields a nullable date; Value throws when a date string cannot be
                // used, which comes back as an error response.
                var autorizacoes = new AutorizacoesDePagamentoProxyReader().Lista(dataInicial.ToDateTime().Value, dataFinal.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(autorizacoes) };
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
        /// Generates a payment remittance file for an authorized payment and advances the file
        /// number of its checking account. No transaction is started here; the save is submitted
        /// directly.
        /// </summary>
        public ApiResponseDTO GeraArquivoDeRemessaDePagamentos(string sessionId, string idAutorizacao)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var autorizacao = repositorio.AutorizacoesDePagamento.Consulta(idAutorizacao.ToInt());
                if (autorizacao == null) throw new Exception("Autorização de pagamento não encontrada!");
                // The repository is set on the authorization before PagamentoAutorizado and
                // GeraArquivoDeRemessa are read or called.
                autorizacao.Repositorio = repositorio;
                if (!autorizacao.PagamentoAutorizado) throw new Exception("O documento ainda não foi autorizado!");

                var arquivo = autorizacao.GeraArquivoDeRemessa();
                // The counter moves only after the file is generated, so a failure during
                // generation leaves it unchanged; for example 41 becomes 42 once a file is
                // produced.
                autorizacao.ContaCorrente.NumeroDoArquivoDePagamentos += 1;
                repositorio.ContasCorrentes.Salva(autorizacao.ContaCorrente);
                repositorio.SubmitChanges();
                // The cached checking accounts for this database are cleared so the next read
                // loads the incremented counter instead of the stale one.
                DataAccess.Cache.CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasCorrentes = null;
                // The audit record stores the authorization id under the exportation action.
                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", "EXPORTAÇÃO", idAutorizacao.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(arquivo) };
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
        #endregion

        #region Títulos pagos/recebidos
        /// <summary>
        /// Lists paid titles matching a JSON filter and returns them serialized in Dados; nothing
        /// is written.
        /// </summary>
        public ApiResponseDTO ListaPagamentosDeTitulos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var jsonEntrada = sr.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDePagamentosDeTitulosDTO>(jsonEntrada);
                
                // The deserialized filter goes to the reader unchanged; an empty body deserializes
                // to null, and what the reader does then is up to it.
                var pagamentos = new PagamentosDeTitulosReader().ListaPagamentos(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(pagamentos) };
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
        /// Lists received titles matching a JSON filter and returns them serialized in Dados;
        /// nothing is written.
        /// </summary>
        public ApiResponseDTO ListaRecebimentosDeTitulos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var jsonEntrada = sr.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDeRecebimentosDeTitulosDTO>(jsonEntrada);

                // The result is serialized with Newtonsoft defaults, the same way as the
                // paid-titles list above.
                var recebimentos = new RecebimentosDeTitulosReader().ListaRecebimentos(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(recebimentos) };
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
        #endregion
    }
}
