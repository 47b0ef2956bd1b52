/*
 * Exposes the financial operations as service endpoints, each taking a session id and either a
 * JSON request body or string route parameters, and each returning an ApiResponseDTO whose Dados
 * holds the result serialized to a JSON string. Every endpoint validates the session, calls
 * WorkingUnit.Init, and calls WorkingUnit.FinalizeWork in a finally block. Writing endpoints also
 * open a transaction, submit repository changes, commit, and roll back in the catch. Read
 * endpoints open no transaction and hand the filter to a reader object. Exceptions inside the try
 * never propagate; they come back as IsSucesso false with the exception message.
 */
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.Financeiro;
using Infra.NFe;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static DataTransfer.DTO.ValoresDeTaxaReferencialDTO;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Generates boletos for a set of receivables against one checking account, optionally
        /// fills in their service descriptions, saves the boletos and the account, and returns the
        /// boletos as DTOs.
        /// </summary>
        public ApiResponseDTO GeraBoletosBancarios(string sessionId, Stream inputStream)
        {
            // Validation runs before the try, so a failure here propagates to the caller instead
            // of becoming an unsuccessful ApiResponseDTO, and no rollback or FinalizeWork runs for
            // it.
            SessionController.ValidateSession(sessionId);

            try
            {
                // Init comes before StartTransaction and before any Repositorio or reader is
                // created, so everything below runs in this session's unit of work and
                // transaction.
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var boletos = new List<BoletoBancarioBO>();

                var reader = new StreamReader(inputStream);

                // The whole request body is read into memory and deserialized in one step.
                var jsonString = reader.ReadToEnd();
                var parametros = JsonConvert.DeserializeObject<ParametrosParaGeracaoDeBoletosBancariosDTO>(jsonString);

                var conta = repositorio.ContasCorrentes.ConsultaConta(parametros.IdContaCorrente);
                if (conta == null) throw new Exception("Conta corrente não cadastrada!");
                // An account that already carries a repository keeps it; only one without a
                // repository gets the one created for this request.
                conta.Repositorio = conta.Repositorio ?? repositorio;

                // IdsContasAReceber takes precedence: when it is non-null, IdsFaturas is ignored,
                // even if IdsContasAReceber is an empty list. Only a null list falls back to
                // loading the receivables linked to the given faturas.
                var listaContasAReceber = parametros.IdsContasAReceber != null ? repositorio.ContasAReceber.Lista(parametros.IdsContasAReceber) : repositorio.ContasAReceber.ListaContasAReceberDeFaturas(parametros.IdsFaturas);

                // The loaded receivables are passed to repositorio.Associa before any boleto is
                // generated from them.
                repositorio.Associa(listaContasAReceber);

                foreach (var conta_a_receber in listaContasAReceber)
                {
                    // Each receivable produces exactly one boleto from the same account object, so
                    // boletos stays in the same order as listaContasAReceber.
                    var boleto_bancario = conta_a_receber.GeraBoletoBancario(conta);
                    boletos.Add(boleto_bancario);
                }

                // Service descriptions are added only when the
                // DESCREVER_SERVICOS_NO_BOLETO_BANCARIO system parameter reads as true; otherwise
                // the boletos are saved as generated.
                var descrever_servicos_no_boleto = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DESCREVER_SERVICOS_NO_BOLETO_BANCARIO");
                if (descrever_servicos_no_boleto)
                {
                    // Boletos without a fatura are left out and repeated faturas are collapsed.
                    // For example, boletos with IdFatura 7, 7 and null give ids_faturas = [7], so
                    // the receipts and debit notes are fetched once for fatura 7.
                    var ids_faturas = boletos.Where(b => b.IdFatura.HasValue).Select(b => b.IdFatura.Value).Distinct().ToList();
                    if (ids_faturas.Any())
                    {
                        var reader_recibos = new ReciboDeServicosReader();

                        // Receipts and debit notes are grouped by fatura with ToLookup. Indexing a
                        // lookup with a fatura that has none returns an empty sequence rather than
                        // throwing, so every boleto with a fatura gets a demonstrativo.
                        var recibos = reader_recibos.ListaRecibosVinculadosAFaturas(ids_faturas).ToLookup(r => r.IdFatura.Value);

                        var notas = new NotasDeDebitoReader().ListaNotasVinculadasAFaturas(ids_faturas).ToLookup(r => r.IdFatura.Value);

                        foreach (var boleto in boletos)
                        {
                            // Boletos without a fatura keep whatever Demonstrativo
                            // GeraBoletoBancario gave them.
                            if (!boleto.IdFatura.HasValue)
                                continue;

                            boleto.Demonstrativo = boleto.GeraDemonstrativo(recibos[boleto.IdFatura.Value], notas[boleto.IdFatura.Value]);
                        }
                    }
                }

                // Boletos and the account are registered first, and SubmitChanges then writes them
                // together inside the open transaction.
                repositorio.BoletosBancarios.SalvaBoletos(boletos);

                repositorio.ContasCorrentes.Salva(conta);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                // The cached checking accounts for this database are cleared only after a
                // successful commit. A rolled-back request leaves the cache untouched.
                DataAccess.Cache.CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasCorrentes = null;

                // The Select is lazy; AsBoletoBancarioDTO is evaluated for each boleto when
                // SerializeObject enumerates it.
                var boletos_dto = boletos.Select(b => b.AsBoletoBancarioDTO);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(boletos_dto) };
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
        /// Stores the full nosso número on existing boletos, all or nothing.
        /// </summary>
        public ApiResponseDTO SalvaNossoNumeroDeBoletosBancarios(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<NossoNumeroDeBoletosBancariosDTO>(jsonString);

                // Ids are de-duplicated so each boleto is loaded once, even if the request lists
                // it several times.
                var ids = dto.Boletos.Select(b => b.Id).Distinct().ToList();

                var boletos = repositorio.BoletosBancarios.ListaBoletos(ids).ToDictionary(b => b.Id);
                // Iterates the request entries, not the loaded boletos. When one id appears twice,
                // both entries update the same object, so the later NossoNumeroCompleto wins:
                // entries (5, "A") and (5, "B") leave boleto 5 with "B".
                foreach (var boleto_dto in dto.Boletos)
                {
                    // A single unknown id throws, and the catch rolls back the whole transaction,
                    // so no boleto in the request is updated.
                    if (!boletos.ContainsKey(boleto_dto.Id))
                        throw new Exception($"Boleto {boleto_dto.Id} não encontrado!");

                    var boleto = boletos[boleto_dto.Id];
                    boleto.NossoNumeroCompleto = boleto_dto.NossoNumeroCompleto;
                    boleto.Repositorio = repositorio;
                }

                // Every loaded boleto is saved. Each one matches at least one request entry, so
                // each has been updated.
                repositorio.BoletosBancarios.SalvaBoletos(boletos.Values);

                repositorio.SubmitChanges();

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
        /// Processes a collection return file inside one transaction. Anything
        /// ArquivoDeRetornoDeCobrancaService writes is committed only if ProcessaArquivo returns
        /// without throwing.
        /// </summary>
        public ApiResponseDTO SalvaArquivoDeRetornoDeCobranca(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var arquivo_dto = JsonConvert.DeserializeObject<ArquivoDeRetornoDeCobrancaDTO>(jsonString);

                var service = new ArquivoDeRetornoDeCobrancaService();
                // The session id goes to the service along with the deserialized file.
                service.ProcessaArquivo(sessionId, arquivo_dto);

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
        /// Read-only balance of employee advances; no transaction is opened, so the catch has
        /// nothing to roll back.
        /// </summary>
        public ApiResponseDTO ListaBalancoDeAdiantamentosAFuncionarios(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                // The deserialized filter goes to the reader unchanged; the endpoint itself checks
                // none of its fields.
                var filtro = JsonConvert.DeserializeObject<FiltroDoBalancoDeAdiantamentosAFuncionariosDTO>(jsonString);

                var reader_balanco = new BalancoDeAdiantamentosAFuncionariosReader();
                var balanco = reader_balanco.ConsultaBalanco(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(balanco) };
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
        /// Returns one check by id as JSON.
        /// </summary>
        public ApiResponseDTO ConsultaCheque(string sessionId, string idCheque)
        {
            try
            {
                // Here session validation sits inside the try, so an invalid session comes back as
                // IsSucesso false with the exception message instead of propagating.
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var reader = new ChequeReader();

                // The route parameter arrives as a string and is converted with the ToInt
                // extension before the lookup.
                var cheque = reader.ConsultaCheque(idCheque.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(cheque) };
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
        /// Read-only consolidated financial movement; the JSON filter goes straight to
        /// MovimentacaoFinanceiraConsolidadaReader.Lista.
        /// </summary>
        public ApiResponseDTO ListaMovimentacaoFinanceiraConsolidada(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroMovimentacaoFinanceiraConsolidadaDTO>(jsonString);
                var consolidada = new MovimentacaoFinanceiraConsolidadaReader().Lista(filtro);
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(consolidada) };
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
        /// Read-only financial balance built by BalancoFinanceiroReader from the deserialized
        /// filter.
        /// </summary>
        public ApiResponseDTO ListaBalancoFinanceiro(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var filter = JsonConvert.DeserializeObject<FiltroDoBalancoFinanceiroDTO>(jsonString);

                var balanco_reader = new BalancoFinanceiroReader();
                var balanco = balanco_reader.ListaBalanco(filter);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(balanco) };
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
        /// Lists checking accounts with a negative balance; the reader takes no parameters.
        /// </summary>
        public DataTransfer.DTO.ApiResponseDTO ListaContasCorrentesComSaldoNegativo(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var contas = new ContaCorrenteReader().ListaContasComSaldoNegativo();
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

        /// <summary>
        /// Lists checking accounts without a recent reconciliation; what counts as recent is
        /// decided inside ContaCorrenteReader.
        /// </summary>
        public DataTransfer.DTO.ApiResponseDTO ListaContasCorrentesSemConciliacaoRecente(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var contas = new ContaCorrenteReader().ListaContasSemConciliacaoRecente();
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

        /// <summary>
        /// Returns one client/supplier by id; like ConsultaCheque, it validates the session inside
        /// the try.
        /// </summary>
        public DataTransfer.DTO.ApiResponseDTO ConsultaClienteFornecedor(string sessionId, string idClienteFornecedor)
        {
            try
            {
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var reader = new ClienteFornecedorReader();

                var clienteFornecedor = reader.ConsultaClienteFornecedor(idClienteFornecedor.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(clienteFornecedor) };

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
        /// Creates or updates a client/supplier, records SPED participant changes and an audit
        /// transaction, and returns the entity's identifier.
        /// </summary>
        public DataTransfer.DTO.ApiResponseDTO SalvaClienteFornecedor(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var clienteFornecedorDTO = JsonConvert.DeserializeObject<ClienteFornecedorDTO>(jsonString);

                // Id 0 means a new record. Any other Id is looked up, and a missing record throws,
                // which rolls back the transaction.
                var clienteFornecedor = clienteFornecedorDTO.Id == 0 ? new ClienteFornecedorBO() : repositorio.ClientesFornecedores.Consulta(clienteFornecedorDTO.Id);
                if (clienteFornecedor == null) throw new Exception("Cliente/fornecedor não encontrado!");
                clienteFornecedor.Repositorio = clienteFornecedor.Repositorio ?? repositorio;

                // SPED change detection runs only for Id greater than 0. It runs before Atualiza,
                // while the entity still holds the stored values the DTO is compared against.
                if (clienteFornecedorDTO.Id > 0)
                {
                    var alteracoes_sped = clienteFornecedor.DetectaAlteracoesSped(clienteFornecedorDTO);
                    // Change records are saved only when at least one change was detected.
                    if (alteracoes_sped.Any())
                        repositorio.AlteracoesParticipantesSped.Salva(alteracoes_sped);
                }

                clienteFornecedor.Atualiza(clienteFornecedorDTO);

                repositorio.ClientesFornecedores.Salva(clienteFornecedor);

                repositorio.SubmitChanges();

                // The audit entry is written after SubmitChanges, so it uses clienteFornecedor.Id
                // as it stands after the submit. INCLUSÃO or ALTERAÇÃO is chosen from the
                // request's Id, and the text comes from MensagensDeAlteracao.
                new TransacaoRealizadaService().Salva(sessionId, "CLIENTES E FORNECEDORES", clienteFornecedorDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", clienteFornecedor.Id, clienteFornecedor.MensagensDeAlteracao);

                WorkingUnit.CommitTransaction();

                // The client/supplier cache for this database is cleared only after a successful
                // commit.
                DataAccess.Cache.CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(clienteFornecedor.Identificador) };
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
        /// Saves a service payment authorization through AutorizacaoDePagamentoDeServicosService
        /// inside one transaction.
        /// </summary>
        public ApiResponseDTO SalvaAutorizacaoDePagamentoDeServicos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var autorizacaoDTO = JsonConvert.DeserializeObject<AutorizacaoDePagamentoDeServicosDTO>(jsonString);

                var service = new AutorizacaoDePagamentoDeServicosService();
                service.SalvaAutorizacao(autorizacaoDTO, sessionId);

                WorkingUnit.CommitTransaction();

                // The returned identifier is built from the DTO's Id and TimeStamp as they stand
                // after SalvaAutorizacao has run.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(new IdentificadorDTO(autorizacaoDTO.Id, autorizacaoDTO.TimeStamp)) };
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
        /// Lists the active reference rates; the reader takes no parameters.
        /// </summary>
        public ApiResponseDTO ListaTaxasReferenciaisAtivas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new TaxaReferencialReader();
                var taxas = reader.ListaTaxasAtivas();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(taxas) };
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
        /// Lists the values of one reference rate for one year. Both route parameters arrive as
        /// strings and are converted with ToInt.
        /// </summary>
        public ApiResponseDTO ListaValoresDeTaxaReferencial(string sessionId, string idTaxa, string ano)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new ValoresDeTaxaReferencialReader();
                var valores = reader.ListaValores(idTaxa.ToInt(), ano.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(valores) };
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
        /// Inserts or updates the values of one reference rate for one year and writes an audit
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaValoresDeTaxaReferencial(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var valores_taxa_dto = JsonConvert.DeserializeObject<ValoresDeTaxaReferencialDTO>(jsonString);

                // Stored values for the rate and year are indexed by Id, so each incoming item can
                // be matched to an existing record.
                var valores = repositorio.ValoresDeTaxasReferenciais.ListaValores(valores_taxa_dto.IdTaxa, valores_taxa_dto.Ano).ToDictionary(v => v.Id);

                var valores_a_salvar = new List<ValorDeTaxaReferencialBO>();
                foreach (var valor_dto in valores_taxa_dto.Valores)
                {
                    // An item whose Id is not among the stored values for this rate and year
                    // becomes a new object. For example, with stored ids 10 and 11 and incoming
                    // ids 10 and 0, record 10 is updated, a new value is created for 0, and 11 is
                    // not in valores_a_salvar.
                    var valor = valores.ContainsKey(valor_dto.Id) ? valores[valor_dto.Id] : new ValorDeTaxaReferencialBO();
                    valor.Repositorio = valor.Repositorio ?? repositorio;
                    valor.Atualiza(valor_dto);
                    valores_a_salvar.Add(valor);
                }

                // SalvaValores receives the rate, the year and only the values built from the
                // request.
                repositorio.ValoresDeTaxasReferenciais.SalvaValores(valores_taxa_dto.IdTaxa, valores_taxa_dto.Ano, valores_a_salvar);

                repositorio.SubmitChanges();

                // The audit entry uses 0 as its record id and names only the year, because the
                // update covers a set of values, not a single record.
                new TransacaoRealizadaService().Salva(sessionId, "TAXAS REFERENCIAIS DE JUROS", "ATUALIZAÇÃO", 0, $"Ano {valores_taxa_dto.Ano}");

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
        /// Read-only cash flow statement computed by DemonstracaoDeFluxoDeCaixaReader from the
        /// deserialized filter.
        /// </summary>
        public ApiResponseDTO ConsultaDemonstracaoDeFluxoDeCaixa(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var jsonString = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDaDemonstracaoDeFluxoDeCaixaDTO>(jsonString);

                var reader_dfc = new DemonstracaoDeFluxoDeCaixaReader();
                var dfc = reader_dfc.ConsultaDfc(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dfc) };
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
        /// Lists balances grouped by supplier; the reader takes no parameters.
        /// </summary>
        public ApiResponseDTO ListaSaldosPorFornecedor(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var saldos = new SaldosPorFornecedorReader().ListaSaldosPorFornecedor();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(saldos) };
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
