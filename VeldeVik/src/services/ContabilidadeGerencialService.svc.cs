/*
 * Exposes management-accounting operations as service calls covering cost centers, account
 * degrees, business units, fiscal years and their closing, accounting entries, trial balances,
 * journals, company access permissions, deposit accounts and the accounting log. Each method
 * validates the session id first, then opens a work unit with WorkingUnit.Init and closes it with
 * WorkingUnit.FinalizeWork in a finally block. Read methods hand the request to a DAO, reader,
 * repository or manager. Write methods also open a transaction, change data through a fresh
 * Repositorio, DAO or manager, record an audit row through TransacaoRealizadaService and commit,
 * rolling back and rethrowing on any exception. Some writes also clear a cached list so that later
 * reads see the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.Web.Configuration;
using BusinessObjects.manager;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Estoques;
using adoDataContext = System.Data.Linq.DataContext;
using VeldeVik.services;

namespace VeldeVik.services {
    /// <summary>
    /// Holds no fields. Each call builds its own DAO, reader, Repositorio or manager, so nothing
    /// carries over between calls except what WorkingUnit and CacheProvider keep.
    /// </summary>
    public class ContabilidadeGerencialService : IContabilidadeGerencialService {
        #region Centros de Custos

        /// <summary>
        /// ValidateSession runs before the try. A rejected session therefore throws before Init
        /// runs, and FinalizeWork is never called for a work unit that was never opened. The return
        /// value is computed inside the try, and FinalizeWork runs after it is computed.
        /// </summary>
        public CentroDeCusto ConsultaCentroDeCusto(string sessionId, int id) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentroDeCustoDAO().Consulta(id);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only, like the other Lista and Consulta methods: it opens no transaction and
        /// returns whatever the DAO produces.
        /// </summary>
        public IEnumerable<CentroDeCusto> ListaCentrosDeCustos(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentroDeCustoDAO().Lista();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves the cost center and writes its audit row in one transaction. If Salva or the audit
        /// write throws, the catch rolls back and rethrows.
        /// </summary>
        public CentroDeCusto SalvaCentroDeCusto(string sessionId, CentroDeCusto centroDeCusto) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The label is taken before Salva because the DAO's return value replaces
                // centroDeCusto. An incoming Id of 0 marks an inclusion, and any other Id marks an
                // alteration.
                string operacao = centroDeCusto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                centroDeCusto = new CentroDeCustoDAO().Salva(centroDeCusto);

                TransacaoRealizadaService service = new TransacaoRealizadaService();
                // The audit is keyed by the saved object's Id, so an inclusion logs the id carried
                // by the DAO's result rather than the incoming 0.
                service.Salva(sessionId, "CENTROS DE CUSTOS", operacao, centroDeCusto.Id);

                WorkingUnit.CommitTransaction();
                return centroDeCusto;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback.
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCusto> ListaCentrosDeCustosPorCulturaEAno(string sessionId, int idCultura, int idAnoAgricola) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Forwards the culture and year ids to the DAO's two-int Lista overload.
                return new CentroDeCustoDAO().Lista(idCultura, idAnoAgricola);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCusto> ListaCentrosDeCustosPorSituacao(string sessionId, bool ativos, bool inativos) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Both flags go unchanged to the DAO's two-bool Lista overload, which does the
                // filtering.
                return new CentroDeCustoDAO().Lista(ativos, inativos);

            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public CentrosDeCustosParaRateioDTO ListaCentrosDeCustosParaRateio(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentrosDeCustosParaRateioReader().Lista();

            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Sets the Ativo flag on several cost centers as one unit: all are loaded, flagged, saved
        /// and submitted together, and a single audit call receives the whole id list.
        /// </summary>
        public void AlteraSituacaoDeCentrosDeCustos(string sessionId, IEnumerable<int> ids, bool ativo) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();

                List<CentroDeCustoBO> centrosDeCustosBO = repositorio.CentrosDeCustos.Lista(ids);
                // Rejects the batch before anything changes when the number of loaded objects
                // differs from the number of ids. ids.Count() counts every element, so a repeated
                // id such as {4, 4} gives 2 on that side, and the batch is rejected unless Lista
                // also returns two objects.
                if (centrosDeCustosBO.Count != ids.Count()) throw new Exception("Um ou mais centros de custos não foram encontrados!");

                foreach (CentroDeCustoBO centroBO in centrosDeCustosBO) {
                    // Every BO is given the same Repositorio, so its save is collected there and
                    // written by the single SubmitChanges below.
                    centroBO.Repositorio = repositorio;
                    centroBO.Ativo = ativo;
                    repositorio.CentrosDeCustos.Salva(centroBO);
                }

                // Changes are submitted before the audit and the commit, so a failing audit write
                // still leads to the rollback in the catch.
                repositorio.SubmitChanges();

                var operacao = ativo ? "ATIVAÇÃO" : "DESATIVAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", operacao, ids);

                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosDTO(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // The four methods in this group each call a different CentrosDeCustosReader query
                // (all, filtered, active, by origin) and return DTOs rather than entities.
                return new CentrosDeCustosReader().ListaCentrosDeCustos();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosUsandoFiltro(string sessionId, FiltroSelecaoDeCentrosDeCustosDTO filtro) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentrosDeCustosReader().ListaCentrosDeCustos(filtro);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosAtivos(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentrosDeCustosReader().ListaCentrosDeCustosAtivos();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CentroDeCustoDTO> ListaCentrosDeCustosDaOrigem(string sessionId, string origem) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new CentrosDeCustosReader().ListaCentrosDeCustosDaOrigem(origem);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Endereços de empresas
        
        public List<EnderecoDeEmpresaDTO> ListaEnderecosDeEmpresa(string sessionId, int idEmpresa) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Lists the addresses of the given company through EnderecoDeEmpresaReader.
                return new EnderecoDeEmpresaReader().ListaEnderecos(idEmpresa);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Grau de Conta Contábil

        public GrauDeContaContabilDTO ConsultaGrauDeContaContabil(string sessionId, int id) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Looks the degree up through the static manager and returns a DTO.
                return BusinessObjects.manager.GrauDeContaContabilManager.GetGrauDeContaContabilById(id);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public IEnumerable<GrauDeContaContabil> ListaGrausDeContaContabil(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Returns entities from the DAO, while ListaGrausDeContasContabeis below returns
                // DTOs from GrauDeContaContabilRepository.
                return new GrauDeContaContabilDAO().GetGrausDeContasContabeis();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public IEnumerable<GrauDeContaContabilDTO> ListaGrausDeContasContabeis(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new GrauDeContaContabilRepository().ListaGraus();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public GrauDeContaContabilDTO SalvaGrauDeContaContabil(string sessionId, GrauDeContaContabilDTO dto) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The label is read from dto.Id before the manager's Salva reassigns dto, so a
                // request with Id 0 is logged as an inclusion.
                string operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                dto = BusinessObjects.manager.GrauDeContaContabilManager.Salva(dto);

                TransacaoRealizadaService service = new TransacaoRealizadaService();
                service.Salva(sessionId, "GRAUS DE CONTAS CONTÁBEIS", operacao, dto.Id);

                WorkingUnit.CommitTransaction();

                return dto;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// A read-only check that opens no transaction. The int argument goes to the manager as it
        /// is.
        /// </summary>
        public bool PodeExcluirGrauDeContaContabil(string sessionId, int grau) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return BusinessObjects.manager.GrauDeContaContabilManager.CanDeleteGrauDeContaContabil(grau);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes by grau.Id only; no other field of the argument is read. Success returns true
        /// and failure surfaces as an exception, so false is never returned.
        /// </summary>
        public bool ExcluiGrauDeContaContabil(string sessionId, GrauDeContaContabil grau) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();
                // ExcluiGrau records the deletion in the repository and SubmitChanges writes it,
                // both inside the transaction opened above.
                repositorio.GrausDeContasContabeis.ExcluiGrau(grau.Id);
                repositorio.SubmitChanges();

                TransacaoRealizadaService service = new TransacaoRealizadaService();
                service.Salva(sessionId, "GRAUS DE CONTAS CONTÁBEIS", "EXCLUSÃO", grau.Id);

                WorkingUnit.CommitTransaction();
                return true;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Unidade de Negócios

        public List<UnidadeDeNegocioDTO> ListaUnidadesDeNegocio(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Lists all business units as DTOs through UnidadeDeNegocioReader.
                return new UnidadeDeNegocioReader().ListaUnidades();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaUnidadeDeNegocio(string sessionId, UnidadeDeNegocioDTO unidadeDTO) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();
                // An Id of 0 builds a new BO. Any other Id loads the stored unit without the
                // cache, so the edit starts from stored data. A missing id throws before anything
                // changes.
                UnidadeDeNegocioBO unidadeBO = unidadeDTO.Id == 0 ? new UnidadeDeNegocioBO() : repositorio.UnidadesDeNegocio.ConsultaUnidadeSemUsarCache(unidadeDTO.Id);
                if (unidadeBO == null) throw new Exception("Unidade de negócio não encontrada!");
                // The ?? keeps a Repositorio that the loaded BO already carries and sets this
                // call's repository only on a BO that has none.
                unidadeBO.Repositorio = unidadeBO.Repositorio ?? repositorio;
                unidadeBO.Atualiza(unidadeDTO);
                repositorio.UnidadesDeNegocio.SalvaUnidade(unidadeBO);
                repositorio.SubmitChanges();

                // The label uses the incoming DTO's Id, while the audit uses unidadeBO.Id, so an
                // inclusion is logged with the BO's id rather than 0.
                string operacao = unidadeDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DE NEGÓCIOS", operacao, unidadeBO.Id);

                WorkingUnit.CommitTransaction();
                // The UnidadesDeNegocio cache is cleared only after the commit, so a rolled-back
                // save leaves the cache untouched.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).UnidadesDeNegocio = null;
                return unidadeBO.Identificador;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiUnidadeDeNegocio(string sessionId, int idUnidade) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();
                // ExcluiUnidade marks the unit for deletion and SubmitChanges writes it. The cache
                // below is cleared only once the commit has succeeded.
                repositorio.UnidadesDeNegocio.ExcluiUnidade(idUnidade);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DE NEGÓCIOS", "EXCLUSÃO", idUnidade);

                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).UnidadesDeNegocio = null;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Anos Agrícolas

        public List<AnoAgricolaDTO> ListaAnosAgricolas(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // The three readers here list all years, active years, and years that have sales
                // still to invoice.
                return new AnoAgricolaReader().ListaAnos();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<AnoAgricolaDTO> ListaAnosAgricolasAtivos(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new AnoAgricolaReader().ListaAnosAtivos();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<AnoAgricolaDTO> ListaAnosComVendasAFaturar(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new AnoAgricolaReader().ListaAnosComVendasAFaturar();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaAnoAgricola(string sessionId, AnoAgricolaDTO anoAgricolaDTO) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();
                // Same new-or-load rule as for business units: Id 0 builds a new BO, and a missing
                // stored year throws before any change.
                AnoAgricolaBO anoBO = anoAgricolaDTO.Id == 0 ? new AnoAgricolaBO() : repositorio.AnosAgricolas.ConsultaAnoSemUsarCache(anoAgricolaDTO.Id);
                if (anoBO == null) throw new Exception("Ano não encontrado!");
                // Unlike the business unit save, the repository is always set here, replacing any
                // the loaded BO carried.
                anoBO.Repositorio = repositorio;
                anoBO.Atualiza(anoAgricolaDTO);
                repositorio.AnosAgricolas.SalvaAno(anoBO);
                repositorio.SubmitChanges();

                // The AnosAgricolas cache is looked up by the connection's database name and
                // cleared before the audit and the commit. It therefore stays cleared even if a
                // later step fails and the transaction rolls back.
                CacheContext cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                if (cache.AnosAgricolas != null) cache.AnosAgricolas = null;

                string operacao = anoAgricolaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "ANOS EXERCÍCIO", operacao, anoBO.Id);

                WorkingUnit.CommitTransaction();

                return anoBO.Identificador;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns true on success. Any failure, including one from ExcluiAno or SubmitChanges, is
        /// rethrown after the rollback, so false is never returned.
        /// </summary>
        public bool ExcluiAnoAgricola(string sessionId, int id) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();
                repositorio.AnosAgricolas.ExcluiAno(id);
                repositorio.SubmitChanges();

                CacheContext cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                if (cache.AnosAgricolas != null) cache.AnosAgricolas = null;

                new TransacaoRealizadaService().Salva(sessionId, "ANOS EXERCÍCIO", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();

                return true;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<EncerramentoDeAnoExercicioDTO> ListaEncerramentosDeAno(string sessionId, int idAnoExercicio) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Lists the closings recorded for one fiscal year through
                // EncerramentoDeAnoExercicioReader.
                return new EncerramentoDeAnoExercicioReader().ListaEncerramentos(idAnoExercicio);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ReverteEncerramentoDeAno(string sessionId, int idAnoExercicio, int idEmpresa) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // The year and the company are loaded to confirm they exist, and the company also
                // supplies its Nome for the audit text. Either one missing throws before anything
                // is deleted.
                AnoAgricolaBO ano = repositorio.AnosAgricolas.ConsultaAno(idAnoExercicio);
                if (ano == null) throw new Exception("Ano exercício não encontrado!");
                ano.Repositorio = repositorio;

                EmpresaBO empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                empresa.Repositorio = empresa.Repositorio ?? repositorio;

                var reader = new LancamentoContabilReader();
                // Reversal means deleting the closing entry found for this year and company. With
                // no such entry the year counts as not closed, and the call throws.
                LancamentoContabilDTO dto = reader.ConsultaLancamentoDeEncerramentoDeExercicio(idAnoExercicio, idEmpresa);
                if (dto == null) throw new Exception("Ano exercício ainda não encerrado!");

                repositorio.LancamentosContabeis.Exclui(dto.Id);
                repositorio.SubmitChanges();

                // This audit overload also takes the company name, so the log shows which
                // company's closing was reversed.
                new TransacaoRealizadaService().Salva(sessionId, "ANOS EXERCÍCIO", "REVERSÃO DO ENCERRAMENTO", idAnoExercicio, empresa.Nome);

                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void AlteraMesInicialDosAnosAgricolas(string sessionId, int mesInicial) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Every stored year is moved to the new start month and saved. The
                // MES_INICIAL_DO_ANO_AGRICOLA system parameter is then updated, and one
                // SubmitChanges writes both inside the same transaction.
                List<AnoAgricolaBO> anos = repositorio.AnosAgricolas.ListaAnos();
                foreach (AnoAgricolaBO anoBO in anos) {
                    anoBO.Repositorio = repositorio;
                    anoBO.AlteraMesInicial(mesInicial);
                    repositorio.AnosAgricolas.SalvaAno(anoBO);
                }

                repositorio.ParametrosDeSistema.AtualizaParametro("MES_INICIAL_DO_ANO_AGRICOLA", mesInicial);
                repositorio.SubmitChanges();

                // The audit uses id 0 because the change covers all years. The month goes into the
                // text, for example "Novo mês inicial: 7".
                new TransacaoRealizadaService().Salva(sessionId, "ANOS EXERCÍCIO", "ALTERAÇÃO", 0, string.Format("Novo mês inicial: {0}", mesInicial));

                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Lançamentos Contábeis
        
        public LancamentoContabilDTO ConsultaLancamentoContabil(string sessionId, int idLancamento) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Looks an entry up by its own id, while the next method looks it up by origin
                // name and origin id.
                return new LancamentoContabilReader().Consulta(idLancamento);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public LancamentoContabilDTO ConsultaLancamentoContabilPorOrigem(string sessionId, string origem, int idOrigem) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                return new LancamentoContabilReader().Consulta(origem, idOrigem);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaLancamentoContabil(string sessionId, LancamentoContabilDTO lancamentoDTO) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // An Id of 0 builds a new entry and any other Id loads the stored one. An unknown
                // id throws before anything changes.
                var lancamento = lancamentoDTO.Id == 0 ? new LancamentoContabilBO() : repositorio.LancamentosContabeis.Consulta(lancamentoDTO.Id);
                if (lancamento == null) throw new Exception("Lançamento não encontrado!");
                lancamento.Repositorio = repositorio;
                // Atualiza copies the DTO into the BO before Valida runs, so validation checks the
                // values about to be saved, and an invalid entry throws before Salva.
                lancamento.Atualiza(lancamentoDTO);
                lancamento.Valida();

                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();

                // IRPF posting runs after SubmitChanges and uses the same repository, so it works
                // on the stored entry and its id. A failure there still rolls back the whole save.
                new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);

                // The label test is Id > 0, so any positive incoming id is logged as ALTERAÇÃO.
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", lancamentoDTO.Id > 0 ? "ALTERAÇÃO" : "INCLUSÃO", lancamento.Id);

                WorkingUnit.CommitTransaction();
                return lancamento.Identificador;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiLancamentoContabil(string sessionId, int idLancamento) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                var lancamento = repositorio.LancamentosContabeis.Consulta(idLancamento);
                if (lancamento == null) throw new Exception("Lançamento não encontrado!");
                lancamento.Repositorio = repositorio;
                // Valida runs on the stored entry before deletion, so if validation throws,
                // nothing is deleted.
                lancamento.Valida();

                repositorio.LancamentosContabeis.Exclui(idLancamento);
                // IRPF entries with this origin are removed only when IRPF is enabled and the
                // entry's DataReferencia is strictly after DataDeEncerramentoIrpf. An entry dated
                // exactly on the closing date keeps its IRPF entries.
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf) repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(idLancamento);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "EXCLUSÃO", lancamento.Id);

                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public PartidaContabil AlteraVinculoDePartidaContabil(string sessionId, int idPartida, string tipoDeVinculo, int? idVinculo) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                // The manager performs the link change and returns the partida, whose IdLancamento
                // keys the audit row instead of idPartida.
                var partidaContabil = new PartidaContabilManager().AlteraVinculo(idPartida, tipoDeVinculo, idVinculo);
                // A null idVinculo means the link is removed, so the audit label becomes
                // DESVINCULAÇÃO.
                var operacao = idVinculo != null ? "VINCULAÇÃO" : "DESVINCULAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", operacao, partidaContabil.IdLancamento);

                WorkingUnit.CommitTransaction();

                return partidaContabil;
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public LancamentoContabilDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int idAnoAgricola, int idEmpresa) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                var reader = new LancamentoContabilReader();
                // Same reader query that ReverteEncerramentoDeAno uses to find the closing entry,
                // exposed here read-only.
                return reader.ConsultaLancamentoDeEncerramentoDeExercicio(idAnoAgricola, idEmpresa);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public LancamentoContabilDTO ConsultaLancamentoContabilDeAbastecimentoDeCombustivel(string sessionId, int idAbastecimento) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                // The entry is found in two steps: first the stock movement whose origin is this
                // fueling, then the entry whose origin is that movement. A missing movement
                // throws, while the reader's result for the entry is returned as it is.
                var movimento = repositorio.MovimentosDeEstoque.Consulta("AbastecimentoDeCombustivel", idAbastecimento);
                if (movimento == null) throw new Exception("Movimento de estoque não encontrado!");

                var reader = new LancamentoContabilReader();
                return reader.Consulta("MovimentoDeEstoque", movimento.Id);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public LancamentoContabilDTO ConsultaLancamentoContabilDeDepreciacao(string sessionId, int idItemDeImobilizado, int? idAnoAgricola, DateTime? dataDeReferencia) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();

                // At least one of the two values is required. When both are given, idAnoAgricola
                // takes precedence and dataDeReferencia is ignored. Each cast below runs only on a
                // value that the HasValue checks have shown to be present.
                if (!idAnoAgricola.HasValue && !dataDeReferencia.HasValue) throw new Exception("Ano ou a data de referência não informados!");

                var movimento = !idAnoAgricola.HasValue ? 
                	repositorio.MovimentosDeImobilizado.ConsultaMovimento(Constants.VO.TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, idItemDeImobilizado, (DateTime)dataDeReferencia) :
                    repositorio.MovimentosDeImobilizado.ConsultaMovimento(Constants.VO.TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, idItemDeImobilizado, (int)idAnoAgricola);
                // A missing depreciation movement returns null instead of throwing, unlike the
                // fueling lookup above.
                if (movimento == null) return null;

                var reader = new LancamentoContabilReader();

                // The entry is looked up with the origin name "Depreciação" and the movement's id.
                return reader.Consulta("Depreciação", movimento.Id);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<string> ListaOrigensDeLancamentosContabeis(string sessionId) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Returns the distinct origin names that the reader finds among accounting
                // entries.
                return new LancamentoContabilReader().ListaOrigens();
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LancamentoContabilDTO> ListaLancamentosContabeisDaOrigem(string sessionId, string origem, IEnumerable<int> idsOrigens) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Forwards the origin name and the list of origin ids to the reader in one query.
                return new LancamentoContabilReader().Lista(origem, idsOrigens);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LancamentoContabilDTO> ListaLancamentosContabeisRelacionadasALancamentoFiscal(string sessionId, int idLancamentoIRPF) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);

                var lancamentoIRPF = new LancamentoIRPFReader().ConsultaLancamento(idLancamentoIRPF);
                if (lancamentoIRPF == null) throw new Exception("Lançamento fiscal não encontrado!");
                // Collects the distinct provision entry ids across the fiscal entry's partidas and
                // loads those entries. For example, partidas pointing at 12, 12 and 15 give [12,
                // 15].
                var idsLancamentos = lancamentoIRPF.Partidas.Select(p => p.IdLancamentoProvisao).Distinct().ToList();
                return new LancamentoContabilReader().Lista(idsLancamentos);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Balancetes

        public BalancetePorAnoAgricolaDTO ConsultaBalancetePorAnoAgricola(string sessionId, FiltroDoBalancetePorAnoAgricolaDTO filtro) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);

                // The filter goes to BalancetePorAnoAgricolaReader unchanged, and its result is
                // returned as it is.
                var balancete = new BalancetePorAnoAgricolaReader().Consulta(filtro);
                return balancete;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Diários

        public DiarioContabilDTO ConsultaDiario(string sessionId, DateTime dataInicial, DateTime dataFinal, bool incluirRateios) {
            SessionController.ValidateSession(sessionId);

            try {
                WorkingUnit.Init(sessionId);

                var reader = new DiarioContabilReader();
                // The date range and incluirRateios go unchanged to DiarioContabilReader.
                return reader.Consulta(dataInicial, dataFinal, incluirRateios);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }


        #endregion

        #region Permissões de Acesso a Empresas
        public PermissoesDeAcessoDeUsuariosAEmpresaDTO ListaPermissoesDeAcessoDeUsuariosAEmpresa(string sessionId, int idEmpresa) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Returns, for one company, the permission data built by
                // PermissoesDeAcessoDeUsuariosAEmpresaReader.
                return new PermissoesDeAcessoDeUsuariosAEmpresaReader().ListaPermissoes(idEmpresa);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaPermissoesDeAcessoDeUsuariosAEmpresa(string sessionId, PermissoesDeAcessoDeUsuariosAEmpresaDTO permissoesDTO) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The company's existing permissions are indexed by Id and attached to the
                // repository, so any that are reused below are tracked by it. ToDictionary throws
                // on a repeated Id.
                var permissoes = repositorio.PermissoesDeAcessoAEmpresas.ListaPermissoesDaEmpresa(permissoesDTO.IdEmpresa).ToDictionary(p => p.Id);
                repositorio.Associa(permissoes.Values);

                var lista = new List<PermissaoDeAcessoAEmpresaBO>();

                // Only users with IsAcessoPermitido produce an entry. The others are left out of
                // the list passed to SalvaPermissoesDaEmpresa.
                foreach (var usuario in permissoesDTO.Usuarios.Where(u => u.IsAcessoPermitido)) {

                    // An existing permission is reused only when the user's IdPermissao is set and
                    // belongs to this company's permissions; otherwise a new one is built for this
                    // company and user. For example, an IdPermissao of 7 that is not among this
                    // company's ids gets a new BO instead of a failed lookup.
                    var permissao = (!usuario.IdPermissao.HasValue || !permissoes.ContainsKey((int)usuario.IdPermissao)) ?
                        new PermissaoDeAcessoAEmpresaBO {
                            IdEmpresa = permissoesDTO.IdEmpresa,
                            IdUsuario = usuario.IdUsuario,
                            Repositorio = repositorio
                        } :
                        permissoes[(int)usuario.IdPermissao];


                    lista.Add(permissao);

                }

                // The company id and the complete list of permitted users' permissions are handed
                // over together for saving.
                repositorio.PermissoesDeAcessoAEmpresas.SalvaPermissoesDaEmpresa(permissoesDTO.IdEmpresa, lista);

                repositorio.SubmitChanges();
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                // The Empresas cache is cleared after the submit but before the commit.
                if (cache.Empresas != null) cache.Empresas = null;

                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE ACESSO A EMPRESAS", "ALTERAÇÃO", permissoesDTO.IdEmpresa);
                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Caixa

        public List<ContaCorrenteParaDepositoDTO> ListaContasCorrentesParaDeposito(string sessionId, int idEmpresa) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                // Reads the deposit accounts of one company through
                // ContaCorrenteParaDepositoRepository.
                return new ContaCorrenteParaDepositoRepository().Lista(idEmpresa);
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaContasCorrentesParaDeposito(string sessionId, int idEmpresa, IEnumerable<ContaCorrenteParaDepositoDTO> contas) {
            SessionController.ValidateSession(sessionId);
            try {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // contas is turned into a list before saving. A null collection throws there,
                // inside the try, and goes through the rollback path.
                new ContaCorrenteParaDepositoRepository().Salva(idEmpresa, contas.ToList());
                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE ACESSO A EMPRESAS", "ALTERAÇÃO", idEmpresa);
                WorkingUnit.CommitTransaction();
            } catch (Exception) {
                WorkingUnit.RollbackTransaction();
                throw;
            } finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Log Contábil
        public LogContabilDTO ConsultaLogContabil(string sessionId, DateTime dataInicial, DateTime dataFinal) {

            SessionController.ValidateSession(sessionId);

            try {
                WorkingUnit.Init(sessionId);

                // The reader builds the log report for the date range,
                // LogContabilNormalizer.Normalize is applied to that same object, and the object
                // is then returned.
                var filtro = new LogContabilReader().GeraRelatorio(dataInicial,dataFinal);
                Domain.normalizer.LogContabilNormalizer.Normalize(filtro);
                return filtro;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
    }
}
