/*
 * Runs a recurring job on a static System.Threading.Timer that, for each configured database,
 * generates the upcoming scheduled maintenances, saves them and records audit entries. Each
 * database gets its own session-less working unit and transaction, so a failure in one is rolled
 * back and logged without stopping the others.
 */
using System;
using System.Linq;
using System.Threading;
using BusinessObjects.service;
using DataAccess.Context;
using Domain.Frota;

namespace VeldeVik.scheduled
{
    public class AgendaDeManutencoesService
    {
        public static Timer Timer { get; private set; }

        public static void Inicializa(TimeSpan dueTime, TimeSpan period)
        {
            // A second call keeps the existing timer, so its dueTime and period are ignored.
            if (Timer != null) return;
            Timer = new Timer(execute, null, dueTime, period);
        }

        private static void execute(object stateInfo)
        {
            var parametros = new ContextParametersService().Read();
            foreach (var nomeDoBanco in parametros.DatabaseNames)
            {
                try
                {
                    WorkingUnit.InitWithoutSession(nomeDoBanco);
                    WorkingUnit.StartTransaction();

                    var repositorio = new Repositorio();

                    // Read before saving: afterwards, ids above it belong to maintenances created
                    // now and the rest to ones updated. With a last id of 40, saved ids 38, 41 and
                    // 42 log 41 and 42 as INCLUSÃO and 38 as ALTERAÇÃO.
                    var ultimoId = repositorio.ManutencoesAgendadas.ConsultaUltimoId();

                    var service = new Domain.Frota.AgendaDeManutencoesService(repositorio);
                    var manutencoesAgendadas = service.GeraProximasManutencoes();
                    if (manutencoesAgendadas.Any())
                    {
                        repositorio.ManutencoesAgendadas.SalvaManutencoes(manutencoesAgendadas);
                        repositorio.SubmitChanges();
                    }

                    if (manutencoesAgendadas.Any())
                    {
                        var ids = manutencoesAgendadas.Select(m => m.Id).ToList();

                        var idsNovos = ids.Where(i => i > ultimoId);
                        if (idsNovos.Any())
                            new TransacaoRealizadaService().Salva("AGENDA DE MANUTENÇÕES", "INCLUSÃO", idsNovos);

                        var idsBase = ids.Where(i => i <= ultimoId);
                        if (idsBase.Any())
                            new TransacaoRealizadaService().Salva("AGENDA DE MANUTENÇÕES", "ALTERAÇÃO", idsBase);
                    }

                    WorkingUnit.CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Only this database's work is undone; the loop goes on with the next database
                    // name.
                    WorkingUnit.RollbackTransaction();
                    LoggerWriter.Write("Falha no agendamento de manutenções - " + ex.Message);
                }
                finally
                {
                    WorkingUnit.FinalizeWork();
                }
            }
        }
    }
}
