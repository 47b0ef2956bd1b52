/*
 * Session-authenticated operations for fleet-integration settings, reading runs and their
 * exceptions, and data import and export. Each method calls SessionController.ValidateSession
 * before its try block, opens WorkingUnit with the session id, and calls FinalizeWork in finally.
 * Methods that write call StartTransaction after Init and CommitTransaction at the end, and on any
 * exception call RollbackTransaction and rethrow. The parameter, import and export writes also
 * call TransacaoRealizadaService.Salva before the commit, inside the same transaction.
 */
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.Integracao;
using System;
using System.Collections.Generic;
using DataAccess.Context;
using DataAccess.Repository;
using Domain.ContabilidadeGerencial;
using DataTransfer.Proxy;
using DataAccess.Cache;
using Domain.Financeiro;
using DataTransfer;

namespace VeldeVik.services
{
    public class IntegracaoService : IIntegracaoService
    {
        public ParametrosDeIntegracaoFrotasDTO ConsultaParametrosDeIntegracaoFrotas(String sessionId)
        {
            SessionController.ValidateSession(sessionId);


            try
            {
                WorkingUnit.Init(sessionId);
                return new ParametrosDeIntegracaoFrotasReader().ConsultaParametros();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaParametrosDeIntegracaoDORNEVO(string sessionId, ParametrosDeIntegracaoFrotasDTO parametros) 
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The parameter save and the TransacaoRealizadaService.Salva call both run between
                // StartTransaction and CommitTransaction.
                WorkingUnit.StartTransaction();

                new ParametrosDeIntegracaoFrotasRepository().SalvaParametros(parametros);
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "PARÂMETROS DE INTEGRAÇÃO FROTAS", "ALTERAÇÃO", 0);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();

                
                // These three AgendaManager calls sit in the finally after FinalizeWork, so they
                // run after the work unit is closed, on success and also after a rollback and
                // rethrow.
                BusinessObjects.service.AgendaManager.InicializaIntegracaoDORNEVOService();
                BusinessObjects.service.AgendaManager.InicializaRetornoFornecedoresDORNEVOService();
                BusinessObjects.service.AgendaManager.InicializaRetornoClientesDORNEVOService();
            }
        }

