/*
 * Exposes the planejamento agrícola operations for fazendas, talhões, culturas, lavouras and
 * atividades agrícolas, each as a call keyed by a session id. Every method validates the session,
 * opens a work unit with WorkingUnit.Init and closes it with WorkingUnit.FinalizeWork in a finally
 * block, so the unit is closed whether the call returns or throws. Reading methods hand the work
 * to a manager, DAO, reader or Repositorio and return its result without opening a transaction.
 * Writing methods add StartTransaction after Init, make the change, write an audit entry through
 * TransacaoRealizadaService and then commit. Any exception reaches RollbackTransaction and is
 * rethrown, so a failure in either the change or its audit entry goes through the same rollback
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ControleAgricola;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using BusinessObjects.manager;
using BusinessObjects.service;
using EditaFazendaDTO = DataTransfer.DTO.EditaFazendaDTO;
using EditaTalhaoDTO = DataTransfer.DTO.EditaTalhaoDTO;
using Domain.entity;
using Domain.ControleAgricola.Views;
using Domain.ContabilidadeGerencial;

namespace VeldeVik.services
{
    /// <summary>
    /// Declares no fields. Each call creates its own managers, DAOs, readers or Repositorio, so no
    /// object at this level is shared between calls or between sessions.
    /// </summary>
    public class PlanejamentoAgricolaService : IPlanejamentoAgricolaService 
    {
        #region
        public FazendasDTO ConsultaFazendasDTO(string sessionId)
        {
            // Validation sits before the try. If it throws, the call ends before Init, and
            // FinalizeWork never runs for a unit that was never opened. Every method below keeps
            // this order.
            SessionController.ValidateSession(sessionId);
            try
            {
                // No transaction is started for a read. The return value is evaluated before the
                // finally block runs, so the listing is fully obtained while the work unit is
                // still open.
                WorkingUnit.Init(sessionId);
                
                var manager = new FazendasManager();
                var fazendasDto = manager.ListaFazendasDTO();

                return fazendasDto;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiFazenda(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);

            try
            {                
                WorkingUnit.Init(sessionId);
                // Init must come before StartTransaction because the transaction belongs to the
                // unit Init opens. The catch uses a bare throw, so the caller receives the
                // original exception with its stack trace after the rollback.
                WorkingUnit.StartTransaction();
                
                // Deletion goes straight through FazendaDAO, whereas activation and deactivation
                // below go through FazendasManager.
                new FazendaDAO().Exclui(idFazenda);

                // The audit entry is written after the deletion and inside the same transaction.
                // If Salva throws, the catch rolls back the deletion along with it. The arguments
                // are the table label, the action label and the record id.
                new TransacaoRealizadaService().Salva(sessionId, "FAZENDAS", "EXCLUSÃO", idFazenda);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public void DesativaFazenda(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var fazendaManager = new FazendasManager();
                // Deactivation is delegated to FazendasManager. The audit entry below records the
                // action as "DESATIVAÇÃO" for this id.
                fazendaManager.Desativa(idFazenda);

                new TransacaoRealizadaService().Salva(sessionId, "FAZENDAS", "DESATIVAÇÃO", idFazenda);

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
        /// <summary>
        /// Mirrors DesativaFazenda step for step, differing only in calling Ativa and logging
        /// "ATIVAÇÃO". Changes to one usually belong in the other.
        /// </summary>
        public void AtivaFazenda(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var fazendaManager = new FazendasManager();
                fazendaManager.Ativa(idFazenda);

                new TransacaoRealizadaService().Salva(sessionId, "FAZENDAS", "ATIVAÇÃO", idFazenda);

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

        public EditaFazendaDTO ConsultaEditaFazendaDTO(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {               
                WorkingUnit.Init(sessionId);
                
                var manager = new EditaFazendaManager();
                // Returns the edit-screen DTO built by EditaFazendaManager, with no transaction
                // because nothing is written.
                var editaFazendaDto = manager.Consulta(idFazenda);

                return editaFazendaDto;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public EditaFazendaDTO.FazendaDTO SalvaFazendaDTO(string sessionId, EditaFazendaDTO.FazendaDTO fazendaDto)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The action is chosen from the incoming id before Salva, because fazendaDto is
                // reassigned on the next call and would no longer hold the caller's value. For
                // example, IdFazenda 0 logs "INCLUSÃO" and IdFazenda 12 logs "ALTERAÇÃO".
                var action = fazendaDto.IdFazenda == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                var manager = new EditaFazendaManager();
                fazendaDto = manager.Salva(fazendaDto);

                // The audit entry uses the id of the DTO returned by Salva, which is also the
                // object handed back to the caller.
                new TransacaoRealizadaService().Salva(sessionId, "FAZENDAS", action, fazendaDto.IdFazenda);

                WorkingUnit.CommitTransaction();

                return fazendaDto;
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

        public FazendasDTO.FazendaDTO ConsultaFazendaDTO(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var manager = new FazendasManager();
                // Returns a single FazendasDTO.FazendaDTO from the same manager that builds the
                // full listing in ConsultaFazendasDTO.
                var fazendaDto = manager.ConsultaFazendaDTO(idFazenda);

                return fazendaDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<Fazenda> ListaFazendas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fazendaDao = new FazendaDAO();
                // Returns Fazenda entities from the DAO, while the next method returns
                // FazendaProxy objects. The two lists are different types and are not
                // interchangeable.
                var fazendas = fazendaDao.Lista();

                return fazendas;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<FazendaProxy> ListaFazendasAtivas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fazendaDao = new FazendaDAO();
                // Uses a separate DAO query for active fazendas rather than filtering the result
                // of Lista.
                var fazendas = fazendaDao.ListaFazendasAtivas();

                return fazendas;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public List<FazendaProxy> ListaFazendasDoAnoAgricolaECultura(string sessionId, int idAnoAgricola, int idCultura)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new FazendasReader();
                // The filtering by ano agrícola and cultura happens in FazendasReader. This method
                // only opens and closes the unit around it.
                var fazendas = reader.ListaFazendasDoAnoAgricolaECultura(idAnoAgricola, idCultura);

                return fazendas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public TalhoesDTO ListaTalhoesDaFazenda(string sessionId, int idFazenda, int idAnoAgricola, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var manager = new TalhoesManager();
                // idUsuario is passed through unchanged to TalhoesManager.Lista together with the
                // fazenda and ano agrícola.
                var talhaoDto = manager.Lista(idFazenda, idAnoAgricola, idUsuario);

                return talhaoDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }            
        }

        public bool ExcluiTalhao(string sessionId, int idTalhao, out string errorMessage)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new TalhoesManager();
                // errorMessage is filled by the manager through the out parameter and is not read
                // here. The audit entry and commit follow whenever Exclui returns without
                // throwing.
                manager.Exclui(idTalhao, out errorMessage);

                new TransacaoRealizadaService().Salva(sessionId, "TALHÕES", "EXCLUSÃO", idTalhao);

                WorkingUnit.CommitTransaction();

                // This is the only return statement. Every other outcome leaves through the
                // rethrow in the catch.
                return true;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public EditaTalhaoDTO ConsultaEditaTalhao(string sessionId, int idTalhao, int idFazenda, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // EditaTalhaoManager is called statically, unlike the instance managers used
                // elsewhere. The fazenda and ano agrícola ids are passed along with the talhão id.
                var talhaoDto = EditaTalhaoManager.GetTalhao(idTalhao, idFazenda, idAnoAgricola);

                return talhaoDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public EditaTalhaoDTO.TalhaoDTO SalvaTalhao(string sessionId, EditaTalhaoDTO.TalhaoDTO talhaoDto, out bool isSuccess, out string errorMessage)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // As in SalvaFazendaDTO, the action is read before talhaoDto is reassigned. A zero
                // IdTalhao logs "INCLUSÃO" and any other value logs "ALTERAÇÃO".
                var action = talhaoDto.IdTalhao == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                // isSuccess and errorMessage come straight from Save through the out parameters
                // and are not inspected here. The audit entry and commit run whenever Save returns
                // without throwing.
                talhaoDto = EditaTalhaoManager.Save(talhaoDto, out isSuccess, out errorMessage);

                new TransacaoRealizadaService().Salva(sessionId, "TALHÕES", action, talhaoDto.IdTalhao);

                WorkingUnit.CommitTransaction();

                return talhaoDto;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public CopiaDeTalhoesDTO ConsultaCopiaDeTalhoes(string sessionId, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var manager = new CopiaDeTalhoesManager();
                // Builds the copy screen for one fazenda. Nothing is written, so there is no
                // transaction.
                var copiaDeTalhoesDto = manager.Consulta(idFazenda);

                return copiaDeTalhoesDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public void SalvaCopiaDeTalhoes(string sessionId, CopiaDeTalhoesDTO dto)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new CopiaDeTalhoesManager();
                // Salva returns the talhões it produced, and that list drives the audit entry
                // below.
                var talhoes = manager.Salva(dto);

                // A single audit call covers every copied talhão through the generic overload,
                // with "CÓPIA" as the action.
                new TransacaoRealizadaService().Salva<Talhao>(sessionId, "TALHÕES", "CÓPIA", talhoes);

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

        public List<Talhao> ListaTalhoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Lista without arguments returns Talhao entities, unlike the filtered Lista
                // overload used in ListaTalhoesDaFazenda.
                var talhoes = new TalhoesManager().Lista();
                return talhoes;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public List<TalhaoProxy> ListaTalhoesDaFazendaAnoAgricolaECultura(string sessionId, int idAnoAgricola, int idCultura,
            IEnumerable<int> idsFazendas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new TalhoesReader();
                // idsFazendas is passed through as given. The reader's result is returned
                // directly, and it is evaluated before FinalizeWork runs in the finally block.
                return reader.ListaTalhoesDaFazendaAnoAgricolaECultura(idAnoAgricola, idCultura, idsFazendas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Culturas
        public CulturasDTO ListaCulturasDTO(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                // CulturasDTOReader returns a CulturasDTO container, while CulturaReader further
                // down returns a List<CulturaDTO>. The two listing methods use different readers
                // and result types.
                var reader = new CulturasDTOReader();
                var culturas = reader.ListaCulturas();
                
                return culturas;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public CulturaDTO ConsultaCultura(string sessionId, int idCultura)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new CulturaReader();
                // Returns whatever CulturaReader.ConsultaCultura yields for the id. No check is
                // made here for a missing cultura.
                var culturaDTO = reader.ConsultaCultura(idCultura);

                return culturaDTO;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public bool ExcluiCultura(string sessionId, int idCultura)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Exclui on the Repositorio collection does not take effect on its own here.
                // SubmitChanges on the next line is what pushes the change, and it runs before the
                // audit entry.
                repositorio.Culturas.Exclui(idCultura);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CULTURAS", "EXCLUSÃO", idCultura);

                WorkingUnit.CommitTransaction();

                // Returns true on every normal path. Failures surface as rethrown exceptions, not
                // as false.
                return true;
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

        public IdentificadorDTO SalvaCultura(string sessionId, CulturaDTO culturaDTO)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // A zero Id creates a new CulturaBO, and any other Id loads the existing one. For
                // example, Id 8 with no stored cultura gives null, the next line throws, and the
                // catch rolls back.
                CulturaBO culturaBO = culturaDTO.Id == 0 ? new CulturaBO() : repositorio.Culturas.Consulta(culturaDTO.Id);
                if (culturaBO == null) throw new Exception("Cultura não encontrada!");

                // The Repositorio is attached before Atualiza, so the update runs with the same
                // Repositorio that will later save and submit it.
                culturaBO.Repositorio = repositorio;
                culturaBO.Atualiza(culturaDTO);

                repositorio.Culturas.Salva(culturaBO);
                // Saving and submitting happen before the audit entry, so the audit can log
                // culturaBO.Id as it stands after the submit.
                repositorio.SubmitChanges();

                // The action comes from the DTO id and the logged id from the BO. A new cultura
                // with DTO Id 0 logs "INCLUSÃO" under the id the BO holds after SubmitChanges.
                new TransacaoRealizadaService().Salva(sessionId, "CULTURAS", culturaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO",
                                               culturaBO.Id);

                WorkingUnit.CommitTransaction();

                // Returns the BO's Identificador rather than the DTO, so the caller receives the
                // identifier held after saving.
                return culturaBO.Identificador;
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

        public List<CulturaDTO> ListaCulturas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new CulturaReader();
                var culturas = reader.ListaCulturas();

                return culturas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CulturaDTO> ListaCulturasDoAnoAgricola(string sessionId, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new CulturaReader();
                // Filters culturas by ano agrícola in CulturaReader. The session and unit handling
                // matches ListaCulturas.
                var culturas = reader.ListaCulturasDoAnoAgricola(idAnoAgricola);

                return culturas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }        
        }
        #endregion

        #region Lavouras

        public List<LavouraDTO> ListaLavourasDTO(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                var reader = new LavourasReader();
                // safra is passed as a string alongside the ano agrícola id, without any parsing
                // here.
                var lavouras = reader.ListaLavouras(idAnoAgricola, safra);
                
                return lavouras;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiLavoura(string sessionId, int idLavoura)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Deletion is delegated to LavouraManager. The audit entry that follows logs the
                // deleted id.
                new LavouraManager().Exclui(idLavoura);

                new TransacaoRealizadaService().Salva(sessionId, "LAVOURAS", "EXCLUSÃO", idLavoura);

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

        public PreferenciasDeLavourasDTO ConsultaPreferenciasDeLavoura(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Preferences are read with no user or other parameter. The call takes only the
                // session id.
                var preferenciasDeLavourasDto = new LavouraManager().ConsultaPreferencias();

                return preferenciasDeLavourasDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public bool SalvaPreferenciasLavoura(string sessionId, PreferenciasDeLavourasDTO.PreferenciaDTO preferencia)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new LavouraManager().SalvaPreferencias(preferencia);

                // This Salva overload takes no record id. The entry records only the table and the
                // action label.
                new TransacaoRealizadaService().Salva(sessionId, "LAVOURAS", "ALTERAÇÃO DE PREFERÊNCIAS");

                WorkingUnit.CommitTransaction();

                return true;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public bool AreaValida(string sessionId, EditaLavouraDTO.LavouraDTO lavouraDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Only validates the area. There is no transaction and no audit entry, so nothing
                // here writes data.
                var isOk = new LavouraManager().IsAreaValida(lavouraDTO);
                return isOk;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public List<Lavoura> ListaLavouras(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns Lavoura entities from LavouraManager.Lista.
                var emprestimos = new LavouraManager().Lista();
                return emprestimos;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }        
        }

        public LavourasDoAnoSafraECulturaDTO ListaLavourasDoAnoSafraECultura(string sessionId, int idAnoAgricola, 
            string safra, int idCultura, int? idBalanca)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                var reader = new LavourasDoAnoSafraECulturaReader();
                // idBalanca is nullable and is passed through as received. Any meaning of a null
                // value is decided by the reader.
                var lavouras = reader.Lista(idAnoAgricola, safra, idCultura, idBalanca);
                
                return lavouras;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LavouraProxy> ListaLavourasProxy(string sessionId, int[] idsAnosAgricolas, int[] idsFazendas)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LavourasProxyReader();
                // LavourasProxyReader.ListaLavouras is overloaded. This call selects the overload
                // taking two int arrays, ano agrícola ids and fazenda ids.
                var lavouras = reader.ListaLavouras(idsAnosAgricolas, idsFazendas);

                return lavouras;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }        
        }

        public List<LavouraProxy> ListaLavourasDaCulturaSafraEFazenda(string sessionId, int idCultura, int idAnoAgricola,
            string safra, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LavourasProxyReader();
                // Selects the ListaLavouras overload taking (int, int, string, int): cultura, ano
                // agrícola, safra and fazenda, in that order.
                var lavouras = reader.ListaLavouras(idCultura, idAnoAgricola, safra, idFazenda);

                return lavouras;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }        
        }

        public List<LavouraProxy> ListaLavourasDoAnoEmpresaECulturas(string sessionId, int idAnoAgricola, int idEmpresa, int[] idsCulturas)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LavourasProxyReader();
                // Selects the ListaLavouras overload taking (int, int, int[]): ano agrícola,
                // empresa and cultura ids.
                var lavouras = reader.ListaLavouras(idAnoAgricola, idEmpresa, idsCulturas);

                return lavouras;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public LavouraProxy ConsultaLavouraProxy(string sessionId, int idLavoura)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LavourasProxyReader();
                // Returns a single LavouraProxy from the same reader used by the three listing
                // methods above.
                var lavoura = reader.ConsultaLavoura(idLavoura);

                return lavoura;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void AtualizaPercentagemColhida(string sessionId, IEnumerable<int> idsLavouras, decimal percentagemColhida)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Loads every requested lavoura through one Repositorio, so all the changes below
                // are submitted together.
                var lavouras = repositorio.Lavouras.ListaLavouras(idsLavouras);
                // Any id that yields no lavoura makes the counts differ, and the whole call throws
                // before any change is submitted. For example, ids {3, 7, 9} with only 3 and 7
                // found gives 2 against 3.
                if (lavouras.Count != idsLavouras.Count()) throw new Exception("Uma ou mais lavouras não foram encontradas!");

                foreach (var lavoura in lavouras)
                {
                    // Each lavoura gets the Repositorio before its PercentagemColhida is set, so
                    // every entity carries the same Repositorio that submits them.
                    lavoura.Repositorio = repositorio;
                    lavoura.PercentagemColhida = percentagemColhida;
                }

                // The whole list is saved in one Salva call, followed by a single SubmitChanges.
                repositorio.Lavouras.Salva(lavouras);

                repositorio.SubmitChanges();

                // The detail text uses the format ##0.## under the current culture. A value of
                // 12.5 becomes "Percentagem colhida: 12.5%" and 0 becomes "0%", with at most two
                // decimals shown.
                new TransacaoRealizadaService().Salva(sessionId, "LAVOURAS", "ALTERAÇÃO", idsLavouras, 
                    string.Format("Percentagem colhida: {0:##0.##}%", percentagemColhida));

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

        public List<Tree> ConsultaArvoresDeLavouras(string sessionId, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LavourasTreeReader();
                var tree = reader.Consulta(idAnoAgricola);

                return tree;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void AlteraSituacaoDeLavouras(string sessionId, IEnumerable<int> idsLavouras, bool ativa)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var lavouras = repositorio.Lavouras.ListaLavouras(idsLavouras);
                // Applies the same count check as AtualizaPercentagemColhida, so a missing id
                // aborts the call before any lavoura or centro de custo is changed.
                if (lavouras.Count != idsLavouras.Count())
                    throw new Exception("Uma ou mais lavouras não foram encontradas!");

                foreach (var lavoura in lavouras)
                {
                    lavoura.Repositorio = repositorio;
                    lavoura.Situacao = ativa;
                    // Here each lavoura is saved individually inside the loop, rather than as a
                    // list as in AtualizaPercentagemColhida.
                    repositorio.Lavouras.Salva(lavoura);
                }

                // Collects one IdCentroDeCusto per lavoura, keeping repeats. Two lavouras sharing
                // centro 40 give the list [40, 40], and that list is later logged as it is.
                var centrosDeCustoIds = lavouras.Select(l => l.IdCentroDeCusto).ToList();
                var centrosDeCusto = repositorio.CentrosDeCustos.Lista(centrosDeCustoIds);

                foreach (var centroDeCusto in centrosDeCusto)
                {
                    centroDeCusto.Repositorio = repositorio;
                    // Each centro de custo linked to the lavouras receives the same active flag,
                    // so lavouras and their centros change state together.
                    centroDeCusto.Ativo = ativa;
                    repositorio.CentrosDeCustos.Salva(centroDeCusto);
                }

                // One SubmitChanges covers both the lavoura and the centro de custo changes made
                // through this Repositorio.
                repositorio.SubmitChanges();

                // Two audit entries are written, one for the lavouras and one for the centros de
                // custos. Both fall inside the transaction, and both carry "Ativação" or
                // "Inativação" depending on the flag.
                new TransacaoRealizadaService().Salva(sessionId, "LAVOURAS", "ALTERAÇÃO", idsLavouras.ToArray(),
                                               ativa ? "Ativação" : "Inativação");
                new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", "ALTERAÇÃO", centrosDeCustoIds.ToArray(),
                    ativa ? "Ativação" : "Inativação");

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

        #endregion

        #region Atividades Agricolas
        public AtividadesAgricolasDTO ConsultaAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // AtividadesAgricolasManager is used statically. The result depends only on the
                // filter DTO passed in.
                var aaDto = AtividadesAgricolasManager.GetDTO(filtroDto);

                return aaDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public PreferenciasDeAtividadesAgricolasDTO ConsultaPreferenciasDeAtividades(string sessionId, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var manager = new PreferenciasDeAtividadesAgricolasManager();
                // Preferences are looked up per idUsuario, unlike the lavoura preferences, which
                // take no user id.
                var preferenciasDto = manager.Consulta(idUsuario);

                return preferenciasDto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }        
        }

        public PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO SalvaPreferenciasDeAtividades(string sessionId, 
            PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO preferenciaDto, out bool isSuccess, out string errorMessage)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new PreferenciasDeAtividadesAgricolasManager();
                // isSuccess and errorMessage are filled by the manager through the out parameters.
                // The audit entry and commit follow whenever Salva returns without throwing.
                preferenciaDto = manager.Salva(preferenciaDto, out isSuccess, out errorMessage);

                new TransacaoRealizadaService().Salva(sessionId, "ATIVIDADES AGRÍCOLAS", "ALTERAÇÃO DE PREFERÊNCIAS");

                WorkingUnit.CommitTransaction();

                return preferenciaDto;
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

        public FiltroAtividadesAgricolasDTO.FiltroDTO InicializaFiltroAtividadesAgricolas(string sessionId, int idUsuario, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                // Builds the starting filter for a user and empresa. ConsultaAtividadesAgricolas
                // and SalvaAtividadesAgricolas later receive a filter DTO of this type.
                var filtroDto = AtividadesAgricolasManager.GetInitFiltro(idUsuario, idEmpresa);
                return filtroDto;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }        
        }

        public FiltroAtividadesAgricolasDTO ConsultaFiltroAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns the full filter DTO derived from the given filter selection, which is a
                // different type from the FiltroDTO passed in.
                var dto = AtividadesAgricolasManager.GetFiltro(filtroDto);

                return dto;
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        public bool SalvaAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto, List<AtividadesAgricolasDTO.ItemDTO> itens, out string errorMessage)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // errorMessage is assigned by Save through its out parameter. The method returns
                // true after the commit, and failures surface only as rethrown exceptions.
                AtividadesAgricolasManager.Save(filtroDto, itens, out errorMessage);

                // The audit entry carries no record id, so it records only that atividades
                // agrícolas were altered in this session.
                new TransacaoRealizadaService().Salva(sessionId, "ATIVIDADES AGRÍCOLAS", "ALTERAÇÃO");

                WorkingUnit.CommitTransaction();

                return true;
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
        #endregion
    }
}
