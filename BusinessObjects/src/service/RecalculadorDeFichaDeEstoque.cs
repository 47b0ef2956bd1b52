/*
 * Recalculates the moving average cost of stock cards and then rebuilds the accounting entries
 * that depend on the changed values. Recalcula() is the batch entry point. When the system
 * parameter allows it and no run is registered for the same database, it takes each stock log not
 * yet recalculated, loads the matching card, passes it to a fresh instance's Recalcula(ficha), and
 * stamps the log rows in the same transaction. Recalcula(ficha) revalues exits and returns from
 * the previous balance, saves the card, and pushes changed feed-production and delivery-order exit
 * values into the entry lines of the dependent cards. It then reposts the entries of each affected
 * origin, with every step sharing the repositorio field.
 */
using System;
using System.Collections.Generic;
using BusinessObjects.manager;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.Estoques;
using Domain.Racoes;
using Domain.singleton;
using System.Linq;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.interfaces;
using Domain.Pecuaria;
using Domain.Vendas;

namespace BusinessObjects.service
{
    public partial class RecalculadorDeFichaDeEstoque
    {
        /// <summary>
        /// Cached value of the RACOES_ID_EMPRESA parameter; it stays null until IdEmpresaRacoes
        /// first reads it.
        /// </summary>
        private int? idEmpresaRacoes;
        /// <summary>
        /// Shared by every step of Recalcula(ficha), so the pools, associations and queued entries
        /// of one step are seen by the later steps and by their SubmitChanges calls.
        /// </summary>
        private readonly Repositorio repositorio = new Repositorio();

        private bool RecalculoHabilitado
        {
            get
            {
                // Read through the parameter repository on every access, unlike IdEmpresaRacoes,
                // which keeps its first value.
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("RECALCULO_AUTOMATICO_CUSTO_MEDIO_ESTOQUES");
            }
        }

        private int IdEmpresaRacoes
        {
            get
            {
                // Loaded on first use only; later reads on this instance return the cached number.
                if (idEmpresaRacoes.HasValue)
                    return idEmpresaRacoes.Value;

                idEmpresaRacoes = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_EMPRESA");
                
                return idEmpresaRacoes.Value;
            }
            
        }