        public void TestaConexaoComBancoDeDadosDeOrigem(string sessionId, ParametrosDeIntegracaoFrotasDTO.Origem origem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // No transaction is opened for the connection test; any failure it raises
                // propagates to the caller after FinalizeWork.
                new BusinessObjects.service.TesteDeConexaoDORNEVOService().TestaConexaoComBancoDeDadosDeOrigem(origem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

        }

        public List<RegraDeContabilizacaoDeComprasJMKDTO> ListaRegrasDeContabilizacaoDeCompraDORNEVO(String sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new ParametrosDeIntegracaoFrotasRepository().ListaRegrasDeContabilizacaoDeCompras();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LeituraFrotasProxy> ListaLeiturasFrotas(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new LeituraFrotasRepository().ListaLeiturasProxy(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public int RealizaLeituraImediataFrotas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            // EmExecucao is a static flag on BasicIntegracaoFrotasService. It is checked before
            // the try so a rejected call never reaches the finally, which would otherwise clear
            // the flag of the reading already in progress.
            if (BusinessObjects.service.BasicIntegracaoFrotasService.EmExecucao)
                throw new Exception("Há uma leitura em execução no momento!");

            try
            {

                BusinessObjects.service.BasicIntegracaoFrotasService.EmExecucao = true;


                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                
                // The integer from ExecutaIntegracao is returned only after the transaction
                // commits.
                int retorno = new BusinessObjects.service.IntegracaoSobDemandaFrotasService(new Repositorio()).ExecutaIntegracao();

                WorkingUnit.CommitTransaction();

                return retorno;
            }
            catch(Exception err)
            {
                WorkingUnit.RollbackTransaction();
                // Only the stack trace is logged, then throw rethrows the same exception without
                // resetting its stack.
                LoggerWriter.Write(err.StackTrace);
                throw;
            }
            finally
            {
                // The flag is cleared before FinalizeWork on every exit from the try, whether the
                // reading succeeded or failed.
                BusinessObjects.service.BasicIntegracaoFrotasService.EmExecucao = false;
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ExcecaoFrotasProxy> ListaExcecoesFrotas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new LeituraFrotasRepository().ListaExcecoesProxy();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ReprocessaExcecoesFrotas(string sessionId, IEnumerable<int> idsExcecoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                // All listed exceptions are reprocessed in one transaction, so a failure on any of
                // them rolls back the whole batch.
                new BusinessObjects.service.IntegracaoDeExcecoesFrotasService(new Repositorio()).ExecutaReintegracao(idsExcecoes);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        public ArvoreDeImportacoesDeDadosDTO ListaArvoreDeImportacoesDeDados(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArvoreDeImportacoesDeDadosReader().ListaImportacoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ImportacoesDeDadosDTO ListaImportacoesDeDados(string sessionId, string tipo, int ano, int mes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ImportacoesDeDadosReader().ListaImportacoes(tipo, ano, mes);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ImportacaoDeDadosDTO ConsultaImportacaoDeDados(string sessionId, int idImportacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ImportacaoDeDadosReader().ConsultaImportacao(idImportacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public int SalvaImportacaoDeDados(string sessionId, ImportacaoDeDadosDTO importacaoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();


                ImportacaoDeDadosBO importacaoBO = new ImportacaoDeDadosBO()
                {
                    Repositorio = repositorio
                };

                // Atualiza loads the DTO into the business object, whose Tipo selects the branch
                // below. A Tipo that matches no case writes no data and only saves the import
                // record further down.
                importacaoBO.Atualiza(importacaoDTO);
                
                switch(importacaoBO.Tipo)
                {
                    case "Clientes/Fornecedores":
                        // Validation fills Erros; when it is non-empty no client or supplier is
                        // created, changed or deleted, but the import is still saved, committed
                        // and its id returned.
                        importacaoBO.ValidaClientesFornecedores();

                        if (importacaoBO.Erros.Count == 0)
                        {
                            repositorio.ClientesFornecedores.Salva(importacaoBO.CriaClientesFornecedores());
                            repositorio.ClientesFornecedores.Salva(importacaoBO.AlteraClientesFornecedores());
                            repositorio.ClientesFornecedores.Exclui(importacaoBO.IdsDeClientesFornecedoresAExcluir);

                            // After client and supplier changes, the cache entry keyed by the
                            // current database name is removed.
                            CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
                        }
                            
                        break;
                    case "Contas a Pagar":

                        importacaoBO.ValidaContasAPagar();
                        if(importacaoBO.Erros.Count == 0)
                        {
                            // Order matters: creations, alterations and deletions are submitted
                            // first, then ContabilizaContasAPagar builds ledger entries, so the
                            // accounts are flushed before the entries are built. Entries for the
                            // deleted ids are removed under the ContasAPagar label.
                            List<ContaAPagarBO> contasAPagar = importacaoBO.CriaContaAPagar();

                            repositorio.ContasAPagar.Salva(contasAPagar);

                            List<ContaAPagarBO> contasAPagarAlteradas = importacaoBO.AlteraContasAPagar();

                            repositorio.ContasAPagar.Salva(contasAPagarAlteradas);
                            

                            List<int> idsDeContasAPagarAExcluir = importacaoBO.IdsDeContasAPagarAExcluir;

                            repositorio.ContasAPagar.ExcluiContasAPagar(idsDeContasAPagarAExcluir);

                            repositorio.SubmitChanges();

                            List<LancamentoContabilBO> lancamentosContabeis = importacaoBO.ContabilizaContasAPagar();

                            repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
                            repositorio.LancamentosContabeis.Exclui("ContasAPagar", idsDeContasAPagarAExcluir);

                            repositorio.SubmitChanges();
                        }
                        
                        break;
                    case "Contas a Receber":

                        importacaoBO.ValidaContasAReceber();

                        if (importacaoBO.Erros.Count == 0)
                        {
                            // Same sequence as the payables branch: receivables are written and
                            // submitted before ContabilizaContasAReceber runs, and ledger entries
                            // of deleted receivables are removed under the ContasAReceber label.
                            List<ContaAReceberBO> contasAReceber = importacaoBO.CriaContaAReceber();

                            repositorio.ContasAReceber.Salva(contasAReceber);

                            List<ContaAReceberBO> contasAReceberAlteradas = importacaoBO.AlteraContasAReceber();

                            repositorio.ContasAReceber.Salva(contasAReceberAlteradas);

                            List<int> idsDeContasAReceberAExcluir = importacaoBO.IdsDeContasAReceberAExcluir;

                            repositorio.ContasAReceber.Exclui(idsDeContasAReceberAExcluir);

                            repositorio.SubmitChanges();


                            List<LancamentoContabilBO> lancamentosContabeis = importacaoBO.ContabilizaContasAReceber();

                            repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
                            repositorio.LancamentosContabeis.Exclui("ContasAReceber", idsDeContasAReceberAExcluir);
                            
                            repositorio.SubmitChanges();
                        }

                        break;
                }

                // The import record is saved for every Tipo and every validation outcome, after
                // any data changes of the chosen branch.
                repositorio.ImportacoesDeDados.SalvaImportacao(importacaoBO);
                repositorio.SubmitChanges();
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "IMPORTAÇÕES DE DADOS", "IMPORTAÇÃO DE ARQUIVO", importacaoBO.IdUsuario, importacaoBO.Tipo);

                WorkingUnit.CommitTransaction();
                
                // The id is read after SubmitChanges and the commit, and is returned even when
                // validation errors stopped the data changes.
                return importacaoBO.Id;

            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ArvoreDeExportacoesDeDadosDTO ListaArvoreDeExportacoesDeDados(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArvoreDeExportacoesDeDadosReader().ListaExportacoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacoesDeDadosDTO ListaExportacoesDeDados(string sessionId, string tipo, int ano, int mes, int idUnidadeDeNegocio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ExportacoesDeDadosReader().ListaExportacoes(tipo, ano, mes, idUnidadeDeNegocio);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacaoDeDadosDTO ConsultaExportacaoDeDados(string sessionId, int idExportacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ExportacaoDeDadosReader().ConsultaExportacao(idExportacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacaoDeDadosDTO ExportaPagamentos(string sessionId, ParametrosDeExportacaoDeDadosDTO parametros)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                Repositorio repositorio = new Repositorio();

                // ExportaPagamentos builds the export from the parameters alone; it is saved and
                // submitted before the transaction record and the commit, and GeraDTO runs only
                // after CommitTransaction.
                ExportacaoDeDadosBO exportacaoBO = new ExportacaoDeDadosService(repositorio).ExportaPagamentos(parametros);
                repositorio.ExportacoesDeDados.SalvaExportacao(exportacaoBO);
                
                repositorio.SubmitChanges();

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÕES DE DADOS", "EXPORTAÇÃO DE PAGAMENTOS", exportacaoBO.IdUsuario, exportacaoBO.Tipo);

                WorkingUnit.CommitTransaction();

                return exportacaoBO.GeraDTO();

            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacaoDeDadosDTO ExportaRecebimentos(string sessionId, ParametrosDeExportacaoDeDadosDTO parametros)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();


                // Receipts of the business unit for the requested period are read first and passed
                // into ExportaRecebimentos, which also receives the parameters; saving, submitting
                // and committing then follow the same order as ExportaPagamentos.
                List<RecebimentoDeTituloDTO> recebimentosDaUnidadeDeNegocio = new RecebimentoDeTituloReader().ListaRecebimentosDaUnidadeDeNegocio(parametros.IdUnidadeDeNegocio, parametros.Periodo);
                ExportacaoDeDadosBO exportacaoBO = new ExportacaoDeDadosService(repositorio).ExportaRecebimentos(parametros, recebimentosDaUnidadeDeNegocio);
                repositorio.ExportacoesDeDados.SalvaExportacao(exportacaoBO);

                repositorio.SubmitChanges();

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÕES DE DADOS", "EXPORTAÇÃO DE RECEBIMENTOS", exportacaoBO.IdUsuario, exportacaoBO.Tipo);

                WorkingUnit.CommitTransaction();

                return exportacaoBO.GeraDTO();

            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
