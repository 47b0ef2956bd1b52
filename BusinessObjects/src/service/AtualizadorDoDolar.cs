/*
 * Records the latest dollar quote into every configured database, and is shaped to run as a timer
 * callback. Static fields shared by all instances keep ticks from overlapping and remember the
 * date of the last quote stored everywhere, so later ticks return early. Each database gets its
 * own working unit and transaction. A database is skipped when foreign currencies are disabled, no
 * dollar currency exists, or a value for today or for the fetched quote's date is already stored.
 * Otherwise the quote is saved and foreign-currency values are updated before the commit.
 */
using BCBClient;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Financeiro;
using System;
using System.Linq;

namespace BusinessObjects.service
{
    public class AtualizadorDoDolar
    {
        /// <summary>
        /// The static fields are shared by all instances, so overlapping timer ticks skip the run
        /// while one is in progress. The flag is checked and set under a lock.
        /// </summary>
        private static bool emExecucao;
        /// <summary>
        /// Holds the date of the fetched quote, not the run date. For example, if the latest quote
        /// is dated the previous business day, this stays below today, so each tick fetches again
        /// and relies on the per-database date checks to skip.
        /// </summary>
        private static DateTime? dataDaUltimaAtualizacao;
        private static readonly object trava = new object();

        public void Executa(object stateInfo)
        {
            lock (trava)
            {
                if (emExecucao)
                    return;
                emExecucao = true;
            }

            try
            {
                // The early returns here and below still pass through the finally block, which
                // clears the running flag.
                if (dataDaUltimaAtualizacao != null && dataDaUltimaAtualizacao >= DateTime.Today)
                    return;

                var valorDeMoedaDTO = new ValorDeMoedaClient().UltimaCotacaoDolar();
                if (valorDeMoedaDTO == null)
                    return;

                var nomesDeCadastros = AppDataContext.Parameters.DatabaseNames;
                bool falhou = false;

                // A failure in one database is caught inside the loop, so the remaining databases
                // are still processed.
                foreach (var database in nomesDeCadastros)
                {
                    try
                    {
                        WorkingUnit.InitWithoutSession(database);
                        WorkingUnit.StartTransaction();

                        var db = WorkingUnit.GetDb();

                        // Skipped databases call FinalizeWork without a commit.
                        var podeUsarMoedasEstrangeiras = new ParametroDeSistemaRepository().ValorDeParametroAsBool("OPERA_EM_MOEDAS_ESTRANGEIRAS");
                        if (!podeUsarMoedasEstrangeiras)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }

                        var moedas = new MoedaReader().ListaMoedas();
                        // Matching trims and upper-cases the name and accepts four spellings, with
                        // and without the accent. Only the first match is used.
                        var moeda = moedas.Where(m => m.Nome.Trim().ToUpper() == "DOLAR" || m.Nome.Trim().ToUpper() == "DÓLAR" ||
                            m.Nome.Trim().ToUpper() == "DOLARES" || m.Nome.Trim().ToUpper() == "DÓLARES").FirstOrDefault();

                        if (moeda == null)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }

                        var ultimoValor = new ValorDeMoedaReader().ConsultaValor(moeda.Id, DateTime.Today);
                        if (ultimoValor != null && ultimoValor.Data == DateTime.Today)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }

                        // Avoids storing the same quote twice when the latest quote is not dated
                        // today.
                        if (ultimoValor != null && ultimoValor.Data == valorDeMoedaDTO.Data)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }

                        var valor = new DataTransfer.DTO.ValorDeMoedaDTO()
                        {
                            Data = valorDeMoedaDTO.Data.Date,
                            IdMoeda = moeda.Id,
                            ValorCompra = valorDeMoedaDTO.ValorCompra,
                            ValorVenda = valorDeMoedaDTO.ValorVenda
                        };

                        // The value is saved and the dependent foreign-currency amounts are
                        // updated in the same transaction. If either step throws, the catch rolls
                        // both back.
                        var valorDeMoedaBO = new ValorDeMoedaBO();
                        valorDeMoedaBO.Atualiza(valor);
                        new ValorDeMoedaRepository().SalvaValor(valorDeMoedaBO);
                        new AtualizadorDeValoresEmMoedaEstrangeira().Atualiza(valor);
                        db.Transaction.Commit();
                        WorkingUnit.FinalizeWork();

                        LoggerWriter.Write($"{database} - Atualização da cotação do dólar de {valor.Data:dd/MM/yyyy}");
                    }
                    catch (Exception error)
                    {
                        falhou = true;
                        WorkingUnit.RollbackTransaction();
                        LoggerWriter.Write("Falha na atualização de cotação de moeda - " + error.Message);
                    }
                }

                // Set only when no database failed, so a failed one is retried on the next tick.
                if (!falhou)
                    dataDaUltimaAtualizacao = valorDeMoedaDTO.Data.Date;
            }
            catch (Exception error)
            {
                LoggerWriter.Write("Falha na atualização de cotação de moeda - " + error.Message);
                try { WorkingUnit.RollbackTransaction(); }
                catch { }
            }
            finally
            {
                emExecucao = false;
            }
        }
    }
}