        public void Recalcula()
        {
            // The whole batch is skipped unless RECALCULO_AUTOMATICO_CUSTO_MEDIO_ESTOQUES is true.
            if (!RecalculoHabilitado)
                return;

            // RegistroRecalculoEstoque is keyed by database name: a call made while a run for the
            // same database is registered returns at once, and the outer finally removes the entry
            // whatever the outcome.
            if (RegistroRecalculoEstoque.Contem(WorkingUnit.GetDb().Connection.Database))
                return;

            RegistroRecalculoEstoque.Registra(WorkingUnit.GetDb().Connection.Database);

            try
            {
                // Each log carries a local, an item, a lot, a start date and the lowest and
                // highest log ids it covers; the loop uses them to load the card and to stamp the
                // rows.
                var lista = new LogEstoqueRepository().ListaLogsNaoRecalculados();

                

                foreach (var log in lista)
                {
                    // Each log gets its own transaction, committed in the finally below, so a
                    // failure on one card does not undo the cards already processed.
                    WorkingUnit.StartTransaction();
                    // Loads the card from the log's start date with no end date, for the log's
                    // local, item and lot. This call sits outside the inner try, so if it throws,
                    // the outer catch rolls back and rethrows, ending the whole batch.
                    var ficha = new FichasDeEstoqueReader().ConsultaFicha(log.DataInicial, null, log.IdLocal, log.IdItem, log.IdLote, true);
            
                    try
                    {
                        // A new instance is used for each card, so its repositorio, pools and
                        // cached company id start empty every time.
                        new RecalculadorDeFichaDeEstoque().Recalcula(ficha);
                    }
                    catch (Exception e)
                    {
                        string databaseName = WorkingUnit.GetDb().Connection.Database;
                        LoggerWriter.Write(string.Format("{0} - Recalculador de custo médio de estoque, local {1}, item {2}: {3}",databaseName, log.IdLocal, log.IdItem, e.Message));
                        // Rolling back discards the partial work of the failed card, and a new
                        // transaction is opened so the finally block still has one to run its
                        // update and commit in.
                        WorkingUnit.RollbackTransaction();
                        WorkingUnit.StartTransaction();
                    }
                    finally
                    {
                        // Runs after success and after a caught failure alike, so the rows between
                        // MenorId and MaiorId for this local and item are stamped either way; rows
                        // already stamped keep their date because of the null test.
                        string sql = "update LogEstoque set dataRecalculo = getDate() where dataRecalculo is null and idLocal = {0} and idItem = {1} and id >= {2} and  id <= {3}";
                        WorkingUnit.GetDb().ExecuteCommand(sql, log.IdLocal, log.IdItem, log.MenorId, log.MaiorId);
                        WorkingUnit.CommitTransaction();
                        // The connection is closed after every card.
                        WorkingUnit.GetDb().Connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string databaseName = WorkingUnit.GetDb().Connection.Database;
                LoggerWriter.Write(databaseName + " - Recalculador de custo médio de estoque: "+ ex.Message);
                // Reached when loading a card or listing the logs fails: the open transaction is
                // rolled back, and the error is logged and then rethrown to the caller.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                // Frees the database's registry entry even when an exception propagates, so a
                // later call can run.
                RegistroRecalculoEstoque.Remove(WorkingUnit.GetDb().Connection.Database);
            }

        }



        public void Recalcula(FichaDeEstoqueDTO ficha)
        {
            // Exits must be revalued first, because this step sets ValorOriginalSaida, which both
            // feed steps and recontabiliza compare with ValorSaida to find the lines whose value
            // changed.
            recalculaValorDasSaidasEDevolucoes(ficha);
            // The revalued card, with its rebuilt TOTAL line, is saved before any dependent card
            // is touched.
            new FichaDeEstoqueRepository().SalvaFicha(ficha);

            // This check looks for any feed-production exit; the recalculation itself then keeps
            // only those whose value changed.
            if (contemProducaoDeRacoes(ficha))
                recalculaValorDasRacoesProduzidas(ficha);

            if (contemOrdensDeCarregamentoDeRacoes(ficha))
                recalculaValorDasOrdensDeCarregamentoDeRacoes(ficha);
   
            // Collects the entries that delivery orders rebuild inside recontabiliza; they are
            // saved here, after recontabiliza has posted the other origins.
            var lancamentosContabeis = new List<LancamentoContabilBO>();

            recontabiliza(ficha, lancamentosContabeis);

            repositorio.LancamentosContabeis.Salva(lancamentosContabeis);
            repositorio.SubmitChanges();

        }

        #region Saídas e Devoluções

        /// <summary>
        /// Walks the card from the second line, pairing each line with the one before it, whose
        /// balance and average cost were already recalculated in the previous pass. Only exits and
        /// returns whose origin is in mapXPositivo are revalued; every other line just gets its
        /// balance recomputed by ficha.CalculaSaldo.
        /// </summary>
        private void recalculaValorDasSaidasEDevolucoes(FichaDeEstoqueDTO ficha)
        {
            for (var i = 1; i < ficha.Detalhes.Count; i++)
            {
                var anterior = ficha.Detalhes[i - 1];
                var detalhe = ficha.Detalhes[i];

                // Final-balance lines, and lines with no exit quantity that are not returns, carry
                // nothing to revalue, so only their running balance is recomputed.
                if (detalhe.IsSaldoFinal || ((detalhe.QuantidadeSaida == null || detalhe.QuantidadeSaida == 0) && !detalhe.IsDevolucao))
                {
                    ficha.CalculaSaldo(detalhe, anterior);
                    continue;
                }

                // Origins whose exits are revalued at the current average cost; they are matched
                // exactly against Movimento.Origem, so spelling, accents and case must agree.
                var mapXPositivo = new List<string>() {  "OrdemDeCarregamentoDeRacao",
                                                         "RequisicaoDeMateriais",
                                                         "RetiradaSemRequisicao",
                                                         "AplicacaoDeInsumos",
                                                         "AbastecimentoDeCombustivel",
                                                         "ProducaoDeRacao",
                                                         "ConsumoDeRacao",
                                                         "ConsumoDiarioDeRacao",
                                                         "Nota Fiscal de Saída",
                                                         "Romaneio",
                                                         "Ordem de serviço",
                                                         "Consumo de rações da pecuária"
                                                        };

                if (mapXPositivo.Contains(detalhe.Movimento.Origem))
                {
                    // Movements with no source document (IdOrigem 0) keep their value, except
                    // withdrawals without a requisition, which are revalued even then.
                    if (detalhe.Movimento.IdOrigem == 0 && detalhe.Movimento.Origem != "RetiradaSemRequisicao")
                    {
                        ficha.CalculaSaldo(detalhe, anterior);
                        continue;
                    }

                    // An outbound invoice issued as a return keeps its original value.
                    if (detalhe.Movimento.Origem == "Nota Fiscal de Saída" && detalhe.FinalidadeDaNotaFiscalDeSaida == FinalidadeDeNFeVO.Devolucao.Codigo)
                    {
                        ficha.CalculaSaldo(detalhe, anterior);
                        continue;
                    }


                    if (detalhe.IsDevolucao) {
                        

                        // A return is priced at the average cost of the exits of the same document
                        // dated on or before it. Example: exits of 10 and 30 units valued at
                        // 100.00 and 330.00 give 430.00 / 40 = 10.75, so a 4-unit return enters at
                        // 43.00.
                        var saidas = ficha.Detalhes.Where(d => d.Origem == detalhe.Origem
                                                               && d.IdOrigem == detalhe.IdOrigem
                                                               && d.DataReferencia <= detalhe.DataReferencia
                                                               && d.Movimento.Natureza == "SAIDA").ToList();

                        // With no matching exit, or when their quantities sum to zero, the line is
                        // left as read and the loop moves on without calling CalculaSaldo for it.
                        if (!saidas.Any())
                            continue;

                        // Sum skips null quantities, so an exit without a quantity adds nothing.
                        decimal? quantidadeTemp = saidas.Sum(r => r.QuantidadeSaida);

                        // A zero total would make the division below fail.
                        if (quantidadeTemp == 0)
                            continue;

                        decimal? valorTemp = saidas.Sum(r => r.ValorSaida);

                        var custoMedio = valorTemp / quantidadeTemp;

                        // Rounded to cents; the cast requires QuantidadeEntrada to be set on the
                        // return line.
                        detalhe.ValorEntrada = Math.Round((decimal)((decimal)detalhe.QuantidadeEntrada * custoMedio), 2);

                    }
                    else
                    {
                        // The value before revaluation is kept, so the later steps can tell
                        // whether this exit changed and by how much.
                        detalhe.ValorOriginalSaida = detalhe.ValorSaida;

                        // An exit that takes the whole previous quantity takes the whole previous
                        // value, so no rounding residue is left in a zero balance; otherwise the
                        // value is quantity times previous average cost, rounded to cents.
                        // Example: a balance of 30 units at 100.00 gives 33.33 for an exit of 10
                        // and exactly 100.00 for an exit of 30.
                        detalhe.ValorSaida = detalhe.QuantidadeSaida == anterior.QuantidadeSaldo ? 
                                                 anterior.ValorSaldo:
                                                 Math.Round((decimal)detalhe.QuantidadeSaida * (decimal)anterior.CustoMedio, 2);

                        // A fuel-supply record on the line is brought in line with the new value.
                        // Its unit cost is derived to four decimals, or set to 0 when its quantity
                        // is 0. Example: 40 litres at 210.50 gives 5.2625.
                        if (detalhe.Abastecimento != null && detalhe.Abastecimento.ValorTotal != detalhe.ValorSaida)
                        {
                            detalhe.Abastecimento.ValorTotal = (decimal)detalhe.ValorSaida;
                            detalhe.Abastecimento.CustoMedio = detalhe.Abastecimento.Quantidade == 0 ? 0 : Math.Round(detalhe.Abastecimento.ValorTotal / detalhe.Abastecimento.Quantidade, 4);
                        }



                    }
                    // Returns and revalued exits alike get their balance recomputed from the
                    // previous line after their value is set.
                    ficha.CalculaSaldo(detalhe, anterior);
                }
                else
                    ficha.CalculaSaldo(detalhe, anterior);
            }

            // Expects the last line to be the old final balance; montaLinhaDeSumario appends a
            // fresh one built from the recalculated values.
            ficha.Detalhes.Remove(ficha.Detalhes.Last()); //retirando saldo final
            montaLinhaDeSumario(ficha);
        }

        #endregion

        #region Recontabilidade 

        /// <summary>
        /// Reposts accounting for the card's lines whose value changed. Some origins are rebuilt
        /// line by line inside the loop. Others only have their ids collected and are reposted in
        /// batches afterwards, where each batch method deletes and recreates the entries of its
        /// documents.
        /// </summary>
        private void recontabiliza(FichaDeEstoqueDTO ficha, List<LancamentoContabilBO> lancamentosContabeis)
        {
            // Must run before the loop, because the rebuilds in it read these pools.
            criaCache(ficha);

            // Distinct ids of the feed batches produced on this card, used to pool the batches and
            // to fetch all their production movements in one query.
            var idsDeBateladas = ficha.Detalhes
                                      .Where(d => d.Movimento != null && d.Movimento.Origem == "ProducaoDeRacao" && d.Movimento.IdOrigem > 0)
                                      .Select(d => d.Movimento.IdOrigem).Distinct().ToList();

            repositorio.BateladasDeRacao.CriaPool(idsDeBateladas);

            // Production movements of those batches, grouped by batch id; the lookup returns an
            // empty sequence for an id with no movements.
            var movimentosDeProducao = repositorio.MovimentosDeEstoque
                                                  .ListaMovimentos("ProducaoDeRacao", idsDeBateladas)
                                                  .ToLookup(m => m.IdOrigem);

            var idsDeInventarios = new List<int>();
            var idsDoConsumoDiarioDeRacoes = new List<int>();
            var idsDeAplicacoesDeInsumos = new List<int>();
            var idsDeNotasFiscaisDeSaida = new List<int>();
            var idsDeRomaneios = new List<int>();
            var idsDeConsumoDeRacoesNaPecuaria = new List<int>();

            // A card with fewer than three lines returns here, after the pools are filled but
            // before any entry is deleted or rebuilt.
            if (ficha.Detalhes.Count < 3)
                return;

            // Existing entries of the feed batches for this local and item within the card's
            // period, indexed by batch id so a rebuilt batch entry can reuse the id of the old
            // one.
            var lancamentosDeBateladasDeRacao = ficha.ContemBateladasDeRacao ? repositorio.LancamentosContabeis.ListaLancamentosDeBateladasDeRacao(ficha.LocalDeArmazenagem.Id, ficha.ItemDeEstoque.Id, ficha.Periodo.DataInicial, ficha.Periodo.DataFinal) : new List<LancamentoContabilBO>();
            var lancamentosIndexados = lancamentosDeBateladasDeRacao.ToLookup(l => l.IdOrigem);

            var lancamentosGerados = new List<LancamentoContabilBO>();

            repositorio.Associa(lancamentosDeBateladasDeRacao);

            foreach (var detalhe in ficha.Detalhes)
            {
                if (detalhe.Movimento == null)
                    continue;

                // Exits whose value did not change are skipped, with missing values counted as 0
                // so that null and null match; outbound invoice exits are reposted regardless.
                if (detalhe.Movimento.Natureza == "SAIDA" && detalhe.ValorSaida.GetValueOrDefault() == detalhe.ValorOriginalSaida.GetValueOrDefault() && detalhe.Origem != "Nota Fiscal de Saída")
                {
                    continue;
                }

                // Entry lines are reposted only when they come from material requisitions; every
                // other entry line is skipped.
                if (detalhe.Movimento.Natureza == "ENTRADA" && detalhe.Movimento.Origem != "RequisicaoDeMateriais")
                    continue;

                if (detalhe.Movimento.Origem == "OrdemDeCarregamentoDeRacao")
                {
                    var ordem = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(detalhe.Movimento.IdOrigem);

                    if (ordem == null)
                        throw new Exception(string.Format("Ordem de carregamento número {0} não encontrada para reprocessamento!", detalhe.Movimento.IdOrigem));

                    ordem.Repositorio = repositorio;
                    // Adds the rebuilt entry to the list that Recalcula(ficha) saves after this
                    // method returns.
                    ordem.RefazLancamentoContabil(lancamentosContabeis);

                } else if (detalhe.Movimento.Origem == "RequisicaoDeMateriais"
                           || detalhe.Movimento.Origem == "RetiradaSemRequisicao"
                           || detalhe.Movimento.Origem == "Ordem de serviço"
                           || detalhe.Movimento.Origem == "AbastecimentoDeCombustivel")
                {
                    // Requisitions, withdrawals without requisition, service orders and fuel
                    // supplies have their entry rebuilt straight from the stock movement.
                    new MovimentoDeEstoqueManager().RefazLancamentoContabil(detalhe.Movimento);

                } 
                else if (detalhe.Movimento.Origem == "ProducaoDeRacao" && detalhe.Movimento.IdOrigem > 0)
                {

                    // Looked up from the batch pool filled above; a batch that cannot be found
                    // stops the whole card with an exception.
                    var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(detalhe.IdOrigem);

                    if (batelada == null)
                        throw new Exception(string.Format("Batelada {0} não encontrada!", detalhe.IdOrigem));

                    batelada.Repositorio = repositorio;

                    // recupera id do lancamento
                    var lancamentoParaRegravar = lancamentosIndexados[detalhe.IdOrigem].OrderByDescending(l=>l.Id).FirstOrDefault();

                    // All movements of the batch, both the ingredient exits and the feed entry,
                    // come from the lookup built before the loop.
                    IEnumerable<MovimentoDeEstoqueBO> movimentos = movimentosDeProducao[batelada.Id];

                    repositorio.Associa(movimentos);

                    var entradas = movimentos.Where(m => m.Natureza == "ENTRADA").ToList();
                    var saidas = movimentos.Where(m => m.Natureza == "SAIDA").ToList();

                    // The entry is built from all exits and the first entry movement of the batch;
                    // First throws if the batch has no entry movement.
                    var lancamento = batelada.GeraLancamentoContabil(IdEmpresaRacoes, saidas, entradas.First());
                    // Reusing the id of the old entry ties the new one to the record it replaces;
                    // with no old entry, the id set by GeraLancamentoContabil is kept.
                    lancamento.Id = lancamentoParaRegravar != null ? lancamentoParaRegravar.Id : lancamento.Id;

                    lancamentosGerados.Add(lancamento);
                }
                else if (detalhe.Movimento.Origem == "ConsumoDeRacao" && detalhe.Movimento.IdOrigem > 0)
                {
                    // Inventory, daily consumption, input application, invoice, packing-list and
                    // livestock feed ids are only gathered here and reposted together after the
                    // loop; the same id can be added more than once when several lines share a
                    // document.
                    idsDeInventarios.Add(detalhe.Movimento.IdOrigem);
                }
                else if (detalhe.Movimento.Origem == "ConsumoDiarioDeRacao" && detalhe.Movimento.IdOrigem > 0)
                {
                    idsDoConsumoDiarioDeRacoes.Add(detalhe.Movimento.IdOrigem);
                } 
                else if (detalhe.Movimento.Origem == "AplicacaoDeInsumos")
                {
                    // Unlike the branches around them, input applications and outbound invoices
                    // are collected even when IdOrigem is 0.
                    idsDeAplicacoesDeInsumos.Add(detalhe.Movimento.IdOrigem);
                }
                else if (detalhe.Movimento.Origem == "Nota Fiscal de Saída")
                {
                    idsDeNotasFiscaisDeSaida.Add(detalhe.Movimento.IdOrigem);
                }
                else if (detalhe.Movimento.Origem == "Romaneio" && detalhe.Movimento.IdOrigem > 0)
                {
                    idsDeRomaneios.Add(detalhe.Movimento.IdOrigem);
                }
                else if (detalhe.Movimento.Origem == "Consumo de rações da pecuária" && detalhe.Movimento.IdOrigem > 0)
                {
                    idsDeConsumoDeRacoesNaPecuaria.Add(detalhe.Movimento.IdOrigem);
                }

            }

            if (idsDeInventarios.Any())
                recontabilizaInventariosDeRacoes(idsDeInventarios);

            if (idsDoConsumoDiarioDeRacoes.Any())
                recontabilizaConsumosDiariosDeRacoes(idsDoConsumoDiarioDeRacoes);

            if (idsDeAplicacoesDeInsumos.Any())
                recontabilizaAplicacoesDeInsumos(idsDeAplicacoesDeInsumos);

            if (idsDeNotasFiscaisDeSaida.Any())
                recontabilizaNotasFiscaisDeSaida(idsDeNotasFiscaisDeSaida);

            // Packing lists also receive the card, because their movements are read from its
            // lines.
            if (idsDeRomaneios.Any())
                recontabilizaRomaneiosDeSaida(idsDeRomaneios, ficha);

            if (idsDeConsumoDeRacoesNaPecuaria.Any())
                recontabilizaConsumosDeRacoesDaPecuaria(idsDeConsumoDeRacoesNaPecuaria);

            // Batch entries are saved through a separate LancamentoContabilRepository instance,
            // not repositorio.
            if (lancamentosGerados.Any())
                new LancamentoContabilRepository().Salva(lancamentosGerados);

            // Commits everything queued on repositorio, including entries saved by batch methods
            // that end without calling SubmitChanges.
            repositorio.SubmitChanges();


        }

        private bool contemProducaoDeRacoes(FichaDeEstoqueDTO ficha)
        {
            // True as soon as the card has any feed-production exit, whether or not its value
            // changed.
            var producaoDeRacoes = ficha.Detalhes.Where(detalhe => detalhe.Movimento != null
                                                                   && detalhe.Movimento.Natureza == "SAIDA"
                                                                   && detalhe.Movimento.Origem == "ProducaoDeRacao");

            return producaoDeRacoes.Any();
        }

        private bool contemOrdensDeCarregamentoDeRacoes(FichaDeEstoqueDTO ficha)
        {
            // Unlike the check above, only delivery-order exits that were revalued to a different
            // value count.
            var carregamentoDeRacoes = ficha.Detalhes.Where(detalhe => detalhe.Movimento != null
                                                                       && detalhe.Movimento.Natureza == "SAIDA"
                                                                       && detalhe.Movimento.Origem == "OrdemDeCarregamentoDeRacao"
                                                                       && detalhe.ValorOriginalSaida.HasValue
                                                                       && detalhe.ValorSaida != detalhe.ValorOriginalSaida);

            return carregamentoDeRacoes.Any();
        }

        /// <summary>
        /// Carries the change in ingredient exit values into the entry of the produced feed on this
        /// local's card for the batch's item, then recalculates and saves those cards.
        /// </summary>
        private void recalculaValorDasRacoesProduzidas(FichaDeEstoqueDTO ficha)
        {

            // Keyed by the batch's item only, since the local is always this card's; each feed
            // card is read once and shared by every batch of that item.
            var fichasIndexadasPorLocalEItem = new Dictionary<int, FichaDeEstoqueDTO>();

            var saidasDeRacoes = ficha.Detalhes.Where(detalhe => detalhe.Movimento != null
                                                                 && detalhe.Movimento.Natureza == "SAIDA"
                                                                 && detalhe.Movimento.Origem == "ProducaoDeRacao"
                                                                 && detalhe.ValorOriginalSaida.HasValue
                                                                 && detalhe.ValorSaida != detalhe.ValorOriginalSaida).ToList();



            foreach (var saida in saidasDeRacoes)
            {
                // The batch gives the item of the produced feed.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(saida.Movimento.IdOrigem);

                FichaDeEstoqueDTO fichaDaRacao;

                if (fichasIndexadasPorLocalEItem.ContainsKey(batelada.IdItemDeEstoque))

                    fichaDaRacao = fichasIndexadasPorLocalEItem[batelada.IdItemDeEstoque];

                else
                {
                    // CONSIDERANDO O MEU LOCAL E O ITEM DA BATELADA
                    fichaDaRacao = new FichasDeEstoqueReader().ConsultaFicha(ficha.Periodo.DataInicial, ficha.Periodo.DataFinal, ficha.LocalDeArmazenagem.Id, batelada.IdItemDeEstoque, null, true);

                    fichasIndexadasPorLocalEItem.Add(batelada.IdItemDeEstoque, fichaDaRacao);
                }

                // The feed card's entry for this batch; if several lines match, the first is used.
                var entradas = fichaDaRacao.Detalhes.Where(detalhe => detalhe.Movimento != null
                                                                     && detalhe.Movimento.Natureza == "ENTRADA"
                                                                     && detalhe.Movimento.Origem == "ProducaoDeRacao"
                                                                     && detalhe.Movimento.IdOrigem == saida.Movimento.IdOrigem);

                var entradaDeRacao = entradas.FirstOrDefault();

                if (entradaDeRacao == null)
                    throw new Exception(string.Format("O movimento de entrada de ração referente à batelada {0} não foi encontrado para reprocessamento!", saida.Movimento.IdOrigem));

                // The entry moves by the difference between the new and old exit values. Example:
                // an entry of 5,000.00 whose ingredient exit went from 1,200.00 to 1,260.00
                // becomes 5,060.00. Further ingredient exits of the same batch add their own
                // differences to the same line.
                entradaDeRacao.ValorEntrada = ((entradaDeRacao.ValorEntrada - saida.ValorOriginalSaida.Value) + saida.ValorSaida.Value);

                // The movement's own value is shifted by the same difference.
                entradaDeRacao.Movimento.Valor = (entradaDeRacao.Movimento.Valor - saida.ValorOriginalSaida.Value) + saida.ValorSaida.Value;
            }

            foreach (var fichaAAtualizar in fichasIndexadasPorLocalEItem.Values)
            {
                // Balances are recalculated once per feed card, after all differences are applied,
                // and each card is then saved.
                fichaAAtualizar.CalculaSaldos();
                new FichaDeEstoqueRepository().SalvaFicha(fichaAAtualizar);
            }
        }

        /// <summary>
        /// Feeds the revaluation of feed exits loaded on delivery orders into the matching entries
        /// of the same item on each farm's storage location, replacing the old exit value by the
        /// new one, as for the feed produced above.
        /// </summary>
        private void recalculaValorDasOrdensDeCarregamentoDeRacoes(FichaDeEstoqueDTO ficha)
        {
            // Keyed by location only, since the item is always the current card's.
            var fichasIndexadasPorLocal = new Dictionary<int, FichaDeEstoqueDTO>();

            var saidasDeOrdens = ficha.Detalhes.Where(detalhe => detalhe.Movimento != null
                                                                 && detalhe.Movimento.Natureza == "SAIDA"
                                                                 && detalhe.Movimento.Origem == "OrdemDeCarregamentoDeRacao"
                                                                 && detalhe.ValorOriginalSaida.HasValue
                                                                 && detalhe.ValorSaida != detalhe.ValorOriginalSaida).ToList();

            foreach (var saida in saidasDeOrdens)
            {
                // A delivery order that cannot be loaded stops the whole card with an exception.
                var ordem = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(saida.Movimento.IdOrigem);

                if (ordem == null)
                    throw new Exception(string.Format("Ordem de carregamento número {0} não encontrada para reprocessamento!", saida.Movimento.IdOrigem));

                ordem.Repositorio = repositorio;
                // The farm must have a storage location; Value throws when it has none.
                var idLocalDaGranja = ordem.Granja.IdLocalDeArmazenagem.Value;

                FichaDeEstoqueDTO fichaDaGranja;

                if (fichasIndexadasPorLocal.ContainsKey(idLocalDaGranja))
                    fichaDaGranja = fichasIndexadasPorLocal[idLocalDaGranja];
                else
                {
                    // The farm's card is read for the same period and item as this card, with no
                    // lot given.
                    fichaDaGranja = new FichasDeEstoqueReader().ConsultaFicha(ficha.Periodo.DataInicial, ficha.Periodo.DataFinal, idLocalDaGranja, ficha.ItemDeEstoque.Id, null, true);

                    fichasIndexadasPorLocal.Add(idLocalDaGranja, fichaDaGranja);
                }

                // The first entry on the farm's card that comes from this delivery order is the
                // one adjusted.
                var entradaNaGranja = fichaDaGranja.Detalhes.FirstOrDefault(detalhe => detalhe.Movimento != null
                                                                                      && detalhe.Movimento.Natureza == "ENTRADA"
                                                                                      && detalhe.Movimento.Origem == "OrdemDeCarregamentoDeRacao"
                                                                                      && detalhe.Movimento.IdOrigem == saida.Movimento.IdOrigem);

                if (entradaNaGranja == null)
                    throw new Exception(string.Format("O movimento de entrada de ração referente à ordem de carregamento {0} não foi encontrado para reprocessamento!", saida.Movimento.IdOrigem));

                // Same difference rule as for produced feed. Example: an exit revalued from 800.00
                // to 760.00 lowers a farm entry of 800.00 to 760.00.
                entradaNaGranja.ValorEntrada = ((entradaNaGranja.ValorEntrada - saida.ValorOriginalSaida.Value) + saida.ValorSaida.Value);

                entradaNaGranja.Movimento.Valor = (entradaNaGranja.Movimento.Valor - saida.ValorOriginalSaida.Value) + saida.ValorSaida.Value;
            }

            // Each farm card is recalculated and saved once, after all of its entries are
            // adjusted.
            foreach (var fichaAAtualizar in fichasIndexadasPorLocal.Values)
            {
                fichaAAtualizar.CalculaSaldos();
                new FichaDeEstoqueRepository().SalvaFicha(fichaAAtualizar);
            }
        }

        /// <summary>
        /// Loads once the cost centres, crops and farms that the entries rebuilt by recontabiliza
        /// look up line after line.
        /// </summary>
        private void criaCache(FichaDeEstoqueDTO ficha)
        {
            repositorio.CentrosDeCustos.CriaPool();
            repositorio.Culturas.CriaPool();
            repositorio.Granjas.CriaPool();
        }

        private void montaLinhaDeSumario(FichaDeEstoqueDTO ficha)
        {
            // Summary line rebuilt from the recalculated lines; it is flagged IsSaldoFinal, which
            // the revaluation loop only rebalances.
            var linhaSumario = new FichaDeEstoqueDTO.DetalheDTO
            {
                IsSaldoFinal = true,
                Historico = "TOTAL",
                QuantidadeEntrada = 0,
                QuantidadeSaida = 0,
                QuantidadeSaldo = 0,
                ValorEntrada = 0,
                ValorSaida = 0,
                ValorSaldo = 0,
                CustoMedio = 0
            };


            // Starts at the second line, so the first line is left out of the entry and exit
            // totals, and null amounts are skipped. The balance fields are overwritten on every
            // pass and end with the values of the last line.
            for (var cont = 1; cont < ficha.Detalhes.Count; cont++)
            {
                var detalhe = ficha.Detalhes[cont];

                if (detalhe.QuantidadeEntrada != null)
                    linhaSumario.QuantidadeEntrada = linhaSumario.QuantidadeEntrada + detalhe.QuantidadeEntrada;

                if (detalhe.ValorEntrada != null)
                    linhaSumario.ValorEntrada = linhaSumario.ValorEntrada + detalhe.ValorEntrada;

                if (detalhe.QuantidadeSaida != null)
                    linhaSumario.QuantidadeSaida = linhaSumario.QuantidadeSaida + detalhe.QuantidadeSaida;

                if (detalhe.ValorSaida != null)
                    linhaSumario.ValorSaida = linhaSumario.ValorSaida + detalhe.ValorSaida;

                linhaSumario.QuantidadeSaldo = detalhe.QuantidadeSaldo;
                linhaSumario.ValorSaldo = detalhe.ValorSaldo;
            }

            // Average cost is set only for a positive closing quantity and stays 0 otherwise.
            // Example: 40 units closing at 500.00 give 12.5.
            if (linhaSumario.QuantidadeSaldo > 0)
                linhaSumario.CustoMedio = linhaSumario.ValorSaldo / linhaSumario.QuantidadeSaldo;

            ficha.Detalhes.Add(linhaSumario);
        }

        private void recontabilizaInventariosDeRacoes(List<int> idsDeInventarios)
        {
            // Ids are de-duplicated, since several card lines can point to one inventory.
            idsDeInventarios = idsDeInventarios.Distinct().ToList();

            var lancamentosParaSalvar = new List<LancamentoContabilBO>();
            foreach (var idInventario in idsDeInventarios)
            {
                var inventario = repositorio.InventariosDeRacoesEmGranjas.Consulta(idInventario);
                // An inventory that cannot be loaded is skipped.
                if (inventario == null)
                    continue;
                inventario.Repositorio = repositorio;
                repositorio.LancamentosContabeis.Exclui("ConsumoDeRacao", inventario.Id);
                // The deletion is committed before Contabiliza runs for the inventory.
                repositorio.SubmitChanges();

                lancamentosParaSalvar.Add(inventario.Contabiliza());

            }

            // No SubmitChanges follows here; the commit comes from recontabiliza after all batch
            // methods have run.
            repositorio.LancamentosContabeis.Salva(lancamentosParaSalvar);

        }

        private void recontabilizaConsumosDiariosDeRacoes(List<int> idsConsumos)
        {
            // Each daily consumption is rebuilt once, from the consumption, its first stock
            // movement and its cost centre.
            idsConsumos = idsConsumos.Distinct().ToList();

            var consumos = new ConsumoDeRacaoRepository().ListaConsumos(idsConsumos).ToDictionary(c => c.Id);
            // All cost centres are loaded at once into a dictionary.
            var centrosDeCusto = new CentroDeCustoRepository().Lista().ToDictionary(c => c.Id);

            foreach (var idConsumo in idsConsumos)
            {
                // Indexing throws KeyNotFoundException when ListaConsumos did not return this id.
                var consumo = consumos[idConsumo];
                if (!centrosDeCusto.ContainsKey(consumo.IdCentroDeCusto))
                    throw new Exception(string.Format("Centro de custo {0} não encontrado!", consumo.IdCentroDeCusto));
                var centroDeCusto = centrosDeCusto[consumo.IdCentroDeCusto];
                
                // Deletion goes through a separate repository and happens before the movement
                // check, so a consumption without a movement ends with its old entries deleted and
                // no new one created.
                new LancamentoContabilRepository().Exclui("ConsumoDiarioDeRacao", idConsumo);
                var movimento = new MovimentoDeEstoqueRepository().ListaMovimentos("ConsumoDiarioDeRacao", idConsumo).FirstOrDefault();
                if (movimento == null)
                    continue;
                movimento.Repositorio = repositorio;
                LancamentoContabilBO lancamento = new LancamentoContabilFactory().Cria(consumo, movimento, centroDeCusto);
                repositorio.LancamentosContabeis.Salva(lancamento);
            }

            // Commits the entries saved in the loop.
            repositorio.SubmitChanges();
        }

        private void recontabilizaAplicacoesDeInsumos(List<int> idsAplicacoes)
        {
            AppDataContext db = WorkingUnit.GetDb();
            // Reads the application rows straight from the data context.
            var aplicacoes = db.GetTable<AplicacaoDeInsumoEntity>().Where(aplicacao => idsAplicacoes.Contains(aplicacao.Id)).ToList();
            // Applications with no card (IdFicha 0 or less) drop out here and get no new entry.
            var idsFichas = aplicacoes.Where(f => f.IdFicha > 0).Select(f => f.IdFicha).Distinct().ToList();
            var fichasAplicacoes = new FichaDeAplicacaoDeInsumosReader().ListaFichas(idsFichas);

            // Old entries are deleted by card id, then all the cards are booked again in one
            // Contabiliza call, so entries follow application cards rather than single
            // applications.
            repositorio.LancamentosContabeis.Exclui("FichaDeAplicacaoDeInsumos", idsFichas);
            new FichaDeAplicacaoDeInsumosRepository().Contabiliza(fichasAplicacoes);
        }

        private void recontabilizaNotasFiscaisDeSaida(List<int> idsNotasFiscaisDeSaida)
        {
            // Every listed invoice is loaded and registered through Associa before its entries are
            // rebuilt.
            var notasFiscaisDeSaida = repositorio.NotasFiscaisDeSaida.Lista(idsNotasFiscaisDeSaida);
            repositorio.Associa(notasFiscaisDeSaida);

            // The old stock write-off entries of every listed invoice are deleted and committed,
            // including invoices the loop then skips.
            repositorio.LancamentosContabeis.Exclui("Baixa de Estoque NF Saída", idsNotasFiscaisDeSaida);
            repositorio.SubmitChanges();

            var lancamentosParaSalvar = new List<LancamentoContabilBO>();
            // Movements of all the invoices are read in one query and grouped by invoice id.
            var movimentosIndexadosPorNota = repositorio.MovimentosDeEstoque.ListaMovimentos("Nota Fiscal de Saída", idsNotasFiscaisDeSaida).ToLookup(m => m.IdOrigem);

            foreach (var nota in notasFiscaisDeSaida)
            {
                // Return invoices, and invoices whose operation nature is not bookable, get no new
                // entry.
                if (nota.Finalidade == FinalidadeDeNFeVO.Devolucao.Codigo)
                    continue;

                if (!nota.NaturezaDeOperacao.IsContabilizavel)
                    continue;

                var movimentosDaNota = movimentosIndexadosPorNota[nota.Id];

                foreach (var item in nota.Itens)
                {
                    var movimentosDoItem = movimentosDaNota.Where(m => m.IdItem == item.IdItem).ToList();

                    if (!movimentosDoItem.Any())
                        continue;

                    // A single movement is used as is; with several, the one whose volume unit and
                    // volume count equal the item's unit and quantity is chosen. Example: an item
                    // of 10 in unit 3 picks the movement with IdUnidadeDeVolume 3 and
                    // NumeroDeVolumes 10.
                    MovimentoDeEstoqueBO movimentoDeEstoqueBO = (movimentosDoItem.Count == 1) 
                        ? movimentosDoItem.First() 
                        : movimentosDoItem.FirstOrDefault(m => m.IdUnidadeDeVolume == item.IdUnidadeDeMedida && (m.NumeroDeVolumes == item.Quantidade));
                    // An item without a matching movement keeps whatever MovimentoDeEstoque it
                    // had.
                    if (movimentoDeEstoqueBO == null)
                        continue;
                    
                    item.MovimentoDeEstoque = movimentoDeEstoqueBO;
                }

                // The entry is built from the invoice after its items have been linked.
                LancamentoContabilBO lancamento = nota.ContabilizaSaidasDeEstoque();

                lancamentosParaSalvar.Add(lancamento);
            }

            repositorio.LancamentosContabeis.Salva(lancamentosParaSalvar);
            repositorio.SubmitChanges();
        }

        private void recontabilizaRomaneiosDeSaida(List<int> idsRomaneiosDeSaida, FichaDeEstoqueDTO ficha)
        {
            var romaneiosDeSaida = new RomaneioReader().ListaRomaneiosIdentificados(idsRomaneiosDeSaida);

            // Old entries are deleted for every listed id, but only the two warehouse cases below
            // create new ones.
            repositorio.LancamentosContabeis.Exclui("Romaneio", idsRomaneiosDeSaida);
            repositorio.SubmitChanges();

            // Movements come from this card's own lines, not from the database.
            var movimentosIndexadosPorRomaneio = ficha.Detalhes.Where(d => d.Movimento != null && d.Movimento.Origem == "Romaneio")
                                                     .Select(d => d.Movimento)
                                                     .ToLookup(m => m.IdOrigem);

            // Warehouse storage lists need their entry movement, which is not on this card, so it
            // is read from the database for those ids only.
            var idsRomaneioDeArmazenagem = romaneiosDeSaida.Where(r=>r.TipoDeOrigem == "ARMAZÉM"
                                                                && r.Finalidade == "ARMAZENAGEM").Select(r=>r.Id).Distinct().ToList();

            var movimentosDeEntrada = idsRomaneioDeArmazenagem.Any() ? new MovimentoDeEstoqueReader().Lista("Romaneio", idsRomaneioDeArmazenagem) : new List<MovimentoDeEstoqueDTO>();

            var movimentosDeEntradaIndexadosPorRomaneio = movimentosDeEntrada.Where(m => m.Natureza == "ENTRADA").ToLookup(m => m.IdOrigem);
            // Crops are indexed by id for the delivery case.
            var culturas = repositorio.Culturas.Lista().ToDictionary(c => c.Id);

            foreach (var romaneio in romaneiosDeSaida)
            {
                var movimentosDoRomaneio = movimentosIndexadosPorRomaneio[romaneio.Id];

                var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(romaneio.IdItemDeEstoque);
                // The item, and the local below, fall back to repositorio only when they have no
                // repository yet.
                itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

                if (romaneio.TipoDeOrigem == "ARMAZÉM" && romaneio.Finalidade == "ARMAZENAGEM")
                {
                    // The card's exit movement is what gets booked, after being copied into a DTO.
                    var movimentoDeEstoque = movimentosDoRomaneio.FirstOrDefault(m => m.Natureza == "SAIDA");

                    // A storage list with no entry movement in the database is skipped; the entry
                    // movement serves only as this check.
                    if (!movimentosDeEntradaIndexadosPorRomaneio.Contains(romaneio.Id))
                        continue;

                    var movimentoDeEntrada = new MovimentoDeEstoqueDTO();

                    adapta(movimentoDeEstoque, movimentoDeEntrada);

                    var localDeArmazenagemDeRomaneioDeArmazenagem =
                        repositorio.LocaisDeArmazenagem.ConsultaLocal((int)romaneio.IdLocalOrigem);
                    localDeArmazenagemDeRomaneioDeArmazenagem.Repositorio = localDeArmazenagemDeRomaneioDeArmazenagem.Repositorio ?? repositorio;
                    LancamentoContabilBO lancamento = new LancamentoContabilFactory().Cria(romaneio, movimentoDeEntrada, itemDeEstoque.GrupoDeEstoque, localDeArmazenagemDeRomaneioDeArmazenagem);
                    lancamento.Repositorio = repositorio;

                    repositorio.LancamentosContabeis.Salva(lancamento);
                }
                else
                if (romaneio.TipoDeOrigem == "ARMAZÉM" && romaneio.Finalidade == "ENTREGA")
                {
                    var movimentoDeEstoque = movimentosDoRomaneio.FirstOrDefault(m => m.Natureza == "SAIDA");

                    var movimentoDeEntrada = new MovimentoDeEstoqueDTO();
                    adapta(movimentoDeEstoque, movimentoDeEntrada);

                    // This local is read through a new repository, not repositorio.
                    var localDeArmazenagemADeRomaneioDeEntrega = new LocalDeArmazenagemRepository().ConsultaLocal((int)romaneio.IdLocalOrigem);

                    // The item's IdCultura must be set and present in the dictionary, or this line
                    // throws.
                    var cultura = culturas[(int)itemDeEstoque.IdCultura];
                    LancamentoContabilBO lancamento = new LancamentoContabilFactory().Cria(romaneio, movimentoDeEntrada, itemDeEstoque.GrupoDeEstoque, localDeArmazenagemADeRomaneioDeEntrega, cultura);
                    lancamento.Repositorio = repositorio;

                    repositorio.LancamentosContabeis.Salva(lancamento);
                }
            }

            // Commits the entries saved for the packing lists.
            repositorio.SubmitChanges();
        }

        private void recontabilizaConsumosDeRacoesDaPecuaria(List<int> idsConsumos)
        {
            // Follows the inventory pattern: distinct ids, then delete, commit and rebuild through
            // Contabiliza for each consumption, then save without commit.
            idsConsumos = idsConsumos.Distinct().ToList();

            var lancamentosParaSalvar = new List<LancamentoContabilBO>();
            foreach (var idConsumo in idsConsumos)
            {
                var consumo = repositorio.ConsumosDeRacoesDaPecuaria.ConsultaConsumo(idConsumo);
                if (consumo == null)
                    continue;

                consumo.Repositorio = repositorio;
                // The old entries of the consumption are deleted and committed before Contabiliza
                // runs.
                repositorio.LancamentosContabeis.Exclui("Consumo de rações da pecuária", consumo.Id);
                repositorio.SubmitChanges();

               var lancamentoContabil = consumo.Contabiliza();
                lancamentosParaSalvar.Add(lancamentoContabil);
              
            }

            // Committed by the SubmitChanges at the end of recontabiliza.
            repositorio.LancamentosContabeis.Salva(lancamentosParaSalvar);
        }

        /// <summary>
        /// Copies a stock movement entity into a DTO field by field, since the entry factory takes
        /// a DTO.
        /// </summary>
        private void adapta(MovimentoDeEstoque entity, MovimentoDeEstoqueDTO dto)
        {
            dto.CustoMedio = entity.CustoMedio;
            dto.DataEHora = entity.DataEHora;
            dto.DataReferencia = entity.DataReferencia;
            dto.Historico = entity.Historico;
            dto.Id = entity.Id;
            dto.IdItem = entity.IdItem;
            dto.IdLocal = entity.IdLocal;
            dto.IdOrigem = entity.IdOrigem;
            dto.IdPesagem = entity.IdPesagem;
            dto.IdUnidadeDeMedida = entity.IdUnidadeDeMedida;
            dto.IdUnidadeDeVolume = entity.IdUnidadeDeVolume;
            dto.IdUsuario = entity.IdUsuario;
            dto.Multiplo = entity.Multiplo;
            dto.Natureza = entity.Natureza;
            dto.NumeroDeVolumes = entity.NumeroDeVolumes;
            // Only the lot id is carried, and no lot object is built when the movement has no lot.
            dto.Lote = entity.IdLote.HasValue ? new MovimentoDeEstoqueDTO.LoteDTO() {Id = entity.IdLote.Value} : null;
            dto.NumeroDocumento = entity.NumeroDocumento;
            dto.Origem = entity.Origem;
            dto.Quantidade = entity.Quantidade;
            dto.Valor = entity.Valor;
            // The timestamp is written into the DTO's existing array rather than replacing it.
            Copia(entity.TimeStamp, dto.TimeStamp);
        }

        /// <summary>
        /// Nothing is copied if either array is null. Otherwise source.Length bytes are copied from
        /// offset 0, and Buffer.BlockCopy throws ArgumentException if the destination is shorter.
        /// </summary>
        void Copia(byte[] source, byte[] destination)
        {
            if (source == null || destination == null)
                return;

            Buffer.BlockCopy(source, 0, destination, 0, source.Length);
        }
        #endregion


    }
}
