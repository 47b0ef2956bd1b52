/*
 * Exposes grain-handling operations as public methods that each take a session id. The operations
 * cover classification tables, inbound loads with their stock and accounting entries, moisture
 * determinations, storage costs, product classifications and reports. Each method validates the
 * session, calls WorkingUnit.Init, and calls WorkingUnit.FinalizeWork in a finally block. Read
 * methods delegate to a reader, manager or repository and open no transaction. Write methods add
 * StartTransaction, work through a Repositorio or repository, record an audit entry through
 * TransacaoRealizadaService, and commit; on any exception they roll back and rethrow. Saving a
 * load runs the load, its stock movement, a balance check, accounting entries and the IRPF update
 * inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using Domain.Graos;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Security.Cryptography;
using DataAccess.Reader;
using Domain.view;
using System.Data.Common;
using DataTransfer.DTO;
using Domain.Estoques;
using BusinessObjects.manager;
using BusinessObjects.service;
using Domain.entity;
using DataTransfer.Proxy;
using Infra.TypeExtension;

namespace VeldeVik.services
{
    /// <summary>
    /// Holds no fields: each call creates its own readers, repositories and services, so this class
    /// shares nothing between calls. ValidateSession is always called before the try block. A
    /// rejected session therefore throws before Init runs, and FinalizeWork is never reached for
    /// it.
    /// </summary>
    public class GraosService : IGraosService
    {
        /// <summary>
        /// Read-only listing of classification tables in proxy form, with no transaction opened.
        /// </summary>
        public List<TabelaDeClassificacaoDeGraosProxy> ListaTabelasDeClassificacaoProxy(string sessionId)
        {
            // Runs outside the try, so a failed validation skips both Init and the finally block
            // below.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new TabelaDeClassificacaoDeGraosReader();
                return reader.ListaTabelasProxy();
            }
            finally
            {
                // Paired with Init; the finally block runs it on both the return path and the
                // exception path.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same flow as the proxy listing, but it returns the full DTOs built by ListaTabelasDTO.
        /// </summary>
        public List<TabelaDeClassificacaoDeGraosDTO> ListaTabelasDeClassificacaoDTO(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new TabelaDeClassificacaoDeGraosReader();
                return reader.ListaTabelasDTO();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads a single table by id through the reader, without a transaction.
        /// </summary>
        public TabelaDeClassificacaoDeGraosDTO ConsultaTabelaDeClassificacao(string sessionId, int idTabela)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new TabelaDeClassificacaoDeGraosReader();
                return reader.ConsultaTabela(idTabela);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Inserts when tabelaDTO.Id is 0 and updates the stored table otherwise. It returns the
        /// saved table's identifier.
        /// </summary>
        public IdentificadorDTO SalvaTabelaDeClassificacao(string sessionId, TabelaDeClassificacaoDeGraosDTO tabelaDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction opens before any repository work. The table save and its audit
                // entry then commit or roll back together.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // With Id 0 a fresh BO is created; any other Id is looked up. A null lookup throws
                // "Tabela não encontrada!", which lands in the catch and rolls back.
                var tabela = tabelaDTO.Id == 0 ? new TabelaDeClassificacaoDeGraosBO() : repositorio.TabelasDeClassificacaoDeGraos.ConsultaTabela(tabelaDTO.Id);
                if (tabela == null) throw new Exception("Tabela não encontrada!");
                // Attached before Atualiza so the update runs against the same repository instance
                // that saves the table below.
                tabela.Repositorio = repositorio;
                tabela.Atualiza(tabelaDTO);

                repositorio.TabelasDeClassificacaoDeGraos.SalvaTabela(tabela);
                // Submitted before the audit call because the audit entry reads tabela.Id, which a
                // new table only has after it is persisted.
                repositorio.SubmitChanges();

                // The kind comes from the Id the caller sent: 0 gives INCLUSÃO and anything else
                // gives ALTERAÇÃO.
                var transactionKind = tabelaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "TABELAS DE CLASSIFICAÇÃO DE GRÃOS", transactionKind, tabela.Id);

                WorkingUnit.CommitTransaction();

                return tabela.Identificador;
            }
            catch (Exception)
            {
                // Any failure, including the not-found case, rolls back. The bare throw then
                // rethrows the original exception with its stack trace, and FinalizeWork still
                // runs afterwards.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a table by id and audits the deletion as EXCLUSÃO under that same id, all in one
        /// transaction. This method does no existence check of its own.
        /// </summary>
        public void ExcluiTabelaDeClassificacao(string sessionId, int idTabela)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.TabelasDeClassificacaoDeGraos.ExcluiTabela(idTabela);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                // The audit entry is written before the commit, so a failed commit also rolls back
                // the audit record.
                transacaoService.Salva(sessionId, "TABELAS DE CLASSIFICAÇÃO DE GRÃOS", "EXCLUSÃO", idTabela);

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
        /// Returns the Romaneio domain object built by RomaneioManager, without a transaction.
        /// </summary>
        public Romaneio ConsultaRomaneio(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var mgr = new RomaneioManager();
                return mgr.Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the inbound-load DTO from the reader for the given load id.
        /// </summary>
        public RomaneioDeEntradaDTO ConsultaRomaneioDeEntrada(string sessionId, int idRomaneio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new RomaneioDeEntradaReader();
                return reader.ConsultaRomaneio(idRomaneio);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves one inbound load and rebuilds everything derived from it: the stock movement, the
        /// LAVOURA stock-entry accounting entry, the freight payable entry and the IRPF entries. On
        /// an edit, the previously derived records are deleted before their replacements are
        /// created. The whole chain commits or rolls back together.
        /// </summary>
        public IdentificadorDTO SalvaRomaneioDeEntrada(string sessionId, RomaneioDeEntradaDTO romaneio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Collects only the accounting entries created in this call; it is handed to the
                // IRPF update at the end.
                var lancamentos = new List<Domain.ContabilidadeGerencial.LancamentoContabilBO>();

                // Id 0 creates a new load; any other Id loads the stored one. A null lookup throws
                // "Romaneio não encontrado!" and rolls back.
                var rom = romaneio.Id == 0 ? new RomaneioDeEntradaBO() : repositorio.RomaneiosDeEntrada.ConsultaRomaneio(romaneio.Id);
                if (rom == null) throw new Exception("Romaneio não encontrado!");
                rom.Repositorio = repositorio;
                rom.Atualiza(romaneio);

                repositorio.RomaneiosDeEntrada.SalvaRomaneio(rom);
                // First submit, so that a new load has its database Id before the records that
                // refer to it are generated.
                repositorio.SubmitChanges();

                // Only edits can have earlier movements. Those with origin "Romaneio" and this id
                // are removed so the regenerated movement replaces them rather than adding to
                // them.
                if (romaneio.Id > 0)
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Romaneio", romaneio.Id);

                var movimento = rom.GeraMovimentoDeEstoque();
                repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
                // Second submit persists the new movement before the stock balance is checked.
                repositorio.SubmitChanges();

                // Checked after the movement is submitted; a failed validation throws and undoes
                // the load as well.
                repositorio.SaldosDeEstoque.Valida(movimento);

                // Old stock-entry accounting entries are deleted for every edit, even when the
                // load is no longer LAVOURA. Changing the origin type therefore leaves no stale
                // entry.
                if (romaneio.Id > 0)
                    repositorio.LancamentosContabeis.Exclui("Romaneio", romaneio.Id);

                // Only loads whose origin type is exactly "LAVOURA" get an accounting entry valued
                // from the stock movement; other origins get none.
                if (rom.TipoDeOrigem == "LAVOURA")
                {
                    var lancamentoOrigemDestino = rom.ContabilizaEntradaEmEstoque(movimento);
                    repositorio.LancamentosContabeis.Salva(lancamentoOrigemDestino);
                    lancamentos.Add(lancamentoOrigemDestino);
                }

                // Freight entries are kept under their own origin name, "FreteDeGraos". They are
                // cleared on edit, so removing the freight value also removes its entry.
                if (romaneio.Id > 0)
                    repositorio.LancamentosContabeis.Exclui("FreteDeGraos", romaneio.Id);

                // Tests the incoming DTO's ValorLiquidoFrete; zero or negative values create no
                // freight entry.
                if (romaneio.ValorLiquidoFrete > 0)
                {
                    var lancamentoFrete = rom.ContabilizaFreteAPagar();
                    lancamentoFrete.Repositorio = repositorio;
                    repositorio.LancamentosContabeis.Salva(lancamentoFrete);
                    lancamentos.Add(lancamentoFrete);
                }

                // Third submit persists both accounting entries before the IRPF service reads
                // them.
                repositorio.SubmitChanges();

                var lancamentoIRPFService = new Domain.IRPF.LancamentoIRPFService(repositorio);
                // Receives only this call's new entries. The list is empty when the load is
                // neither LAVOURA nor carries freight.
                lancamentoIRPFService.AtualizaLancamentoIRPF(lancamentos);

                // Decided from the DTO's original Id, not from rom.Id, which is already set for a
                // new load at this point.
                var transactionKind = romaneio.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CARGAS DE GRÃOS", transactionKind, rom.Id);

                WorkingUnit.CommitTransaction();

                // Built from rom after the submits, so a new load returns its assigned Id and
                // TimeStamp.
                return new IdentificadorDTO(rom.Id, rom.TimeStamp);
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
        /// Bulk insert of loads in phases. All loads are saved first, then all stock movements,
        /// then all accounting entries, with a submit between phases so ids exist before they are
        /// referenced. Every DTO becomes a new BO whatever its Id, so nothing is updated or deleted
        /// here. Any failure rolls back the whole batch.
        /// </summary>
        public void SalvaRomaneiosDeEntrada(string sessionId, IEnumerable<RomaneioDeEntradaDTO> romaneios)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var lancamentos = new List<Domain.ContabilidadeGerencial.LancamentoContabilBO>();

                var romaneiosBO = new List<RomaneioDeEntradaBO>();

                foreach (var romaneioDTO in romaneios)
                {
                    var romaneioBO = new RomaneioDeEntradaBO();
                    romaneioBO.Repositorio = repositorio;
                    romaneioBO.Atualiza(romaneioDTO);
                    repositorio.RomaneiosDeEntrada.SalvaRomaneio(romaneioBO);
                    romaneiosBO.Add(romaneioBO);
                }
                // One submit assigns ids to all new loads before their movements are generated.
                repositorio.SubmitChanges();

                // Keyed by load Id. Add throws on a duplicate key, which would abort and roll back
                // the batch.
                var movimentosDeEstoque = new Dictionary<int, MovimentoDeEstoqueBO>();

                foreach (var romaneioBO in romaneiosBO)
                {
                    var movimentoDeEstoque = romaneioBO.GeraMovimentoDeEstoque();
                    repositorio.MovimentosDeEstoque.SalvaMovimento(movimentoDeEstoque);
                    movimentosDeEstoque.Add(romaneioBO.Id, movimentoDeEstoque);
                }

                // Persists all stock movements before any accounting entry is built from them.
                repositorio.SubmitChanges();

                foreach (var romaneioBO in romaneiosBO)
                {
                    if (romaneioBO.TipoDeOrigem == "LAVOURA")
                    {
                        // Every load received a movement in the loop above, so this guard only
                        // fires if the dictionary and load list disagree.
                        if (!movimentosDeEstoque.ContainsKey(romaneioBO.Id))
                            throw new Exception("Movimento de estoque não encontrado!");

                        var movimentoEstoque = movimentosDeEstoque[romaneioBO.Id];
                        var lancamentoOrigemDestino = romaneioBO.ContabilizaEntradaEmEstoque(movimentoEstoque);
                        repositorio.LancamentosContabeis.Salva(lancamentoOrigemDestino);
                        lancamentos.Add(lancamentoOrigemDestino);
                    }
                }

                // Unlike the single save, the freight test reads the BO's ValorLiquidoFrete, not
                // the DTO's value.
                foreach (var romaneioBO in romaneiosBO)
                {
                    if (romaneioBO.ValorLiquidoFrete > 0)
                    {
                        var lancamentoFrete = romaneioBO.ContabilizaFreteAPagar();
                        repositorio.LancamentosContabeis.Salva(lancamentoFrete);
                        lancamentos.Add(lancamentoFrete);
                    }
                }

                repositorio.SubmitChanges();

                var lancamentoIRPFService = new Domain.IRPF.LancamentoIRPFService(repositorio);
                lancamentoIRPFService.AtualizaLancamentoIRPF(lancamentos);

                var transacaoService = new TransacaoRealizadaService();
                // A single audit record lists all the new ids as INCLUSÃO; an empty input yields
                // an empty array.
                transacaoService.Salva(sessionId, "CARGAS DE GRÃOS", "INCLUSÃO", romaneiosBO.Select(r => r.Id).ToArray());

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
        /// Returns the destination location names known to RomaneioManager.
        /// </summary>
        public List<string> ListaLocaisDeDestinoDosRomaneios(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RomaneioManager().ListaLocaisDeDestino();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the load tree through ArvoreDeCargasReader, without a transaction.
        /// </summary>
        public ArvoreDeCargasDTO ConsultaArvoreDeCargas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new ArvoreDeCargasReader();
                return reader.Cria();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Lists loads filtered by agricultural year id, harvest name and crop id.
        /// </summary>
        public RomaneiosDTO ListaCargasPorAnoSafraProduto(string sessionId, int idAnoAgricola, string safra, int idCultura)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new RomaneiosReader();
                var romaneios = reader.Lista(idAnoAgricola, safra, idCultura);
                return romaneios;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The reader works on the objects passed in. The method returns the very same sequence, so
        /// any ids set by ConsultaIds reach the caller through those objects.
        /// </summary>
        public IEnumerable<RomaneioZalratiaDTO> ConsultaIdsDeRomaneiosZalratia(string sessionId, IEnumerable<RomaneioZalratiaDTO> romaneios)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new RomaneioDeEntradaReader();
                reader.ConsultaIds(romaneios);
                return romaneios;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists drivers through MotoristaReader.
        /// </summary>
        public List<MotoristaDTO> ListaMotoristas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new MotoristaReader().ListaMotoristas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Grain movement report for one agricultural year and harvest.
        /// </summary>
        public IEnumerable<ViewMovimentacaoDeGraos> ListaMovimentacaoDeGraos(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDeMovimentacaoDeGraosReader().MontaRelatorio(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

        }

        /// <summary>
        /// Per-load discount report for one crop and agricultural year.
        /// </summary>
        public List<ViewDescontoPorCarga> ListaDescontosPorCarga(string sessionId, int idCultura, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDescontoPorCargaReader().ConsultaRelatorio(idCultura, idAnoAgricola);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds, without saving, up to two stock movement DTOs for a load: a SAIDA at the origin
        /// location and an ENTRADA at the destination. The list is empty when neither location is
        /// set with a positive final net weight. When both are present, the origin movement comes
        /// first, and the destination valuation relies on that order.
        /// </summary>
        private static List<MovimentoDeEstoqueDTO> GeraMovimentosDeEstoque(ItemDeEstoqueBO itemDeEstoque, SaldoDeEstoqueDTO saldoDeEstoque, Romaneio romaneio)
        {
            var movimentosDeEstoque = new List<MovimentoDeEstoqueDTO>();

            // Both an origin location and a positive final net weight at origin are required.
            if (romaneio.IdLocalOrigem.HasValue && romaneio.PesoLiquidoFinalOrigem > 0)
            {
                // DeduzirDescontos picks the weight after discounts (PesoLiquidoFinalOrigem);
                // otherwise the plain net weight is used, which may be zero even though the final
                // weight passed the check above.
                var quantidade = itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalOrigem : romaneio.PesoLiquidoOrigem;
                // Taking the whole balance reuses its exact value, leaving no rounding remainder.
                // Otherwise the value is quantity times average cost, rounded to 2 decimals. For
                // example, with 1000 kg against a 5000 kg balance at 1.2345, valor = 1234.50.
                var valor = quantidade == saldoDeEstoque.Quantidade ? saldoDeEstoque.Valor : decimal.Round(quantidade * saldoDeEstoque.CustoMedio, 2);
                // Unit cost has 4 decimals: 1234.50 / 1000 gives 1.2345. A zero quantity yields 0
                // instead of a division by zero.
                var custo = quantidade > 0 ? decimal.Round(valor / quantidade, 4) : 0;

                // Historico always shows the final weight even when quantity used the other
                // weight. The cost format prints 2 to 4 decimals with thousands grouping, and the
                // text is cut by Truncate(150).
                var mov = new MovimentoDeEstoqueDTO
                {
                    IdItem = romaneio.IdItemDeEstoque,
                    IdLocal = romaneio.IdLocalOrigem.Value,
                    IdUsuario = romaneio.IdUsuario,
                    DataEHora = romaneio.DataEHora,
                    Natureza = "SAIDA",
                    NumeroDocumento = string.Concat("NF ", romaneio.NumeroNotaFiscalOrigem),
                    DataReferencia = romaneio.DataDaSaida.Date,
                    Quantidade = quantidade,
                    NumeroDeVolumes = 1,
                    Lote = romaneio.Lote != null ? new MovimentoDeEstoqueDTO.LoteDTO
                    {
                        DataDeValidade = romaneio.Lote.DataDeValidade,
                        Id = romaneio.Lote.Id,
                        Numero = romaneio.Lote.Numero,
                        TimeStamp = romaneio.Lote.TimeStamp,
                    } : null,
                    Origem = "Romaneio",
                    IdOrigem = romaneio.Id,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Valor = valor,
                    CustoMedio = custo,
                    Historico = string.Format("EMBARQUE DE {0} Kg DE {1} DE {2} PARA {3} {4} (CUSTO R$ {5:#,##0.00##}/Kg)", romaneio.PesoLiquidoFinalOrigem, romaneio.NomeDoItemDeEstoque, romaneio.CaptionDoLocalDeOrigem, romaneio.NomeDoCliente, romaneio.NomeDoLocalDeDestino, custo).Truncate(150),
                    Multiplo = 1,
                };
                movimentosDeEstoque.Add(mov);
            }

            // The destination movement is created independently of the origin one, under the same
            // kind of location and positive-weight test.
            if (romaneio.IdLocalDestino.HasValue && romaneio.PesoLiquidoFinalDestino > 0)
            {
                // The same DeduzirDescontos choice as at origin, applied to the destination
                // weights.
                var quantidade = itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalDestino : romaneio.PesoLiquidoDestino;

                // LAVOURA loads are valued at quantity times PrecoDePauta, rounded to 2 decimals;
                // 2000 kg at 0.9 gives 1800.00. Other origins carry over the origin movement's
                // value, so they need that movement: with none, First throws.
                var valor = romaneio.TipoDeOrigem == "LAVOURA" ? decimal.Round(quantidade * romaneio.PrecoDePauta, 2) : movimentosDeEstoque.First().Valor;

                // The cost differs from the origin's when weights differ: 1234.50 over 980 kg
                // gives 1.2597 per kg.
                var custo = quantidade > 0 ? decimal.Round(valor / quantidade, 4) : 0;

                // Without a destination invoice number, the document becomes "Romaneio" plus the
                // load id. DataReferencia keeps only the date part of DataDaEntrada.
                var mov = new MovimentoDeEstoqueDTO
                {
                    IdItem = romaneio.IdItemDeEstoque,
                    IdLocal = romaneio.IdLocalDestino.Value,
                    IdUsuario = romaneio.IdUsuario,
                    DataEHora = romaneio.DataEHora,
                    Natureza = "ENTRADA",
                    NumeroDocumento = string.IsNullOrEmpty(romaneio.NumeroNotaFiscalDestino) ? string.Format("Romaneio {0}", romaneio.Id) : string.Concat("NF ", romaneio.NumeroNotaFiscalDestino),
                    DataReferencia = new DateTime(romaneio.DataDaEntrada.Year, romaneio.DataDaEntrada.Month, romaneio.DataDaEntrada.Day),
                    Quantidade = quantidade,
                    NumeroDeVolumes = 1,
                    Lote = romaneio.Lote != null ? new MovimentoDeEstoqueDTO.LoteDTO
                    {
                        DataDeValidade = romaneio.Lote.DataDeValidade,
                        Id = romaneio.Lote.Id,
                        Numero = romaneio.Lote.Numero,
                        TimeStamp = romaneio.Lote.TimeStamp,
                    } : null,
                    Origem = "Romaneio",
                    IdOrigem = romaneio.Id,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    Valor = valor,
                    CustoMedio = custo,
                    Historico = string.Format("RECEPÇÃO DE {0} Kg DE {1} DE {2} PARA {3} {4} (CUSTO R$ {5:#,##0.00##}/Kg)", romaneio.PesoLiquidoFinalDestino, romaneio.NomeDoItemDeEstoque, romaneio.CaptionDoLocalDeOrigem, romaneio.NomeDoCliente, romaneio.NomeDoLocalDeDestino, custo).Truncate(150),
                };
                movimentosDeEstoque.Add(mov);
            }
            return movimentosDeEstoque;
        }

        /// <summary>
        /// Harvest progress report for one agricultural year and harvest.
        /// </summary>
        public EvolucaoDeColheitaDTO MontaRelatorioDeEvolucaoDeColheita(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new RelatorioDeEvolucaoDeColheitaReader();
                return reader.MontaRelatorio(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Reception panel for a date range, optionally narrowed by stock item ids and storage
        /// location ids as the reader applies them.
        /// </summary>
        public PainelDaRecepcaoDeGraosDTO MontaPainelDaRecepcaoDeGraos(string sessionId, DateTime dataInicial, DateTime dataFinal, IEnumerable<int> idsItensDeEstoque, IEnumerable<int> idsLocaisDeArmazenagem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new PainelDaRecepcaoDeGraosReader().ConsultaPainel(dataInicial, dataFinal, idsItensDeEstoque, idsLocaisDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists moisture determinations between the two dates through the repository directly.
        /// </summary>
        public List<DeterminacaoDeUmidadeDTO> ListaDeterminacoesDeUmidade(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DataAccess.Repository.DeterminacaoDeUmidadeRepository().ListaDeterminacoes(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists moisture determinations not linked to anything, filtered by product name.
        /// </summary>
        public List<DeterminacaoDeUmidadeDTO> ListaDeterminacoesDeUmidadeSemVinculo(string sessionId, string nomeDoProduto)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DataAccess.Repository.DeterminacaoDeUmidadeRepository().ListaDeterminacoesSemVinculo(nomeDoProduto);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads a single moisture determination by id.
        /// </summary>
        public DeterminacaoDeUmidadeDTO ConsultaDeterminacaoDeUmidade(string sessionId, int idDeterminacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new DataAccess.Repository.DeterminacaoDeUmidadeRepository().ConsultaDeterminacao(idDeterminacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves one moisture determination and returns its Id and TimeStamp as read from the DTO
        /// after the save.
        /// </summary>
        public IdentificadorDTO SalvaDeterminacaoDeUmidade(string sessionId, DeterminacaoDeUmidadeDTO determinacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Decided before SalvaDeterminacao runs, from the Id the caller sent; the audit
                // entry and return value read the DTO afterwards.
                var transactionKind = determinacao.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                var repository = new DataAccess.Repository.DeterminacaoDeUmidadeRepository();
                repository.SalvaDeterminacao(determinacao);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "DETERMINAÇÕES DE UMIDADE", transactionKind, determinacao.Id);

                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(determinacao.Id, determinacao.TimeStamp);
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
        /// Saves a batch of moisture determinations. It returns those that hold a positive Id after
        /// the save, and audits them as an import.
        /// </summary>
        public IEnumerable<DeterminacaoDeUmidadeDTO> SalvaDeterminacoesDeUmidade(string sessionId, IEnumerable<DeterminacaoDeUmidadeDTO> determinacoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repository = new DataAccess.Repository.DeterminacaoDeUmidadeRepository();
                repository.SalvaDeterminacoes(determinacoes);

                // Filtered after the save and materialized once with ToList; the same list feeds
                // the audit and the return value.
                var determinacoesAlteradas = determinacoes.Where(d => d.Id > 0).ToList();

                // The audit entry is skipped when nothing qualifies, so an empty batch commits
                // without one.
                if (determinacoesAlteradas.Any())
                {
                    var ids = determinacoesAlteradas.Select(d => d.Id).ToArray();
                    var transacaoService = new TransacaoRealizadaService();
                    transacaoService.Salva(sessionId, "DETERMINAÇÕES DE UMIDADE", "IMPORTAÇÃO DE ARQUIVO", ids);
                }

                WorkingUnit.CommitTransaction();

                return determinacoesAlteradas;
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
        /// Deletes one moisture determination and audits it as EXCLUSÃO in the same transaction.
        /// </summary>
        public void ExcluiDeterminacaodeUmidade(string sessionId, int idDeterminacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repository = new DataAccess.Repository.DeterminacaoDeUmidadeRepository();
                repository.ExcluiDeterminacao(idDeterminacao);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "DETERMINAÇÕES DE UMIDADE", "EXCLUSÃO", idDeterminacao);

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
        /// Builds the storage cost tree through its reader.
        /// </summary>
        public CustosDeArmazenagemTree CarregaArvoreDeCustosDeArmazenagem(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new CustosDeArmazenagemTreeReader();
                return reader.CarregaArvore();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Zeroing of technical losses is delegated to CustoDeArmazenagemService with a fresh
        /// Repositorio. This method calls no SubmitChanges of its own, and the work is audited as
        /// CÁLCULO.
        /// </summary>
        public void ZeraQuebrasTecnicas(string sessionId, IEnumerable<int> idsCustos)
        {

            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var service = new CustoDeArmazenagemService(repositorio);
                service.ZeraQuebrasTecnicas(idsCustos);

                var transacaoService = new TransacaoRealizadaService();
                // idsCustos is enumerated both by the service and here, so every pass must see the
                // same ids.
                transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "CÁLCULO", idsCustos);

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
        /// Deletes storage cost records by id with one submit, then audits the ids as EXCLUSÃO.
        /// </summary>
        public void ExcluiCustosDeArmazenagem(string sessionId, IEnumerable<int> idsCustos)
        {

            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.CustosDeArmazenagem.ExcluiCustos(idsCustos);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "EXCLUSÃO", idsCustos);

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
        /// Removes the stock movements and accounting entries whose origin is "Custo quebra
        /// técnica" for the given cost ids. The cost records themselves stay in place.
        /// </summary>
        public void ExcluiQuebrasTecnicas(string sessionId, IEnumerable<int> idsCustos)
        {

            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Custo quebra técnica", idsCustos);
                repositorio.LancamentosContabeis.Exclui("Custo quebra técnica", idsCustos);
                // One submit covers both deletions, so movements and entries disappear together or
                // not at all.
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CUSTOS DE ARMAZENAGEM", "EXCLUSÃO DE QUEBRAS TÉCNICAS", idsCustos);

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
        /// Lists product classifications without a link, for one crop.
        /// </summary>
        public ClassificacoesDeProdutosDTO ListaClassificacoesDeProdutosSemVinculo(string sessionId, int idCultura)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ClassificacoesDeProdutosReader().ListaClassificacoesSemVinculo(idCultura);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same as the previous listing, but for shipment classifications.
        /// </summary>
        public ClassificacoesDeProdutosDTO ListaClassificacoesDeExpedicaoDeProdutosSemVinculo(string sessionId, int idCultura)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ClassificacoesDeProdutosReader().ListaClassificacoesDeExpedicaoSemVinculo(idCultura);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads one product classification by id.
        /// </summary>
        public ClassificacaoDeProdutoDTO ConsultaClassificacaoDeProduto(string sessionId, int idClassificacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new ClassificacaoDeProdutoReader().Consulta(idClassificacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes product classifications by id and audits all of them in one EXCLUSÃO record.
        /// </summary>
        public void ExcluiClassificacoesDeProdutos(string sessionId, IEnumerable<int> idsClassificacoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repository = new Repositorio();
                repository.ClassificacoesDeProdutos.Exclui(idsClassificacoes);
                repository.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CLASSIFICAÇÕES DE PRODUTOS", "EXCLUSÃO", idsClassificacoes);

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
        /// Production-by-type query driven entirely by the filter DTO handed to
        /// ProducaoPorTipoReader.
        /// </summary>
        public ProducaoPorTipoDTO ConsultaProducaoPorTipo(string sessionId, FiltroDeProducaoPorTipoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new ProducaoPorTipoReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

    }
}
