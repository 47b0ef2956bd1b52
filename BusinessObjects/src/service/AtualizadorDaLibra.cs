/*
 * Fetches the latest pound sterling quote and stores it in every configured database that operates
 * in foreign currencies and has a currency named LIBRA or LIBRAS. Static fields, shared by all
 * instances, keep runs from overlapping and make later calls return early once a quote dated today
 * has been stored without failure. Each database gets its own transaction, in which the quote is
 * saved and passed to AtualizadorDeValoresEmMoedaEstrangeira before the commit. An error rolls
 * back only that database.
 */
using DataAccess.Context;
using DataAccess.Reader;
using Domain.Financeiro;
using System;
using System.Linq;
using DataAccess.Repository;
using BCBClient;

namespace BusinessObjects.service
{
    public class AtualizadorDaLibra
    {
        /// <summary>
        /// Set under the lock by the one call allowed to run and cleared in its finally; a second
        /// call arriving meanwhile returns instead of waiting.
        /// </summary>
        private static bool emExecucao;
        /// <summary>
        /// Date of the newest quote stored with no database failing; stays null until the first
        /// such run.
        /// </summary>
        private static DateTime? dataDaUltimaAtualizacao;
        private static readonly object trava = new object();

        public void Executa(Object stateInfo)
        {
            bool adquirido = false;
            try
            {
                // Read outside the lock as a cheap early exit: a last stored quote dated today
                // ends the call, while one dated yesterday leaves the check false, so every later
                // call fetches again.
                if (dataDaUltimaAtualizacao.HasValue && dataDaUltimaAtualizacao >= DateTime.Today)
                    return;

                lock (trava)
                {
                    if (emExecucao)
                        return;
                    emExecucao = true;
                    // Lets the finally clear the flag only when this call set it, so a call that
                    // lost the race cannot release another call's run.
                    adquirido = true;
                }

                ValorDeMoedaDTO ultimoValor = new ValorDeMoedaClient().UltimaCotacaoLibraEsterlina();
                // With no quote the date is untouched and the next call retries.
                if (ultimoValor == null)
                    return;

                bool falhou = false;
                foreach (string databaseName in AppDataContext.Parameters.DatabaseNames)
                {
                    try
                    {
                        WorkingUnit.InitWithoutSession(databaseName);
                        WorkingUnit.StartTransaction();

                        AppDataContext db = WorkingUnit.GetDb();
                        // Each skip below ends the unit of work without a commit, as only reads
                        // were made.
                        var operaEmMoedasEstrangeiras = new ParametroDeSistemaRepository().ValorDeParametroAsBool("OPERA_EM_MOEDAS_ESTRANGEIRAS");
                        if (!operaEmMoedasEstrangeiras)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        var moedas = new MoedaReader().ListaMoedas();
                        // Names are trimmed and upper-cased before comparing; the first match is
                        // used.
                        var libra = moedas.Where(m => m.Nome.Trim().ToUpper() == "LIBRA" || m.Nome.Trim().ToUpper() == "LIBRAS").FirstOrDefault();
                        if (libra == null)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        var ultimaCotacao = new ValorDeMoedaReader().ConsultaValor(libra.Id, DateTime.Today);
                        if (ultimaCotacao != null && ultimaCotacao.Data == DateTime.Today)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        // Skips when the stored quote already carries the fetched quote's date,
                        // e.g. both dated the 10th, so the same value is not written twice.
                        if (ultimaCotacao != null && ultimaCotacao.Data == ultimoValor.Data)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        var cotacao = new DataTransfer.DTO.ValorDeMoedaDTO()
                        {
                            Data = ultimoValor.Data.Date,
                            IdMoeda = libra.Id,
                            ValorCompra = ultimoValor.ValorCompra,
                            ValorVenda = ultimoValor.ValorVenda
                        };
                        var bo = new ValorDeMoedaBO();
                        bo.Atualiza(cotacao);
                        new ValorDeMoedaRepository().SalvaValor(bo);
                        new AtualizadorDeValoresEmMoedaEstrangeira().Atualiza(cotacao);
                        db.Transaction.Commit();
                        WorkingUnit.FinalizeWork();
                        LoggerWriter.Write($"{databaseName} - Atualização da cotação da libra de {cotacao.Data:dd/MM/yyyy}");
                    }
                    catch (Exception exc)
                    {
                        // Leaves dataDaUltimaAtualizacao unchanged so the next call retries;
                        // databases already updated are then skipped by the date checks above.
                        falhou = true;
                        WorkingUnit.RollbackTransaction();
                        LoggerWriter.Write("Falha na atualização de cotação de moeda - " + exc.Message);
                    }
                }
                if (!falhou)
                    dataDaUltimaAtualizacao = ultimoValor.Data.Date;
            }
            catch (Exception e)
            {
                // Catches errors outside the per-database loop, such as the client call; the
                // rollback's own exception is swallowed so nothing escapes Executa.
                LoggerWriter.Write("Falha na atualização de cotação de moeda - " + e.Message);
                try
                {
                    WorkingUnit.RollbackTransaction();
                }
                catch { }
            }
            finally
            {
                if (adquirido)
                    emExecucao = false;
            }
        }
    }
}
