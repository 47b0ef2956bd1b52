/*
 * Exposes the fixed-asset operations as session-checked service calls: categories, asset items,
 * hour-meter/odometer history, maintenance and cost reports, depreciation postings and parameters,
 * and rural properties. Every method validates the session id first, then calls WorkingUnit.Init,
 * and always calls WorkingUnit.FinalizeWork in a finally block, so the work unit is closed whether
 * the call returns or throws. Read methods hand their arguments straight to a reader, manager or
 * repository and open no transaction. Write methods also start a transaction, make their changes,
 * record an audit entry through TransacaoRealizadaService with a module label, an operation label
 * and the affected ids, and then commit. Any exception in a write calls RollbackTransaction and is
 * rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Imobilizado;

namespace VeldeVik.services
{
    /// <summary>
    /// Declares no fields, so nothing is kept between calls except what SessionController and
    /// WorkingUnit hold; each method builds its own readers and repositories.
    /// </summary>
    public class ImobilizadoService : IImobilizadoService
    {
        #region Categorias de imobilizado
        /// <summary>
        /// Returns categories as domain objects from the manager, while
        /// ListaCategoriasDeImobilizadoDTO below returns reader-built DTOs instead.
        /// </summary>
        public IEnumerable<CategoriaDeImobilizado> ListaCategoriasDeImobilizado(string sessionId)
        {
            // Validation runs before the try, so a rejected session throws without Init or
            // FinalizeWork ever being called.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return BusinessObjects.manager.CategoriasDeImobilizadoManager.GetCategorias();
            }
            finally
            {
                // Runs on both normal return and exception, closing the work unit that Init
                // opened.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// DTO variant of the category list, read through CategoriaDeImobilizadoReader rather than
        /// the manager.
        /// </summary>
        public IEnumerable<CategoriaDeImobilizadoDTO> ListaCategoriasDeImobilizadoDTO(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new CategoriaDeImobilizadoReader().ListaCategorias();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one category by id through the manager; what comes back for an unknown id is
        /// decided there.
        /// </summary>
        public CategoriaDeImobilizado ConsultaCategoriaDeImobilizado(string sessionId, int idCategoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return BusinessObjects.manager.CategoriasDeImobilizadoManager.GetCategoria(idCategoria);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Inserts when categoria.Id is 0 and updates otherwise, audits under "CATEGORIAS DE
        /// IMOBILIZADO", and returns the object PostCategoria gives back rather than the one passed
        /// in.
        /// </summary>
        public CategoriaDeImobilizado SalvaCategoriaDeImobilizado(string sessionId, CategoriaDeImobilizado categoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction is opened after Init, the same order every write method in this
                // class follows.
                WorkingUnit.StartTransaction();

                // Chosen before PostCategoria replaces categoria, so the label reflects the Id as
                // received: 0 gives "INCLUSÃO", any other value gives "ALTERAÇÃO".
                var transacao = (categoria.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO");

                categoria = BusinessObjects.manager.CategoriasDeImobilizadoManager.PostCategoria(categoria);

                // Audits with the Id of the object returned by PostCategoria, which is the one
                // assigned to categoria on the line above.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE IMOBILIZADO", transacao, categoria.Id);

                WorkingUnit.CommitTransaction();

                return categoria;
            }
            catch (Exception)
            {
                // Rolls back the open transaction; the bare throw then rethrows the original
                // exception with its stack trace intact.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes the category and audits it as "EXCLUSÃO" using the Id of the passed object, so
        /// categoria must carry its Id.
        /// </summary>
        public void ExcluiCategoriaDeImobilizado(string sessionId, CategoriaDeImobilizado categoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                BusinessObjects.manager.CategoriasDeImobilizadoManager.DeleteCategoria(categoria);
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE IMOBILIZADO", "EXCLUSÃO", categoria.Id);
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

        #region Itens do Imobilizado
        /// <summary>
        /// Both flags go unchanged to the reader, which decides how active and inactive items are
        /// filtered.
        /// </summary>
        public List<ItemDeImobilizadoDTO> ListaItensDeImobilizado(string sessionId, bool incluirAtivos, bool incluirInativos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var lista = new ItemDeImobilizadoReader().ListaItens(incluirAtivos, incluirInativos);

                return lista;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes no filter besides the session; the reader alone decides which items count as fuel
        /// consumers.
        /// </summary>
        public List<ItemDeImobilizadoDTO> ListaItensQueConsomemCombustivel(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ItemDeImobilizadoReader().ListaItensQueConsomemCombustivel();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Scoped to one company through idEmpresa, which is passed straight to the reader.
        /// </summary>
        public List<ItemDeImobilizadoDTO> ListaItensDeImobilizadoQueNaoPossuemComponentes(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var lista = new ItemDeImobilizadoReader().ListaItensQueNaoPossuemComponentes(idEmpresa);

                return lista;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns proxy objects from a separate reader rather than ItemDeImobilizadoDTO instances.
        /// </summary>
        public IEnumerable<ItemDeImobilizadoProxy> ListaItensDeImobilizadoProxy(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ItensDeImobilizadoProxyReader().ListaItens();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads one item DTO by id; behaviour for an unknown id is the reader's.
        /// </summary>
        public ItemDeImobilizadoDTO ConsultaItemDeImobilizado(string sessionId, int idItem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ItemDeImobilizadoReader().Consulta(idItem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an item from its DTO and returns the saved item's identifier rather
        /// than the full item.
        /// </summary>
        public IdentificadorDTO SalvaItemDeImobilizado(string sessionId, ItemDeImobilizadoDTO itemDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // A single Repositorio instance serves the lookup, is handed to the item and
                // performs the save, so all three go through the same repository before
                // SubmitChanges.
                var repositorio = new Repositorio();

                // Id 0 means a new item; any other Id must already exist, because a null lookup
                // result becomes the "Item não encontrado!" exception, which rolls the transaction
                // back.
                var item = (itemDTO.Id == 0
                    ? new ItemDeImobilizadoBO()
                    : repositorio.ItensDoImobilizado.Consulta(itemDTO.Id));

                if (item == null)
                    throw new Exception("Item não encontrado!");

                // Set before Atualiza runs, so the repository is already on the item for the
                // update and the save that follow.
                item.Repositorio = repositorio;

                item.Atualiza(itemDTO);
                repositorio.ItensDoImobilizado.Salva(item);
                // Submitted before the audit, so item.Id is read only after the save; for a new
                // item the DTO still holds 0, which is why the audit uses item.Id.
                repositorio.SubmitChanges();

                // Decided from itemDTO.Id, not item.Id, because the DTO keeps the Id as the caller
                // sent it.
                string transacao = (itemDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO");

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIO DO IMOBILIZADO", transacao, item.Id);

                WorkingUnit.CommitTransaction();

                // Read after SubmitChanges and the commit, so it describes the item as saved.
                return item.Identificador;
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
        /// Deletes by id through ItemDeImobilizadoRepository without loading the item first, then
        /// audits that same id as "EXCLUSÃO".
        /// </summary>
        public void ExcluiItemDeImobilizado(string sessionId, int idItem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();               
                new ItemDeImobilizadoRepository().ExcluiItem(idItem);
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIO DO IMOBILIZADO", "EXCLUSÃO", idItem);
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

        #region Histórico de horímetro/odômetro
        /// <summary>
        /// Returns the meter history of one asset item as built by the reader.
        /// </summary>
        public HistoricoDeHorimetroOdometroDTO ConsultaHistoricoDeHorimetroOdometro(string sessionId, int idItemDeImobilizado)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new HistoricoDeHorimetroOdometroReader().ConsultaHistorico(idItemDeImobilizado);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records a meter reset for the item at dataDeReferencia through the history repository
        /// and audits it under the inventory module with its own operation label.
        /// </summary>
        public void ZeraHorimetroOdometro(string sessionId, int idItemDeImobilizado, DateTime dataDeReferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new HistoricoDeHorimetroOdometroRepository().SalvaZeramentoDeHorimetroOdometro(idItemDeImobilizado, dataDeReferencia);
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIO DO IMOBILIZADO", "ZERAMENTO DE HORIMETRO/ODÔMETRO", idItemDeImobilizado);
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

        #region Manutenção do Ativo
        /// <summary>
        /// The filter DTO is passed unchanged to the reader that builds the summary.
        /// </summary>
        public SinteseDasManutencoesDoAtivoFixoDTO ConsultaSinteseDasManutencoesDoAtivoFixo(string sessionId, FiltroSinteseDasManutencoesDoAtivoFixoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new SinteseDasManutencoesDoAtivoFixoReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The period and the agricultural-year id are both passed on; the reader decides how they
        /// combine for the one item.
        /// </summary>
        public DetalhesDasManutencoesDoAtivoFixoDTO ConsultaDetalhesDasManutencoesDoAtivoFixo(string sessionId, int idItemDeImobilizado, BasicPeriodoDTO periodo, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DetalhesDasManutencoesDoAtivoFixoReader().Consulta(idItemDeImobilizado, periodo, idAnoAgricola);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Custos de manutenção analítica
        /// <summary>
        /// Returns the analytic maintenance cost listing built by the reader from the filter.
        /// </summary>
        public CustosDeManutencaoAnaliticoDTO ListaCustosDeManutencaoAnalitico(string sessionId, FiltroDeCustosDeManutencaoAnaliticoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new CustosDeManutencaoAnaliticoReader().Lista(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Imobilizado por Unidade de Negócio
        /// <summary>
        /// Both id sequences go straight to the reader; how an empty sequence is treated is decided
        /// there.
        /// </summary>
        public ImobilizadoPorUnidadeDeNegocioDTO MontaRelatorioDoImobilizadoPorUnidadeDeNegocio(string sessionId, IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidadesDeNegocio)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ImobilizadoPorUnidadeDeNegocioReader().MontaRelatorio(idsEmpresas, idsUnidadesDeNegocio);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Contabilizações
        /// <summary>
        /// Replaces the depreciation postings for the given items: earlier depreciation movements
        /// and their accounting entries for the same period are deleted, new movements are built
        /// and saved, each is turned into an entry and saved, and one audit record covers all
        /// items.
        /// </summary>
        public void ContabilizaDepreciacoes(string sessionId, ContabilizacaoDeDepreciacoesDTO contabilizacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The user id comes from the session and is handed to the factory that creates the
                // new movements.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                var repositorio = new Repositorio();
                repositorio.ItensDoImobilizado.CriaPool();
                repositorio.CentrosDeCustos.CriaPool();

                // Materialized once and reused both to find the earlier movements and as the
                // audit's item list.
                var idsItens = contabilizacao.Itens.Select(i => i.IdItem).ToList();

                //Depreciações já contabilizadas que serão excluídas para recontabilizar.
                var movimentosAnteriores = (contabilizacao.IsFrequenciaAnual
                    ? new MovimentoDeImobilizadoReader().ListaMovimentos(TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, contabilizacao.IdAnoAgricola.Value, idsItens)
                    : new MovimentoDeImobilizadoReader().ListaMovimentos(TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, contabilizacao.DataDeReferencia.Value, idsItens));

                // An annual run selects earlier movements by agricultural year, otherwise by
                // reference date; whichever Value is read throws InvalidOperationException when
                // its field is null. With nothing posted before, this block is skipped and no
                // delete or submit happens.
                if (movimentosAnteriores.Any())
                {
                    // The same movement ids drive both deletions: the movements themselves and the
                    // accounting entries tagged "Depreciação" that refer to them.
                    var idsMovimentosAnteriores = movimentosAnteriores.Select(m => m.Id).ToList();

                    //Movimentos
                    repositorio.MovimentosDeImobilizado.ExcluiMovimentos(idsMovimentosAnteriores);

                    //Lançamentos
                    repositorio.LancamentosContabeis.Exclui("Depreciação", idsMovimentosAnteriores);

                    // Deletions are submitted before any new movement is added to the repository.
                    repositorio.SubmitChanges();
                }

                //Movimentos novos
                var movimentosNovos = new MovimentoDeImobilizadoFactory().CriaMovimentos(contabilizacao, idUsuario);

                //Associa
                repositorio.Associa(movimentosNovos);

                //Salva
                repositorio.MovimentosDeImobilizado.SalvaMovimentos(movimentosNovos);
                // Submitting here writes the new movements before Contabiliza is called on them,
                // so every entry is built from a movement already saved.
                repositorio.SubmitChanges();

                //Lançamentos novos
                var lancamentosNovos = new List<LancamentoContabilBO>();
                // Exactly one accounting entry per new movement, in the order the factory returned
                // the movements.
                foreach (var movimento in movimentosNovos)
                {
                    var lancamento = movimento.Contabiliza();

                    lancamentosNovos.Add(lancamento);
                }

                //Salva
                repositorio.LancamentosContabeis.Salva(lancamentosNovos);
                // Third submit of the run, saving the new accounting entries before the audit is
                // written.
                repositorio.SubmitChanges();

                //Plus, incluir em 'TransacaoRealizada'...
                var ano = (contabilizacao.IsFrequenciaAnual
                    ? repositorio.AnosAgricolas.ConsultaAno(contabilizacao.IdAnoAgricola.Value)
                    : null);

                // Annual runs read "Ano " plus the year's AnoFormatado; otherwise the reference
                // date is written in the dd/MM/yyyy pattern. If the year lookup returns null on an
                // annual run, the date branch runs and DataDeReferencia.Value must then be set.
                var detalhamento = (ano == null
                    ? string.Format("Data de referência: {0:dd/MM/yyyy}", contabilizacao.DataDeReferencia.Value)
                    : "Ano " + ano.AnoFormatado);

                // One audit record lists all item ids with the detail text, written before the
                // commit.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "CONTABILIZAÇÃO", idsItens, detalhamento);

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
        /// Removes depreciation postings without creating new ones; idAnoAgricola takes precedence
        /// when set, otherwise dataDeReferencia must have a value or its .Value throws.
        /// </summary>
        public void ExcluiContabilizacaoDeDepreciacoes(string sessionId, int? idAnoAgricola, DateTime? dataDeReferencia, IEnumerable<int> idsItensDeImobilizado)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ItensDoImobilizado.CriaPool();
                repositorio.CentrosDeCustos.CriaPool();

                var movimentos = (idAnoAgricola.HasValue
                    ? new MovimentoDeImobilizadoReader().ListaMovimentos(TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, idAnoAgricola.Value, idsItensDeImobilizado)
                    : new MovimentoDeImobilizadoReader().ListaMovimentos(TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id, dataDeReferencia.Value, idsItensDeImobilizado));

                // With no matching movements nothing is deleted or submitted, but the audit record
                // below is still written for the requested ids.
                if (movimentos.Any())
                {
                    var ids = movimentos.Select(m => m.Id).ToList();

                    repositorio.MovimentosDeImobilizado.ExcluiMovimentos(ids);
                    // Same order as in ContabilizaDepreciacoes: movements first, then the entries
                    // tagged "Depreciação" with the same ids, then one submit.
                    repositorio.LancamentosContabeis.Exclui("Depreciação", ids);

                    repositorio.SubmitChanges();
                }

                // A null idAnoAgricola skips the year lookup, which leads to the date-based detail
                // below.
                var ano = (idAnoAgricola == null ? null : repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola.Value));

                var detalhamento = (ano == null
                    ? string.Format("Data de referência: {0:dd/MM/yyyy}", dataDeReferencia.Value)
                    : "Ano " + ano.AnoFormatado);

                // Audits idsItensDeImobilizado as received, not only the items that actually had
                // movements.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "EXCLUSÃO DE LANÇAMENTO CONTÁBIL", idsItensDeImobilizado, detalhamento);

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

        #region Atualiza Parâmetros de Depreciação
        /// <summary>
        /// Bulk update of the frequency for every id; idsItens is enumerated twice, by the
        /// repository and by ToArray for the audit, so it must yield the same ids both times.
        /// </summary>
        public void SalvaFrequenciaDeDepreciacao(string sessionId, IEnumerable<int> idsItens, string frequencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new ItemDeImobilizadoRepository().SalvaFrequenciaDeDepreciacao(idsItens, frequencia);
                // The frequency string is appended as given, so a null frequencia concatenates as
                // empty text.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIO DO IMOBILIZADO", "ALTERAÇÃO", idsItens.ToArray(), "Frequência de depreciação alterada para " + frequencia);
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
        /// Bulk update of useful life; a null vidaUtil is passed through to the repository as is.
        /// </summary>
        public void SalvaVidaUtil(string sessionId, IEnumerable<int> idsItens, int? vidaUtil)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new ItemDeImobilizadoRepository().SalvaVidaUtil(idsItens, vidaUtil);
                // string.Format renders a null int? as empty text, so null gives "Vida útil
                // alterada para " and 60 gives "Vida útil alterada para 60".
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "ALTERAÇÃO", idsItens.ToArray(), string.Format("Vida útil alterada para {0}", vidaUtil));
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
        /// Same pattern as SalvaVidaUtil, applied to the residual value rate.
        /// </summary>
        public void SalvaTaxaDeValorResidual(string sessionId, IEnumerable<int> idsItens, decimal? taxaDeValorResidual)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new ItemDeImobilizadoRepository().SalvaTaxaDeValorResidual(idsItens, taxaDeValorResidual);
                // The decimal is formatted with the current culture, so 0.1 may appear as "0.1" or
                // "0,1"; null again gives empty text.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "ALTERAÇÃO", idsItens.ToArray(), string.Format("Taxa de valor residual alterada para {0}", taxaDeValorResidual));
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
        /// Updates the depreciation account on all items, then looks the account up only to name it
        /// in the audit text.
        /// </summary>
        public void SalvaContaContabilDepreciacao(string sessionId, IEnumerable<int> idsItens, int? idContaContabilDepreciacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new ItemDeImobilizadoRepository().SalvaContaContabilDepreciacao(idsItens, idContaContabilDepreciacao);

                // A null id skips the lookup; a null id or a lookup returning null both produce
                // "Nenhuma" in the audit text.
                var conta = (idContaContabilDepreciacao == null ? null : new ContaContabilRepository().ConsultaConta(idContaContabilDepreciacao.Value));

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "ALTERAÇÃO", idsItens.ToArray(), "Conta contábil de depreciação alterada para " +
                    (conta == null ? "Nenhuma" : conta.Nome));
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
        /// Same flow as the account method, but for the cost centre, looked up through
        /// CentroDeCustoDAO, with "Nenhum" when there is none.
        /// </summary>
        public void SalvaCentroDeCustoDepreciacao(string sessionId, IEnumerable<int> idsItens, int? idCentroDeCustoDepreciacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new ItemDeImobilizadoRepository().SalvaCentroDeCustoDepreciacao(idsItens, idCentroDeCustoDepreciacao);

                var centro = (idCentroDeCustoDepreciacao == null ? null : new CentroDeCustoDAO().Consulta(idCentroDeCustoDepreciacao.Value));

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "DEPRECIAÇÕES", "ALTERAÇÃO", idsItens.ToArray(), "Centro de custos de depreciação alterado para " +
                    (centro == null ? "Nenhum" : centro.Nome));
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

        #region Imóveis Rurais
        /// <summary>
        /// Returns the rural properties matching the filter, as built by ImovelRuralReader.
        /// </summary>
        public ImoveisRuraisDTO ListaImoveisRurais(string sessionId, FiltroDeImoveisRuraisDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ImovelRuralReader().ListaImoveis(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the properties of one company that the reader treats as enabled for postings.
        /// </summary>
        public ImoveisRuraisDTO ListaImoveisHabilitadosParaLancamentos(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ImovelRuralReader().ListaImoveisHabilitadosParaLancamentos(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads one rural property by id; behaviour for an unknown id is the reader's.
        /// </summary>
        public ImovelRuralDTO ConsultaImovelRural(string sessionId, int idImovel)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ImovelRuralReader().ConsultaImovel(idImovel);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a rural property; when it is flagged as principal of its state
        /// registration, the flag is cleared on every other property of that registration.
        /// </summary>
        public IdentificadorDTO SalvaImovelRural(string sessionId, ImovelRuralDTO imovelDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var imovel = (imovelDTO.Id == 0
                    ? new ImovelRuralBO()
                    : repositorio.ImoveisRurais.ConsultaImovel(imovelDTO.Id));

                // An unknown non-zero Id throws with the id in the message, for example "Imóvel 42
                // não encontrado!", and the transaction is rolled back.
                if (imovel == null)
                    throw new Exception(string.Format("Imóvel {0} não encontrado!", imovelDTO.Id));

                imovel.Repositorio = repositorio;

                imovel.Atualiza(imovelDTO);
                repositorio.ImoveisRurais.SalvaImovel(imovel);
                // The property is saved and submitted before the other properties of its
                // registration are listed and adjusted.
                repositorio.SubmitChanges();

                //Atualiza flag 'Imovel Principal Da Inscricao' para os demais imoveis caso o item em questao tenha sido marcado com 'true'...
                if (imovel.IsImovelPrincipalDaInscricao)
                {
                    // IdInscricaoEstadual.Value throws when a principal property has no
                    // registration, which rolls the whole save back.
                    var imoveisDaInscricao = repositorio.ImoveisRurais.ListaImoveisDaInscricao(imovel.IdInscricaoEstadual.Value);

                    if (imoveisDaInscricao.Any())
                    {
                        // The listed properties are associated with this repository before they
                        // are changed and saved through it.
                        repositorio.Associa(imoveisDaInscricao);

                        foreach (var item in imoveisDaInscricao)
                        {
                            // The Id check skips the property just saved, so it keeps its flag;
                            // only other properties currently flagged are changed.
                            if (item.IsImovelPrincipalDaInscricao &&
                                item.Id != imovel.Id)
                            {
                                item.IsImovelPrincipalDaInscricao = false;
                                repositorio.ImoveisRurais.SalvaImovel(item);
                            }
                        }

                        // One submit covers all cleared flags; it is skipped entirely when the
                        // registration has no properties listed.
                        repositorio.SubmitChanges();
                    }
                }

                // The label comes from the DTO Id, so a new property is audited as "INCLUSÃO"
                // while the audit still uses the Id imovel holds after the save.
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "IMÓVEIS RURAIS",
                    (imovelDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO"), imovel.Id);

                WorkingUnit.CommitTransaction();

                // Returns only the identifier of the saved property, read after the commit.
                return imovel.Identificador;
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
        /// Deletes all listed properties with a single submit and audits the whole id list as one
        /// "EXCLUSÃO" record.
        /// </summary>
        public void ExcluiImoveisRurais(string sessionId, IEnumerable<int> idsImoveis)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ImoveisRurais.ExcluiImoveis(idsImoveis);
                repositorio.SubmitChanges();

                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "IMÓVEIS RURAIS", "EXCLUSÃO", idsImoveis);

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
    }
}
