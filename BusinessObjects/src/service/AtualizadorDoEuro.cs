/*
 * Fetches the latest euro quote once per call, then for each configured database opens a separate
 * transaction that saves the quote and passes it to AtualizadorDeValoresEmMoedaEstrangeira before
 * committing. Databases that do not operate in foreign currencies, lack a currency named EURO or
 * EUROS, or already hold the quote are skipped. Static state shared by all instances keeps runs
 * from overlapping and ends calls early once a quote dated today has been stored with no error.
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
    /// <summary>
    /// Classe que executa uma tarefa agendada que atualiza a cotação
    /// do euro, cujo valor é obtido de web service do Banco Central.
    /// </summary>
    public class AtualizadorDoEuro
    {
        /// <summary>
        /// Guards against overlapping runs; only the call that set it clears it, and other calls
        /// return instead of waiting for that work.
        /// </summary>
        private static bool emExecucao;
        /// <summary>
        /// Newest quote date stored in all databases without failure; compared with today to skip
        /// work.
        /// </summary>
        private static DateTime? dataDaUltimaAtualizacao;
        private static readonly object bloqueio = new object();

        /// <summary>
        /// Atualiza a cotação do euro.
        /// </summary>
        /// <param name="stateInfo">Parâmetro obrigatório na chamada.</param>
        public void Executa(Object stateInfo)
        {
            bool adquiriu = false;
            try
            {
                // If the last stored quote is dated today the call returns at once; one dated
                // yesterday lets every call run again until a newer quote is stored.
                if (dataDaUltimaAtualizacao.HasValue && dataDaUltimaAtualizacao >= DateTime.Today)
                    return;

                // The lock covers only the check-and-set of emExecucao; the slower client and
                // database work runs outside it.
                lock (bloqueio)
                {
                    if (emExecucao)
                        return;
                    emExecucao = true;
                    // Records ownership of the flag so the finally does not clear it for a call
                    // that returned early above.
                    adquiriu = true;
                }

                ValorDeMoedaDTO ultimoValor = new ValorDeMoedaClient().UltimaCotacaoEuro();
                // A null quote ends the call with the date unchanged, so the next call tries
                // again.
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
                        // Each database skipped below ends its unit of work without a commit,
                        // since only reads were done.
                        var operaEmMoedasEstrangeiras = new ParametroDeSistemaRepository().ValorDeParametroAsBool("OPERA_EM_MOEDAS_ESTRANGEIRAS");
                        if (!operaEmMoedasEstrangeiras)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        var moedas = new MoedaReader().ListaMoedas();
                        // Matching trims and upper-cases the name, so " euros " also matches; the
                        // first match wins.
                        var euro = moedas.Where(m => m.Nome.Trim().ToUpper() == "EURO" || m.Nome.Trim().ToUpper() == "EUROS").FirstOrDefault();
                        if (euro == null)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        // A stored quote already dated today means this database is current.
                        var ultimaCotacao = new ValorDeMoedaReader().ConsultaValor(euro.Id, DateTime.Today);
                        if (ultimaCotacao != null && ultimaCotacao.Data == DateTime.Today)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        // Also skips when the stored quote has the same date as the fetched one,
                        // so an unchanged quote is not written again.
                        if (ultimaCotacao != null && ultimaCotacao.Data == ultimoValor.Data)
                        {
                            WorkingUnit.FinalizeWork();
                            continue;
                        }
                        // Data is cut to its date part, dropping any time the client returned.
                        var cotacao = new DataTransfer.DTO.ValorDeMoedaDTO()
                        {
                            Data = ultimoValor.Data.Date,
                            IdMoeda = euro.Id,
                            ValorCompra = ultimoValor.ValorCompra,
                            ValorVenda = ultimoValor.ValorVenda
                        };
                        var bo = new ValorDeMoedaBO();
                        bo.Atualiza(cotacao);
                        new ValorDeMoedaRepository().SalvaValor(bo);
                        new AtualizadorDeValoresEmMoedaEstrangeira().Atualiza(cotacao);
                        db.Transaction.Commit();
                        WorkingUnit.FinalizeWork();
                        LoggerWriter.Write($"{databaseName} - Atualização da cotação do euro de {cotacao.Data:dd/MM/yyyy}");
                    }
                    catch (Exception exc)
                    {
                        // Marks the run as failed so dataDaUltimaAtualizacao keeps its old value
                        // and the next call retries; databases that succeeded are then skipped by
                        // the date checks.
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
                // Reached by errors outside the per-database try, such as the client call; a
                // failing rollback is ignored so the exception does not leave Executa.
                LoggerWriter.Write("Falha na atualização de cotação de moeda - " + e.Message);
                try
                {
                    WorkingUnit.RollbackTransaction();
                }
                catch { }
            }
            finally
            {
                // Released only by the owning call, also after early returns and exceptions.
                if (adquiriu)
                    emExecucao = false;
            }
        }

    }
}
