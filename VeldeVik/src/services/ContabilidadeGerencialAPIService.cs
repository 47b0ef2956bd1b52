/*
 * Exposes the management-accounting operations of the system as service methods that take a
 * session id and either route text or a JSON request body, and return an ApiResponseDTO whose
 * Dados holds the result serialized with Newtonsoft.Json. Each method validates the session, opens
 * the session's unit of work with WorkingUnit.Init, and hands the parsed input to a reader (for
 * queries) or to a Repositorio and domain objects (for changes). Write methods wrap their work in
 * StartTransaction/CommitTransaction, call SubmitChanges on the repository, record a
 * TransacaoRealizadaService entry before committing, and clear the affected CacheProvider list
 * only after the commit. Any exception inside the try becomes IsSucesso=false with the exception
 * message, rolling back first where a transaction was started. FinalizeWork in finally closes the
 * unit of work on every path that entered the try.
 */
using BusinessObjects.exportador;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.Command;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DominioDTO = DataTransfer.DTO;
using P = DataTransfer.Proxy;
namespace VeldeVik.services
{
    /// <summary>
    /// Holds no fields, so each call builds its own readers and Repositorio. Whatever context a
    /// call needs is reached through the static WorkingUnit and SessionController by sessionId,
    /// which is why Init must run before any reader or repository is used.
    /// </summary>
    public class ContabilidadeGerencialAPIService : IContabilidadeGerencialAPIService
    {
        #region [Planejamento Contábil]
        /// <summary>
        /// Read-only listing of the chart of accounts. ValidateSession sits inside the try, so a
        /// rejected session comes back as a failure response with the validation message rather
        /// than as a thrown exception.
        /// </summary>
        public ApiResponseDTO ListaContasContabeis(string sessionId)
        {
            try
            {
                // Validation runs before Init, so a rejected session never opens a unit of work.
                // The finally block still calls FinalizeWork in that case, even though Init was
                // not reached.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ContaContabilReader();
                var contas = reader.ListaContas();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(contas) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// natureza and origem come straight from the route and are passed to the reader unchanged,
        /// with no parsing or null check here.
        /// </summary>
        public ApiResponseDTO ListaContasContabeisFrequentes(string sessionId, string natureza, string origem)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ContaContabilReader();
                var contas = reader.ListaContasFrequentes(natureza, origem);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(contas) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Unlike the listings above, ValidateSession is called before the try. A rejected session
        /// therefore escapes to the caller as an exception instead of becoming a failure response,
        /// and the finally with FinalizeWork is not entered.
        /// </summary>
        public ApiResponseDTO ListaContasContabeisDoRazaoDeClientesFornecedores(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                // The whole body is read into one string and deserialized in a single step, so a
                // malformed filter fails inside the try and is reported through Mensagem.
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoRazaoDeClienteFornecedorDTO>(text);
                var dtoReader = new ContaContabilReader();
                var contas = dtoReader.ListaContasDoRazaoDeClientesFornecedores(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(contas) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// The account id arrives as text and is converted by the ToInt extension. Whatever ToInt
        /// yields for non-numeric text is what the reader receives.
        /// </summary>
        public ApiResponseDTO ConsultaContaContabil(string sessionId, string idContaContabil)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ContaContabilReader();
                var dto = reader.ConsultaConta(idContaContabil.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Inserts or updates one account. An Id of 0 in the body means a new account; any other Id
        /// loads the stored one. Both SubmitChanges calls, the audit record and the commit share
        /// one transaction, so an exception at any step rolls back everything written so far.
        /// </summary>
        public ApiResponseDTO SalvaContaContabil(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<ContaContabilDTO>(text);
                // Existing accounts are loaded with the method that skips the cache, so the update
                // is applied to the row as read from the database and not to an entry from the
                // cached list.
                var conta = dto.Id == 0 ? new ContaContabilBO() : repositorio.ContasContabeis.ConsultaContaSemUsarCache(dto.Id);
                // Can only trigger for a non-zero Id, because the new BO on the other branch is
                // never null. An unknown Id becomes a failure response with this message after
                // rollback.
                if (conta == null) throw new Exception("Conta não encontrada!");
                // A loaded account keeps any repository it already carries. A new BO, or one
                // without a repository, gets this request's repositorio so later saves go through
                // it.
                conta.Repositorio = conta.Repositorio ?? repositorio;
                // The deepest grade drives two rules below: automatic reduced codes and the
                // subordinate update one grade above it.
                var maiorGrau = repositorio.ContasContabeis.ConsultaMaiorGrau();
                // Only an account at the deepest grade that arrives without a reduced code gets
                // one, equal to the current maximum plus one. Example: deepest grade 5, dto.Grau
                // 5, CodigoReduzido 0, existing maximum 1200, so the account receives 1201. The
                // test reads dto.Grau as sent, before Atualiza copies it into the BO.
                if (dto.Grau == maiorGrau && dto.CodigoReduzido == 0)
                    dto.CodigoReduzido = repositorio.ContasContabeis.ConsultaMaiorCodigoReduzido() + 1;
                // Atualiza runs after the reduced code was filled into the dto, so the generated
                // code is what gets copied into the BO and saved.
                conta.Atualiza(dto);
                repositorio.ContasContabeis.Salva(conta);
                // The account itself is submitted first. The subordinate update below then works
                // from the values just written for this account.
                repositorio.SubmitChanges();
                // Runs only for an account one grade above the deepest, e.g. grade 4 when the
                // deepest grade is 5. Its subordinates at every grade are updated from it and
                // saved in a second submit inside the same transaction; accounts at any other
                // grade skip this.
                if (conta.Grau == (maiorGrau - 1))
                {
                    conta.AtualizaContasSubordinadas();
                    repositorio.ContasContabeis.Salva(conta.ContasSubordinadasTodosOsGraus);
                    repositorio.SubmitChanges();
                }
                // operacao must be derived from dto.Id before the next line overwrites it with the
                // saved account's Id. Moved below that line, an inclusion would be logged as
                // ALTERAÇÃO whenever the saved Id is non-zero.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                // The response echoes the request dto with the Id, TimeStamp and CodigoReduzido
                // now held by the BO, so the client receives the generated code and the current
                // TimeStamp.
                dto.Id = conta.Id;
                dto.TimeStamp = conta.TimeStamp;
                dto.CodigoReduzido = conta.CodigoReduzido;
                // The audit entry is written inside the transaction, so a failure at commit rolls
                // it back together with the account.
                new TransacaoRealizadaService().Salva(sessionId, "PLANO DE CONTAS", operacao, dto.Id);
                WorkingUnit.CommitTransaction();
                // The cached account list for this database is set to null only after a successful
                // commit. A failed save never reaches this line and leaves the cache as it was.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasContabeis = null;
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Deletes one account whose id is the whole body as a bare JSON integer, e.g. 42. The
        /// deletion, audit entry and commit share one transaction; the account cache is cleared
        /// afterwards.
        /// </summary>
        public ApiResponseDTO ExcluiContaContabil(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                // A body that is not a JSON integer makes deserialization throw, which rolls back
                // the transaction before anything was deleted.
                var idConta = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(text);
                repositorio.ContasContabeis.Exclui(idConta);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "PLANO DE CONTAS", "EXCLUSÃO", idConta);
                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasContabeis = null;
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Read-only query of the cash-flow statement's account plan with no parameters beyond the
        /// session.
        /// </summary>
        public ApiResponseDTO ConsultaPlanoDeContasDaDemonstracaoDeFluxoDeCaixa(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new PlanoDeContasDaDemonstracaoDeFluxoDeCaixaReader();
                var dto = reader.Consulta();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Exportação / Configuração de Sistema Contábil]
        /// <summary>
        /// Lists the exports stored for one company; the company id is converted from route text
        /// with ToInt.
        /// </summary>
        public ApiResponseDTO ListaExportacoesContabeis(string sessionId, string idEmpresa)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ExportacaoContabilReader();
                var dtos = reader.ListaExportacoes(idEmpresa.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dtos) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Returns a single export, the one the reader treats as the latest for the company.
        /// ExportaLancamentos reuses this reader call to build its response.
        /// </summary>
        public ApiResponseDTO ConsultaUltimaExportacaoContabil(string sessionId, string idEmpresa)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ExportacaoContabilReader();
                var dto = reader.ConsultaUltimaExportacao(idEmpresa.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Deletes several exports whose ids come as a JSON array, e.g. [3,7,9]. All deletions and
        /// a single audit entry carrying the ids as an array are committed together or rolled back
        /// together.
        /// </summary>
        public ApiResponseDTO ExcluiExportacoesContabeis(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var idsExportacoes = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(text);
                repositorio.ExportacoesContabeis.ExcluiExportacoes(idsExportacoes);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÃO CONTÁBIL", "EXCLUSÃO", idsExportacoes.ToArray());
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Generates entries for one external accounting system, stores an ExportacaoContabilBO
        /// summarizing the export, and answers with the company's latest export plus the generated
        /// entries. Everything from the save to the audit entry is one transaction.
        /// </summary>
        public ApiResponseDTO ExportaLancamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportacaoContabilDTO>(text);
                // The system name is trimmed and upper-cased before matching, so " jb contador "
                // selects the JB CONTADOR exporter. A null name throws on Trim and ends as a
                // failure response after rollback.
                var sistema = dto.SistemaDeContabilidade.Trim().ToUpper();
                // Each exporter receives the dto and returns the one used from here on. A name
                // matching none of the three cases leaves the dto as received, and the steps below
                // still store it.
                switch (sistema)
                {
                    case "CORDILHEIRA": dto = new ExportadorDeLancamentosContabeisCordilheira().Exporta(dto); break;
                    case "JB CONTADOR": dto = new ExportadorDeLancamentosContabeisJBContador().Exporta(dto); break;
                    case "DALNOVIO": dto = new ExportadorDeLancamentosContabeisDalnovio().Exporta(dto); break;
                }
                var exportacao = new ExportacaoContabilBO();
                // Atualiza copies the exporter's resulting dto into a new BO, so every export from
                // this method is inserted as a new row.
                exportacao.Atualiza(dto);
                repositorio.ExportacoesContabeis.SalvaExportacao(exportacao);
                repositorio.SubmitChanges();
                // The generated entries are held aside because the next line replaces dto with a
                // fresh read from ExportacaoContabilReader. Reattaching them puts both the stored
                // summary and the entries in the response.
                var lancamentos = dto.Lancamentos;
                // The re-read is by company, asking for its latest export, not by exportacao.Id.
                // It runs after SubmitChanges and before the commit.
                dto = new ExportacaoContabilReader().ConsultaUltimaExportacao(exportacao.IdEmpresa);
                dto.Lancamentos = lancamentos;
                // exportacao.Id is read after SubmitChanges, so the audit entry references the
                // stored export row.
                new TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÃO CONTÁBIL", "EXPORTAÇÃO", exportacao.Id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Export for the Domínio platform, which takes a command instead of an
        /// ExportacaoContabilDTO. ExportacaoContabilDominioReader produces the export, and this
        /// method stores a summary row built from the command and the reader's result.
        /// </summary>
        public ApiResponseDTO ExportaLancamentosParaPlataformaDominio(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var command = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportacaoContabilDominioCommand>(text);
                var dominioReader = new ExportacaoContabilDominioReader();
                // The reader's result supplies only the entry count and total for the stored
                // summary. The response returns this result object itself, not the stored BO.
                var exportacao = dominioReader.Exporta(command);
                // Period and company come from the command, DataDeRealizacao is today's date with
                // no time part, and the system name is fixed to "DOMÍNIO" instead of being read
                // from input.
                var exportacaoBO = new ExportacaoContabilBO()
                {
                    DataDeRealizacao = DateTime.Today,
                    DataFinal = command.DataFinal,
                    DataInicial = command.DataInicial,
                    IdEmpresa = command.IdEmpresa,
                    NumeroDeLancamentos = exportacao.NumeroDeLancamentos,
                    SistemaDeContabilidade = "DOMÍNIO",
                    ValorTotal = exportacao.ValorTotal
                };
                repositorio.ExportacoesContabeis.SalvaExportacao(exportacaoBO);
                repositorio.SubmitChanges();
                // Read after SubmitChanges so the audit entry points to the stored summary row.
                new TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÃO CONTÁBIL", "EXPORTAÇÃO", exportacaoBO.Id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(exportacao) };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Contabilidade Gerencial]
        /// <summary>
        /// Read-only report. The body carries Preferencias and Filtro together, and both are passed
        /// to the reader; no transaction is opened.
        /// </summary>
        public ApiResponseDTO ConsultaResultadoPorTalhao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var request = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoPorTalhaoRequestDTO>(text);
                var dtoReader = new ResultadoPorTalhaoReader();
                var relatorio = dtoReader.Consulta(request.Preferencias, request.Filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(relatorio) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Detail view of the same per-plot result report, taking the same pair of Preferencias and
        /// Filtro from its own request type.
        /// </summary>
        public ApiResponseDTO ConsultaDetalhesResultadoPorTalhao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var request = Newtonsoft.Json.JsonConvert.DeserializeObject<DetalhesResultadoPorTalhaoRequestDTO>(text);
                var dtoReader = new DetalhesResultadoPorTalhaoReader();
                var relatorio = dtoReader.Consulta(request.Preferencias, request.Filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(relatorio) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Read-only agricultural cost report driven by one filter DTO from the body.
        /// </summary>
        public ApiResponseDTO ConsultaCustosAgricolas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDeCustosAgricolasDTO>(text);
                var relatorioReader = new CustosAgricolasReader();
                var relatorioDTO = relatorioReader.Consulta(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(relatorioDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Yearly income statement built by its reader from the filter in the body; nothing is
        /// written.
        /// </summary>
        public ApiResponseDTO GeraDemonstrativoDeResultadoAnual(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoDemonstrativoDeResultadoAnualDTO>(text);
                var demonstrativoReader = new DemonstrativoDeResultadoAnualReader();
                var demonstrativoDTO = demonstrativoReader.GeraDemonstrativo(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(demonstrativoDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Monthly variant of the income statement, with its own filter type and reader but the
        /// same request flow as the yearly one.
        /// </summary>
        public ApiResponseDTO GeraDemonstrativoDeResultadoMensal(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoDemonstrativoDeResultadoMensalDTO>(text);
                var demonstrativoReader = new DemonstrativoDeResultadoMensalReader();
                var demonstrativoDTO = demonstrativoReader.GeraDemonstrativo(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(demonstrativoDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Income statement by business unit, following the same read-only flow as the yearly and
        /// monthly ones.
        /// </summary>
        public ApiResponseDTO GeraDemonstrativoDeResultadoPorUnidade(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoDemonstrativoDeResultadoPorUnidadeDTO>(text);
                var demonstrativoReader = new DemonstrativoDeResultadoPorUnidadeReader();
                var demonstrativoDTO = demonstrativoReader.GeraDemonstrativo(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(demonstrativoDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Lists accounting entries matching the filter in the body; nothing is changed.
        /// </summary>
        public ApiResponseDTO ListaLancamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDeLancamentosContabeisDTO>(text);
                var dtoReader = new LancamentosContabeisReader();
                var lancamentos = dtoReader.Lista(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lancamentos) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Moves the selected partidas to the single account command.IdConta, adjusts each
        /// partida's cost center and business unit to what the new account demands, then validates
        /// and saves every affected entry. Any failed check throws and rolls back the whole batch,
        /// so either all partidas move or none do.
        /// </summary>
        public ApiResponseDTO ReclassificaPartidas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var command = Newtonsoft.Json.JsonConvert.DeserializeObject<ReclassificacaoDePartidasContabeisDTO>(text);
                // Several partidas of one entry count once here. Example: partidas (entry 10, a),
                // (10, b), (11, c) give the ids {10, 11}. The sequence is a deferred LINQ query,
                // recomputed from command.Partidas wherever it is enumerated below.
                var idsLancamentos = command.Partidas.Select(p => p.IdLancamento).Distinct();
                // The limit is checked on distinct entries, not partidas, and before any query:
                // 2100 entries pass, 2101 fail.
                if (idsLancamentos.Count() > 2100) throw new Exception("Limite de lançamentos ultrapassado. Selecione no máxima 2100 lançamentos!");
                // The loaded entries are keyed by Id so each partida can find its entry directly
                // in the loop below.
                var lancamentos = repositorio.LancamentosContabeis.Lista(idsLancamentos).ToDictionary(l => l.Id);
                // Fails before any change if the repository returned fewer entries than requested.
                // Example: ids {10, 11} with only 10 found gives 1 against 2.
                if (lancamentos.Count != idsLancamentos.Count()) throw new Exception("Operação não realizada porque um ou mais lançamentos não foram encontrados!");
                // Associa is given the loaded entries before they are changed; the later Salva and
                // SubmitChanges go through this same repositorio.
                repositorio.Associa(lancamentos.Values);
                foreach (var partidaAReclassificar in command.Partidas)
                {
                    // Per-partida guard that names the missing entry id in the message.
                    if (!lancamentos.ContainsKey(partidaAReclassificar.IdLancamento))
                        throw new Exception(string.Format("Operação não realizada porque o lançamento {0} não foi encontrado!", partidaAReclassificar.IdLancamento));
                    var lancamento = lancamentos[partidaAReclassificar.IdLancamento];
                    // The partida is searched only among that entry's own partidas, so a partida
                    // id belonging to a different entry is treated as not found.
                    var partida = lancamento.Partidas.FirstOrDefault(p => p.Id == partidaAReclassificar.IdPartida);
                    if (partida == null) throw new Exception(string.Format("Operação não realizada porque a partida {0} do lançamento {1} não foi encontrada!",
                        partidaAReclassificar.IdPartida, partidaAReclassificar.IdLancamento));
                    // The new account is set first because both checks below read
                    // partida.ContaContabil right after this assignment.
                    partida.IdContaContabil = command.IdConta;
                    // When the account requires a cost center, a value sent in the command
                    // replaces the partida's, and a null in the command keeps the current one.
                    // Otherwise both the cost center and the business unit are cleared.
                    if (partida.ContaContabil.ExigeCentroDeCustos)
                    {
                        partida.IdCentroDeCustos = command.IdCentroDeCustos != null ? command.IdCentroDeCustos : partida.IdCentroDeCustos;
                        partida.IdUnidadeDeNegocios = command.IdUnidadeDeNegocio != null ? command.IdUnidadeDeNegocio : partida.IdUnidadeDeNegocios;
                    }
                    else
                    {
                        partida.IdCentroDeCustos = null;
                        partida.IdUnidadeDeNegocios = null;
                    }
                    // This second check decides the business unit again and overrides whatever the
                    // block above set. Example: an account that requires a cost center but not a
                    // business unit ends with a null unit even if the command sent one.
                    if (partida.ContaContabil.ExigeUnidadeDeNegocios)
                    {
                        // If the account requires a business unit but not a cost center, the block
                        // above already set the unit to null. With no unit in the command, the
                        // partida therefore keeps that null.
                        partida.IdUnidadeDeNegocios = command.IdUnidadeDeNegocio != null ? command.IdUnidadeDeNegocio : partida.IdUnidadeDeNegocios;
                    }
                    else
                    {
                        partida.IdUnidadeDeNegocios = null;
                    }
                }
                // Validation runs only after every partida was moved, so an entry with several
                // moved partidas is checked once in its final state. One invalid entry throws and
                // rolls back all of them.
                foreach (var lancamento in lancamentos.Values)
                {
                    lancamento.Valida();
                }
                repositorio.LancamentosContabeis.Salva(lancamentos.Values);
                repositorio.SubmitChanges();
                // The audit entry receives the distinct entry ids, not the partida ids.
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "ALTERAÇÃO", idsLancamentos);
                WorkingUnit.CommitTransaction();
                // Cleared only after a successful commit, in the same way as after saving an
                // account.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasContabeis = null;
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Read-only trial balance for the filter in the body.
        /// </summary>
        public ApiResponseDTO ConsultaBalancete(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoBalanceteDTO>(text);
                var dtoReader = new BalanceteReader();
                var balancete = dtoReader.ConsultaBalancete(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(balancete) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Read-only balance-sheet indicators computed by the reader from the filter in the body.
        /// </summary>
        public ApiResponseDTO ConsultaIndicadoresDeBalanco(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDosIndicadoresDeBalancoDTO>(text);
                var dtoReader = new IndicadoresDeBalancoReader();
                var indicadores = dtoReader.ConsultaIndicadores(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(indicadores) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Lists all budgets; nothing but the session is required.
        /// </summary>
        public ApiResponseDTO ListaOrcamentos(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new OrcamentoReader();
                var lista = reader.ListaOrcamentos();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Returns one budget by id, converted from route text with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaOrcamento(string sessionId, string idOrcamento)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new OrcamentoReader();
                var orcamento = reader.ConsultaOrcamento(idOrcamento.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(orcamento) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Lists business units allowed to the user whose id comes in the route. That id is used as
        /// given and not compared with the session's user here.
        /// </summary>
        public ApiResponseDTO ListaUnidadesDeNegocioPermitidas(string sessionId, string idUsuario)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new UnidadeDeNegocioReader();
                var lista = reader.ListaUnidadesPermitidas(idUsuario.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Empresa]
        /// <summary>
        /// Built from the repository instead of a reader. ListaEmpresasPermitidas selects the
        /// companies, Associa receives them, and each one is mapped to its DTO through AsEmpresaDTO
        /// before serialization.
        /// </summary>
        public ApiResponseDTO ListaEmpresas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();
                var empresas = repositorio.Empresas.ListaEmpresasPermitidas();
                repositorio.Associa(empresas);
                var empresasDTO = empresas.Select(e => e.AsEmpresaDTO).ToList();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(empresasDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Inserts or updates a company. On insert it may also grant the creating user access and
        /// create the company's NSU control row. Every write, including the audit entry, shares one
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaEmpresa(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The current user's id is read from the session before any change, for the access
                // permission created on insert.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<EmpresaDTO>(text);
                // Id 0 means a new company; any other Id loads the stored one with the method that
                // skips the cache, and an unknown Id fails on the next line.
                var empresa = dto.Id == 0 ? new Domain.ContabilidadeGerencial.EmpresaBO() : repositorio.Empresas.ConsultaEmpresaSemUsarCache(dto.Id);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                // Unlike the account save, the repository is always replaced with this request's
                // repositorio, even for a loaded company.
                empresa.Repositorio = repositorio;
                empresa.Atualiza(dto);
                repositorio.Empresas.SalvaEmpresa(empresa);
                repositorio.SubmitChanges();
                // Runs only on insert and only when the CONTROLAR_ACESSO_POR_EMPRESA system
                // parameter reads as true. Editing an existing company never creates a permission.
                if (dto.Id == 0 && repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTROLAR_ACESSO_POR_EMPRESA"))
                {
                    var permissao = empresa.CriaPermissao(idUsuario);
                    // CriaPermissao may return null, in which case nothing is saved and no extra
                    // submit happens.
                    if (permissao != null)
                    {
                        repositorio.PermissoesDeAcessoAEmpresas.SalvaPermissao(permissao);
                        repositorio.SubmitChanges();
                    }
                }
                // On insert, a NSU control row is kept for the company's unformatted CNPJ/CPF. If
                // one already exists for that document it is left as is; otherwise a new one
                // starts from the literal string of fifteen zeros.
                if (dto.Id == 0)
                {
                    var controleNsu = repositorio.ControlesNsu.ConsultaControleNsu(empresa.CnpjCpfSemFormatacao);
                    if (controleNsu == null)
                    {
                        controleNsu = new Domain.Compras.ControleNsuBO()
                        {
                            CnpjCpfDestinatario = empresa.CnpjCpfSemFormatacao,
                            UltimoNsu = "000000000000000",
                        };
                        repositorio.ControlesNsu.SalvaControleNsu(controleNsu);
                        repositorio.SubmitChanges();
                    }
                }
                // dto.Id is not overwritten in this method, so it still tells insert from update.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "EMPRESAS", operacao, empresa.Id);
                WorkingUnit.CommitTransaction();
                // The company cache is cleared only after the commit succeeds.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).Empresas = null;
                // The response carries only empresa.Identificador, not the full company.
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = Newtonsoft.Json.JsonConvert.SerializeObject(empresa.Identificador)
                };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Deletes one company whose id is the whole body as a bare JSON integer, then audits and
        /// commits in the same transaction.
        /// </summary>
        public ApiResponseDTO ExcluiEmpresa(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var idEmpresa = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(text);
                repositorio.Empresas.ExcluiEmpresa(idEmpresa);
                repositorio.SubmitChanges();
                // The company cache is cleared here, before the commit, using the connection's
                // database name, and again after the commit through WorkingUnit.DatabaseName. The
                // first clearing takes effect even if a later step rolls back.
                var cacheContext = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                if (cacheContext.Empresas != null) cacheContext.Empresas = null;
                new TransacaoRealizadaService().Salva(sessionId, "EMPRESAS", "EXCLUSÃO", idEmpresa);
                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).Empresas = null;
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Razão]
        /// <summary>
        /// Read-only general-ledger listing for the filter in the body.
        /// </summary>
        public ApiResponseDTO ListaRazao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoRazaoContabilDTO>(text);
                var razao = new RazaoContabilReader().Lista(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(razao) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Cfop]
        /// <summary>
        /// Lists the CFOPs that the reader selects as usable in a CT-e.
        /// </summary>
        public ApiResponseDTO ListaCfopUtilizaveisEmCTe(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new CfopReader();
                var cfops = reader.ListaCfopsUtilizaveisEmCTe();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(cfops) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Centro de Custos]
        /// <summary>
        /// Lists cost centers linked to one stock item, whose id is converted from route text.
        /// </summary>
        public ApiResponseDTO ListaCentrosDeCustosDoProduto(string sessionId, string idItemDeEstoque)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new CentrosDeCustosReader();
                var lista = reader.ListaCentrosDeCustosDoProduto(idItemDeEstoque.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Lists cost centers by the name text from the route; the text is passed as is.
        /// </summary>
        public ApiResponseDTO ListaCentrosDeCustosDeNome(string sessionId, string nome)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new CentrosDeCustosReader();
                var lista = reader.ListaCentrosDeCustosDeNome(nome);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Returns one cost center by id, converted from route text with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaCentroDeCustos(string sessionId, string idCentroDeCustos)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new CentrosDeCustosReader();
                var dto = reader.ConsultaCentroDeCustos(idCentroDeCustos.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Deletes one cost center from a bare JSON integer body, audited and committed in one
        /// transaction. No cache is cleared afterwards.
        /// </summary>
        public ApiResponseDTO ExcluiCentroDeCustos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var idCentroDeCustos = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(text);
                repositorio.CentrosDeCustos.Exclui(idCentroDeCustos);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", "EXCLUSÃO", idCentroDeCustos);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Demonstrativo de Custos de Producao por Centro de Custos]
        /// <summary>
        /// The filter type is written through the DominioDTO alias, which names the same
        /// DataTransfer.DTO namespace imported above.
        /// </summary>
        public ApiResponseDTO ListaDemonstrativoDeCustosDeProducaoPorCentroDeCustos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<DominioDTO.FiltroDoDemonstrativoDeCustosDeProducaoDTO>(text);
                var demonstrativoReader = new DemonstrativoDeCustosDeProducaoReader();
                var demonstrativoDTO = demonstrativoReader.Consulta(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(demonstrativoDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Livro Razao]
        /// <summary>
        /// Read-only ledger-book listing for the filter in the body.
        /// </summary>
        public ApiResponseDTO ListaLivroRazao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtroDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoLivroRazaoDTO>(text);
                var livroRazaoReader = new LivroRazaoReader();
                var livroRazaoDTO = livroRazaoReader.ListaLivroRazao(filtroDTO);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(livroRazaoDTO) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Encerramento do ano]
        /// <summary>
        /// Builds the closing entry for one agricultural year and company inside a transaction and
        /// returns it. This method itself calls neither Salva nor SubmitChanges and records no
        /// audit entry.
        /// </summary>
        public ApiResponseDTO GeraLancamentoDeEncerramentoDeExercicio(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var encerramento = Newtonsoft.Json.JsonConvert.DeserializeObject<EncerramentoDeAnoExercicioDTO>(text);
                // An unknown year id fails here with "Ano não encontrado!" before any balance is
                // read.
                var anoCompleto = repositorio.AnosAgricolas.ConsultaAno(encerramento.IdAnoAgricola);
                if (anoCompleto == null) throw new Exception("Ano não encontrado!");
                // The loaded year is given this request's repositorio before
                // GeraLancamentoDeEncerramento is called on it.
                anoCompleto.Repositorio = repositorio;
                // The balances are read for the loaded year and the company from the body. An
                // empty result stops the request with "Empresa sem movimento no ano!" instead of
                // producing an empty entry.
                var saldosDeMovimentosContabeisNoAno = new MovimentoContabilReader().ListaMovimentosParaEncerramento(anoCompleto, encerramento.IdEmpresa);
                if (!saldosDeMovimentosContabeisNoAno.Any()) throw new Exception("Empresa sem movimento no ano!");
                // The entry is produced by the year object from these balances, and the object it
                // returns is serialized as the response.
                var lancamento = anoCompleto.GeraLancamentoDeEncerramento(encerramento.IdEmpresa, saldosDeMovimentosContabeisNoAno);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lancamento) };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Despesas Custos]
        /// <summary>
        /// Read-only cost-per-harvest report. The body carries Filtro and Criterios, and both go to
        /// the reader.
        /// </summary>
        public ApiResponseDTO ListaCustosPorSafra(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var request = Newtonsoft.Json.JsonConvert.DeserializeObject<CustosPorSafraRequestDTO>(text);
                var dtoReader = new CustosPorSafraReader();
                var relatorio = dtoReader.Consulta(request.Filtro, request.Criterios);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(relatorio) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Read-only listing of expenses by year and cost center for the filter in the body.
        /// </summary>
        public ApiResponseDTO ListaDespesasPorAnoECentroDeCustos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDeDespesasPorAnoECentroDeCustosDTO>(text);
                var dtoReader = new DespesasPorAnoECentroDeCustosReader();
                var despesas = dtoReader.ListaDespesas(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(despesas) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Comparativo de Despesas por Centro de Custos]
        /// <summary>
        /// Read-only comparison of expenses by cost center for the filter in the body.
        /// </summary>
        public ApiResponseDTO ConsultaComparativoDeDespesasPorCentroDeCustos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDoComparativoDeDespesasPorCentroDeCustosDTO>(text);
                var dtoReader = new ComparativoDeDespesasPorCentroDeCustosReader();
                var despesas = dtoReader.ListaDespesas(filtro);
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(despesas) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
        #region [Ativação de custos agrícolas]
        /// <summary>
        /// Returns the tree of cost activations as built by its reader; nothing but the session is
        /// required.
        /// </summary>
        public ApiResponseDTO ListaArvoreDeAtivacoesDeCustosAgricolas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var reader = new ArvoreDeAtivacoesDeCustosAgricolasReader();
                var dto = reader.ListaArvore();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(dto) };
            }
            catch (Exception e) { return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// A listing that still runs inside a transaction: committed on success and rolled back on
        /// failure, unlike the other read-only methods here. The three ids are converted from route
        /// text with ToInt.
        /// </summary>
        public ApiResponseDTO ListaAtivacoesDeCustosAgricolas(string sessionId, string idAnoAgricola, string idCultura, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var reader = new AtivacoesDeCustosReader();
                var ativacoes = reader.ListaAtivacoes(idAnoAgricola.ToInt(), idCultura.ToInt(), idEmpresa.ToInt());
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(ativacoes) };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Activates agricultural costs, first removing any activations the command marks for
        /// replacement. The removal and the new activation share one transaction, so a failure in
        /// AtivaCustos also undoes the removal.
        /// </summary>
        public ApiResponseDTO AtivaCustosAgricolas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var comando = Newtonsoft.Json.JsonConvert.DeserializeObject<ComandoDeAtivacaoDeCustosDTO>(text);
                // The removal step is optional: a null or empty IdsAtivacoesAExcluir skips it.
                if (comando.IdsAtivacoesAExcluir != null && comando.IdsAtivacoesAExcluir.Any())
                {
                    // The activation entities are loaded before their stock movements and
                    // accounting entries are deleted. Those are matched by the origin label
                    // "Ativação de custos" and the activation ids, and the activations themselves
                    // are deleted last.
                    var ativacoes = repositorio.AtivacoesDeCustos.ListaAtivacoes(comando.IdsAtivacoesAExcluir);
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Ativação de custos", comando.IdsAtivacoesAExcluir);
                    repositorio.LancamentosContabeis.Exclui("Ativação de custos", comando.IdsAtivacoesAExcluir);
                    repositorio.AtivacoesDeCustos.ExcluiAtivacoes(ativacoes);
                    // The removal is submitted before the service runs, so AtivaCustos starts from
                    // a state where the replaced activations are already gone.
                    repositorio.SubmitChanges();
                }
                // The service gets this request's repositorio, the same one used for the removal,
                // plus fresh readers for costs, accounting movements, production, sales and stock
                // balances.
                var service = new AtivacaoDeCustosService()
                {
                    Repositorio = repositorio,
                    CustoAAtivarReader = new CustoAAtivarReader(),
                    MovimentoContabilReader = new MovimentoContabilReader(),
                    SumarioDeProducaoReader = new SumarioDeProducaoPorAnoDeBalancoReader(),
                    SumarioDeVendasReader = new SumarioDeVendasPorAnoDeBalancoReader(),
                    SaldoEmEstoqueReader = new SaldoEmEstoquePorAnoDeBalancoReader()
                };
                // The user id taken from the session is passed on with the command.
                service.AtivaCustos(comando, idUsuario);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Removes activations whose ids are the whole body as a JSON array. It runs the same
        /// deletion sequence as the optional step in AtivaCustos, all in one transaction, without
        /// an emptiness check or audit entry.
        /// </summary>
        public ApiResponseDTO RemoveAtivacoesDeCustosAgricolas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                var text = reader.ReadToEnd();
                var idsAtivacoes = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<int>>(text);
                // Loaded before the dependent stock movements and accounting entries are deleted,
                // then removed last, in the same order as in AtivaCustos.
                var ativacoes = repositorio.AtivacoesDeCustos.ListaAtivacoes(idsAtivacoes);
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Ativação de custos", idsAtivacoes);
                repositorio.LancamentosContabeis.Exclui("Ativação de custos", idsAtivacoes);
                repositorio.AtivacoesDeCustos.ExcluiAtivacoes(ativacoes);
                repositorio.SubmitChanges();
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e) { WorkingUnit.RollbackTransaction(); return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message }; }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
    }
}
