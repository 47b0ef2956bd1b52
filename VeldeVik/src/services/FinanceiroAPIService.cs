/*
 * Exposes financial operations as service endpoints that take a session id and either a JSON body
 * read from a stream or plain string arguments, and return an ApiResponseDTO whose IsSucesso,
 * Mensagem and Dados carry the outcome, with Dados holding JSON. Writing methods follow a fixed
 * sequence: ValidateSession, WorkingUnit.Init, StartTransaction, work through a fresh Repositorio
 * with SubmitChanges, records through TransacaoRealizadaService, then CommitTransaction. Inside
 * the try, any exception leads to RollbackTransaction and a failure response carrying the
 * exception message, and once the try is entered FinalizeWork runs in finally. Read-only methods
 * open no transaction and delegate to reader classes. The two cancellation methods undo title
 * settlements: they restore payable amounts, delete payments, movements and accounting entries
 * with their IRPF entries, and delete unbilled rebate billables when the integration parameter is
 * on.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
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
        /// Cancels a whole financial movement from one of its payments, given as a JSON integer in
        /// the body, and returns the distinct ids of the payables it reopened as a JSON array, for
        /// example [12,15].
        /// </summary>
        public ApiResponseDTO CancelaPagamentoDeTitulo(string sessionId, Stream inputStream)
        {
            // This runs before the try, so a rejected session propagates as an exception instead
            // of a failure response, and neither rollback nor FinalizeWork runs for it.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                // The body must be a bare JSON integer such as 57; any other shape throws inside
                // the try and becomes a failure response after rollback.
                int idMovimentacao = JsonConvert.DeserializeObject<int>(json);

                PagamentoDeTituloBO pagamentoPrincipal = repositorio.PagamentosDeTitulos.ConsultaPagamento(idMovimentacao);
                if (pagamentoPrincipal == null)
                {
                    throw new Exception("Pagamento não encontrado!");
                }
                // The repository is attached to each loaded business object before use, as is done
                // for every object loaded in this class.
                pagamentoPrincipal.Repositorio = repositorio;

                // obtém e associa todos os pagamentos que foram realizados na movimentação indicada
                List<PagamentoDeTituloBO> pagamentos = repositorio.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
                // Every payment sharing the principal's IdMovimentacaoFinanceira is cancelled, not
                // only the one whose id was sent.
                repositorio.Associa(pagamentos);

                // as contas a pagar correspondentes serão atualizadas
                List<int> idsContasAPagar = pagamentos.Select(p => p.IdContaAPagar).Distinct().ToList();
                List<ContaAPagarBO> contasAPagar = repositorio.ContasAPagar.Lista(idsContasAPagar);

                // todas as contas a pagar relacionadas com a movimentação devem ser recuperadas para poder prosseguir com o cancelamento
                if (!(contasAPagar.Count == pagamentos.Count))
                {
                    throw new Exception("Falha ao recuperar os títulos baixados!");
                }

                repositorio.Associa(contasAPagar);

                // é necessário atualizar os valores de juros, descontos e multa dos títulos que foram baixados para que possam ser corretamente
                // baixados novamente caso haja necessidade, para fazer isso basta subtrair esses valores dos títulos de acordo com
                // os valores pagos de cada um deles
                foreach (PagamentoDeTituloBO pagamentoACancelar in pagamentos)
                {
                    ContaAPagarBO contaAPagar = contasAPagar.FirstOrDefault(t => t.Id == pagamentoACancelar.IdContaAPagar);
                    // A payment whose account is missing from the loaded list is skipped and
                    // leaves no account unchanged.
                    if (contaAPagar == null) continue;

                    contaAPagar.ValorDosDescontos -= pagamentoACancelar.ValorDosDescontos;
                    contaAPagar.ValorDaMulta -= pagamentoACancelar.ValorDaMulta;
                    contaAPagar.ValorDosJurosPagos -= pagamentoACancelar.ValorDosJuros;
                    contaAPagar.ValorDeOutrosAcrescimos -= pagamentoACancelar.ValorDeOutrosAcrescimos;
                    // em caso de pagamento adiantado, a quitação da provisão de juros deve devolver o saldo de Juros Provisionados ao título devido
                    contaAPagar.ValorDosJurosProvisionados += pagamentoACancelar.ValorBaixaProvisaoJuros;
                    // Valor is rebuilt from its parts after the subtractions. Example: principal
                    // 1000, account discounts 20, fine 10, interest paid 5, other 0, provisioned
                    // 0, exchange 0; a payment with discounts 20, fine 10, interest 5 and
                    // provision write-off 8 leaves Valor = 1000 - 0 + 0 + 0 + 8 + 0 + 0 = 1008.
                    contaAPagar.Valor = contaAPagar.ValorPrincipal - contaAPagar.ValorDosDescontos + contaAPagar.ValorDaMulta +
                        contaAPagar.ValorDosJurosPagos + contaAPagar.ValorDosJurosProvisionados + contaAPagar.ValorDeOutrosAcrescimos +
                        contaAPagar.ValorDaVariacaoCambial;
                }

                // Saving the accounts is queued before the payment deletion and submitted together
                // with it.
                repositorio.ContasAPagar.Salva(contasAPagar);

                // agora exclui os pagamentos, e os vínculos com outros elementos
                IEnumerable<int> pagamentosIds = pagamentos.Select(p => p.Id);
                repositorio.PagamentosDeTitulos.ExcluiPagamentos(pagamentosIds);
                // Payments are deleted and submitted first; the movement they point to is deleted
                // in a later, separate SubmitChanges.
                repositorio.SubmitChanges();
                repositorio.MovimentacoesFinanceiras.ExcluiMovimentacao(pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
                repositorio.SubmitChanges();

				// Obtém lançamentos contábeis da Movimentação Financeira e Baixa de Provisão de Juros para exclusão de lançamentos de IRPF,
				// Esses eventos vinculam/geram lançamentos de IRPF no momento do pagamento da Conta a Pagar,
				// portanto exluir estes lançamentos contábeis sem remover os IRPFs gerados geraria um problema de inconsistência.
				List<LancamentoContabilBO> lancamentosContabeisBaixaProvisaoJuros = repositorio.LancamentosContabeis.Lista("BaixaDeProvisaoDeJuros", pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
				// Both entry lists are read before anything is excluded, so their Ids are still in
				// memory for the IRPF exclusion below.
				List<LancamentoContabilBO> lancamentosContabeisMovimentacao = repositorio.LancamentosContabeis.Lista("MovimentacaoFinanceira", pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
				// Union removes duplicates according to the equality of LancamentoContabilBO, so
				// an entry returned by both queries is validated once.
				List<LancamentoContabilBO> lancamentosContabeis = lancamentosContabeisBaixaProvisaoJuros.Union(lancamentosContabeisMovimentacao).ToList();
				// When no entries exist, the validation, exclusion and IRPF steps are skipped with
				// no further submit.
				if (lancamentosContabeis.Any())
				{
					foreach (LancamentoContabilBO l in lancamentosContabeis)
					{
						l.Repositorio = repositorio;
						// Every entry is validated before any is excluded, so a single entry that
						// fails the agricultural-year check aborts the whole cancellation.
						l.ValidaAnoAgricola();
					}

					// excluindo os lançamentos contabeis das contas a pagar baixadas pelo pagamento que está sendo cancelado
					repositorio.LancamentosContabeis.Exclui("BaixaDeProvisaoDeJuros", pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
					// Entries are excluded by origin type and movement id, not by the Ids gathered
					// above.
					repositorio.LancamentosContabeis.Exclui("MovimentacaoFinanceira", pagamentoPrincipal.IdMovimentacaoFinanceira.Value);

					// Only entries of origin MovimentacaoFinanceira with DataReferencia after
					// DataDeEncerramentoIrpf lose their IRPF entries; entries from the
					// interest-provision write-off and entries on or before the closing date keep
					// theirs.
					repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(
						lancamentosContabeisMovimentacao
							.Where(l => l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
							.Select(l => l.Id)
							.ToList());
					// submeter ao banco
					repositorio.SubmitChanges();
				}

                // Runs only when the system parameter is true; otherwise the billing queue is
                // untouched and only the two records below are written.
                bool integrado = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS");
				// buscar e remover as faturáveis para fornecedores referentes às nota fiscais da empresa vinculadas às contas a pagar
				if (integrado)
				{
					// Billable ids from every account are collected first and deleted in one call
					// afterwards.
					List<int> idFaturaveis = new List<int>();
					foreach (ContaAPagarBO contaAPagar in contasAPagar)
					{
						// Accounts without invoice integrations add nothing to the list.
						if(!contaAPagar.IntegracoesDeNotasFiscais.Any())
						{
							continue;
						}
						List<int> idsNotaFiscalFornecedor = contaAPagar.IntegracoesDeNotasFiscais.Select(i => i.IdNotaFiscal).Distinct().ToList();
					
						// The rebate billables are narrowed to the account's installment by text.
						// The trailing space keeps installment 1 ("parcela 1 ") from matching a
						// description containing "parcela 12 ".
						var faturaveisEmpresa = repositorio.Faturaveis.ListaFaturaveisDasOrigens("Rebate sobre nota fiscal", idsNotaFiscalFornecedor)
							.Where(f => f.Descricao.Contains("parcela " + contaAPagar.NumeroParcela + " "));
						// One already-billed rebate on any account aborts the whole cancellation,
						// including the changes already submitted above, through the catch's
						// rollback.
						if(faturaveisEmpresa.Any(f => f.IsFaturado))
						{
							throw new Exception("Operação não permitida para nota com rebate já faturado!");
						}
						else
						{
							idFaturaveis.AddRange(faturaveisEmpresa.Select(f => f.Id));
						}
					}
				
					// Called even when no billables were found, in which case the id list is
					// empty.
					repositorio.Faturaveis.Exclui(idFaturaveis);
					repositorio.SubmitChanges();
					// sincronização dos itens excluídos
					new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "EXCLUSÃO", idFaturaveis);
				}

                // sincronização das contas a pagar e movimentações que foram excluídos
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CANCELAMENTO DE BAIXA", pagamentoPrincipal.IdContaAPagar);
                // Only the principal payment's account and the movement id are recorded here.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "EXCLUSÃO", pagamentoPrincipal.IdMovimentacaoFinanceira.Value);
                
                WorkingUnit.CommitTransaction();
                // idsContasAPagar holds the distinct account ids taken from all the cancelled
                // payments.
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(idsContasAPagar)
                };
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including the explicit checks, ends here and
                // its Message becomes the response text.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Cancels a title settlement made against a supplier advance; the body is a JSON integer
        /// id, and success returns no data.
        /// </summary>
        public ApiResponseDTO CancelaBaixaDeTituloContraAdiantamento(string sessionId, System.IO.Stream inputStream)
        {
            // Validated before the try, so a rejected session is thrown to the caller and not
            // turned into a response.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                UsuarioDTO usuarioDTO = SessionController.GetSession(sessionId).Usuario;

                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                int idBaixa = JsonConvert.DeserializeObject<int>(json);

                // The advance write-off is looked up by origin type "Pagamento de Título" and the
                // received id; the payment is then reached through the advance's IdOrigemDaBaixa.
                AdiantamentoAFornecedorBO adiantamento = repositorio.AdiantamentosAFornecedores.ConsultaBaixa("Pagamento de Título", idBaixa);
                if (adiantamento == null)
                {
                    throw new Exception("Baixa de adiantamento não encontrada!");
                }

                adiantamento.Repositorio = repositorio;
                
                // IdOrigemDaBaixa.Value throws when the advance has no origin, which becomes a
                // failure response after rollback.
                PagamentoDeTituloBO pagamento = repositorio.PagamentosDeTitulos.ConsultaPagamento(adiantamento.IdOrigemDaBaixa.Value);
                if (pagamento == null)
                {
                    throw new Exception("Registro do pagamento não encontrado!");
                }
                pagamento.Repositorio = repositorio;

                ContaAPagarBO titulo = repositorio.ContasAPagar.Consulta(pagamento.IdContaAPagar);
                if (titulo == null)
                {
                    throw new Exception("Título não encontrado!");
                }

                titulo.Repositorio = repositorio;
                // The title's own method applies the cancellation of this payment before the title
                // is saved below.
                titulo.CancelaPagamento(pagamento);

                LancamentoContabilBO lancamentoContabilDoAdiantamento = repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamento.Id);
                // An advance with no accounting entry skips validation and IRPF exclusion and goes
                // straight to the deletions.
                if(lancamentoContabilDoAdiantamento != null)
                {
                    lancamentoContabilDoAdiantamento.Repositorio = repositorio;
                    // The reference date is checked against the session user before the
                    // agricultural-year check; either failing aborts the operation.
                    new LancamentoContabilValidator(repositorio).Valida(lancamentoContabilDoAdiantamento.DataReferencia, usuarioDTO, false);
                    lancamentoContabilDoAdiantamento.ValidaAnoAgricola();

                    repositorio.LancamentosContabeis.Exclui("Adiantamento", adiantamento.Id);

					// IRPF entries are removed only when IRPF is enabled and the entry date is
					// after the IRPF closing date.
					if (repositorio.ParametrosDeSistema.IsIrpfAtivado
						&& lancamentoContabilDoAdiantamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
					{
						repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabilDoAdiantamento.Id);
					}
                }

                // removendo lançamento contábil da Baixa de Provisão de Juros
                repositorio.LancamentosContabeis.Exclui("BaixaDeProvisaoDeJuros", pagamento.IdContaAPagar);

                // The advance, the payment and the title update are all submitted in the single
                // SubmitChanges that follows.
                repositorio.AdiantamentosAFornecedores.Exclui(adiantamento.Id);
                repositorio.PagamentosDeTitulos.ExcluiPagamento(idBaixa);
                repositorio.ContasAPagar.Salva(titulo);
                // The deletions above are submitted before the integration step, which can still
                // throw; the catch then rolls these back too.
                repositorio.SubmitChanges();

                // Same rebate rule as in CancelaPagamentoDeTitulo, applied to one title.
                bool integrado = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS");
                // buscar e remover as faturáveis para fornecedores referentes às notas fiscais da empresa vinculadas à conta a pagar
                if (integrado)
                {
                    List<int> idFaturaveis = new List<int>();
                    // A title without invoice integrations skips the billable deletion and writes
                    // no billing-queue record.
                    if (titulo.IntegracoesDeNotasFiscais.Any())
                    {
                        List<int> idsNotaFiscalFornecedor = titulo.IntegracoesDeNotasFiscais.Select(i => i.IdNotaFiscal).Distinct().ToList();
                    
                        var faturaveisEmpresa = repositorio.Faturaveis.ListaFaturaveisDasOrigens("Rebate sobre nota fiscal", idsNotaFiscalFornecedor)
                            .Where(f => f.Descricao.Contains("parcela " + titulo.NumeroParcela + " "));
                        // One billed rebate blocks the cancellation and rolls back the deletions
                        // already submitted.
                        if(faturaveisEmpresa.Any(f => f.IsFaturado))
                        {
                            throw new Exception("Operação não permitida para nota com rebate já faturado!");
                        }
                        else
                        {
                            idFaturaveis.AddRange(faturaveisEmpresa.Select(f => f.Id));
                        }
                    
                        repositorio.Faturaveis.Exclui(idFaturaveis);
                        repositorio.SubmitChanges();
                        // sincronização dos itens excluídos
                        new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "EXCLUSÃO", idFaturaveis);
                    }
                }

                // sincronização do título consultado
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CANCELAMENTO DE BAIXA", pagamento.IdContaAPagar);
                
                // Committed only after all deletions and the record for the title's account are
                // done.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the balance-reconciliation summary of one checking account, serialized as JSON,
        /// after checking that the account is allowed.
        /// </summary>
        public ApiResponseDTO ResumoParaConciliacaoDeSaldo(string sessionId, string idContaCorrente)
        {
            try
            {
                // Here validation is inside the try, so a rejected session becomes a failure
                // response and FinalizeWork still runs.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                Repositorio repositorio = new Repositorio();

                // The requested id must appear in the permitted list; otherwise an exception is
                // thrown and nothing is read.
                List<int> idsDasContasPermitidas = repositorio.ContasCorrentes.ListaIdsDasContasCorrentesPermitidas();
                if (!idsDasContasPermitidas.Contains(idContaCorrente.ToInt()))
                {
                    throw new Exception("Acesso não autorizado à conta corrente!");
                }

                // Read-only, so no transaction is opened and the catch has nothing to roll back.
                ResumoParaConciliacaoDeSaldoDTO resumo = new ResumoParaConciliacaoDeSaldosReader().ConsultaResumo(idContaCorrente.ToInt());

                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(resumo)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a balance reconciliation from a JSON ConciliacaoDeSaldoDTO and links the account's
        /// conciliated movements to it, returning its Identificador.
        /// </summary>
        public ApiResponseDTO SalvaConciliacaoDeSaldo(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                ConciliacaoDeSaldoDTO dto = JsonConvert.DeserializeObject<ConciliacaoDeSaldoDTO>(json);

                ConciliacaoDeSaldoBO conciliacao = new ConciliacaoDeSaldoBO() { Repositorio = repositorio };
                conciliacao.Atualiza(dto);
                // Set after Atualiza, so the session user always overrides any user id the DTO
                // might carry.
                conciliacao.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                repositorio.ConciliacoesDeSaldos.SalvaConciliacao(conciliacao);
                // Submitted before the movement query and before conciliacao.Id is copied into
                // each movement.
                repositorio.SubmitChanges();

                // conciliação anterior foi excluída, por isso é necessário consultá-la de novo
                // todas as movimentações que ficarem "Conciliadas sem o vínculo com a conciliação anterior" devem ser atualizadas, para que passem a ter
                // o vínculo com a última conciliação
                List<MovimentacaoFinanceiraBO> movimentacoesConciliadas = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesConciliadas(conciliacao.IdContaCorrente);
                repositorio.Associa(movimentacoesConciliadas);
                // Each listed movement gets situation "R" and the new reconciliation id; an empty
                // list leaves nothing to update.
                foreach (MovimentacaoFinanceiraBO movimentacao in movimentacoesConciliadas)
                {
                    movimentacao.Situacao = "R";
                    movimentacao.IdConciliacaoDeSaldo = conciliacao.Id;
                }

                // Saved in a second SubmitChanges, inside the same transaction as the
                // reconciliation itself.
                repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoesConciliadas);
                repositorio.SubmitChanges();

                // sincronização da conciliação de saldos cadastrada
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "CONCILIAÇÃO DE SALDO", conciliacao.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(conciliacao.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        
        /// <summary>
        /// Lists all financing categories as JSON, without a transaction.
        /// </summary>
        public ApiResponseDTO ListaCategoriasDeFinanciamento(string sessionId)
        {
            try
            {
                // A session failure here becomes a failure response, since the check sits inside
                // the try.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                List<CategoriaDeFinanciamentoDTO> categorias = new CategoriaDeFinanciamentoReader().ListaCategorias();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(categorias)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns one financing category by id as JSON.
        /// </summary>
        public ApiResponseDTO ConsultaCategoriaDeFinanciamento(string sessionId, string idCategoria)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // The string id is converted with ToInt before the reader is called.
                CategoriaDeFinanciamentoDTO categoria = new CategoriaDeFinanciamentoReader().ConsultaCategoria(idCategoria.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(categoria)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a financing category from a JSON CategoriaDeFinanciamentoDTO and
        /// returns its Identificador.
        /// </summary>
        public ApiResponseDTO SalvaCategoriaDeFinanciamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                CategoriaDeFinanciamentoDTO dto = JsonConvert.DeserializeObject<CategoriaDeFinanciamentoDTO>(json);

                // Id 0 means a new category; any other id must load an existing one.
                CategoriaDeFinanciamentoBO categoria = dto.Id == 0 ? new CategoriaDeFinanciamentoBO() : repositorio.CategoriasDeFinanciamento.ConsultaCategoria(dto.Id);
                // An unknown non-zero id throws, so no category is created for it.
                if(categoria == null) throw new Exception("Categoria não encontrada!");
                categoria.Repositorio = repositorio;
                categoria.Atualiza(dto);
                repositorio.CategoriasDeFinanciamento.SalvaCategoria(categoria);
                repositorio.SubmitChanges();

                // sincronização das categorias de financiamento do banco
                new TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE FINANCIAMENTO", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", categoria.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(categoria.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a financing category whose id comes as a JSON integer in the body.
        /// </summary>
        public ApiResponseDTO ExcluiCategoriaDeFinanciamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                int idCategoria = JsonConvert.DeserializeObject<int>(json);

                // Deleted directly by id without loading the category first.
                repositorio.CategoriasDeFinanciamento.ExcluiCategoria(idCategoria);
                repositorio.SubmitChanges();

                // sincronização da categoria de financiamento que foi excluída
                new TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE FINANCIAMENTO", "EXCLUSÃO", idCategoria);

                // Commit happens only after the deletion and its sync record both succeed.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        
        /// <summary>
        /// Returns the financing-contract tree filtered by two flags passed as text.
        /// </summary>
        public ApiResponseDTO ConsultaArvoreDeContratosDeFinanciamento(string sessionId, string incluirContratosEmAberto, string incluirContratosLiquidados)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // bool.Parse accepts only "true" or "false" in any letter case; other text throws
                // FormatException and null throws ArgumentNullException, both returned as failure
                // messages.
                ArvoreDeContratosDeFinanciamentoDTO arvore = new ArvoreDeContratosDeFinanciamentoReader().ConsultaArvoreDeContratos(bool.Parse(incluirContratosEmAberto), bool.Parse(incluirContratosLiquidados));
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(arvore)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists contracts for recalculation under a reference rate whose id arrives as text.
        /// </summary>
        public ApiResponseDTO ListaContratosParaRecalculo(string sessionId, string idTaxaReferencial)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // The rate id is converted with ToInt before querying.
                List<ContratoDeFinanciamentoDTO> contratos = new ContratoDeFinanciamentoReader().ListaContratosParaRecalculo(idTaxaReferencial.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(contratos)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns one financing contract by numeric id as JSON.
        /// </summary>
        public ApiResponseDTO ConsultaContratoDeFinanciamento(string sessionId, string idContrato)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // The numeric Consulta overload is used here;
                // ConsultaContratoDeFinanciamentoPorNumero uses the string overload.
                ContratoDeFinanciamentoDTO contrato = new ContratoDeFinanciamentoReader().Consulta(idContrato.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(contrato)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Looks up a contract by its instrument number, sent in the body as a JSON string.
        /// </summary>
        public ApiResponseDTO ConsultaContratoDeFinanciamentoPorNumero(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                StreamReader sr = new StreamReader(inputStream);
                string json = sr.ReadToEnd();
                // The body must be a quoted JSON string, so the number is read with its quotes
                // removed.
                string numeroDoInstrumento = JsonConvert.DeserializeObject<string>(json);
                ContratoDeFinanciamentoDTO contrato = new ContratoDeFinanciamentoReader().Consulta(numeroDoInstrumento);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(contrato)
                };
            }
            catch (Exception ex)
            {
                // Any lookup or parsing failure is returned as an unsuccessful response with the
                // exception message.
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
    }
}
