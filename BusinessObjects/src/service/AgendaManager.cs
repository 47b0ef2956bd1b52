/*
 * Schedules the application's recurring background jobs on System.Threading.Timer instances: a
 * version updater, three currency updaters and three DORNEVO fleet jobs (integration, supplier
 * returns, customer returns). Inicializa starts them all once per process. Each helper disposes
 * its previous timer before creating a new one, so a helper can be rerun to re-read its settings.
 * The DORNEVO helpers walk the configured databases, open a sessionless WorkingUnit for each, and
 * read an on/off flag and an interval in minutes from system parameters. They schedule the job for
 * the first database where both are set. All state lives in static fields shared across the
 * process.
 */
using System;
using System.Threading;
using DataAccess.Context;

namespace BusinessObjects.service {
    public class AgendaManager {
        /// <summary>
        /// Set on the first call to Inicializa so that later calls return at once instead of
        /// creating duplicate timers.
        /// </summary>
        static bool inicializado = false;
        /// <summary>
        /// Each job keeps its worker, its delegate and its timer in static fields; these references
        /// keep the timer reachable for the life of the process, so it is not garbage-collected and
        /// does not stop firing.
        /// </summary>
        static AtualizadorDeVersao atualizadorDeVersao;
        static Timer timerAtualizadorDeVersao;
        static TimerCallback callbackAtualizadorDeVersao;

        static IntegracaoAgendadaFrotasService integracaoFrotasService;
        static Timer timerIntegracaoDornevoService;
        static TimerCallback callBackIntegracaoDornevoService;

        static RetornoFornecedoresFrotasService retornoFornecedoresFrotasService;
        static Timer timerRetornoFornecedoresDornevoService;
        static TimerCallback callBackRetornoFornecedoresDornevoService;

        static RetornoClientesFrotasService retornoClientesFrotasService;
        static Timer timerRetornoClientesDornevoService;
        static TimerCallback callBackRetornoClientesDornevoService;

        static AtualizadorDoDolar atualizadorDoDolar;
        static Timer timerAtualizadorDoDolar;
        static TimerCallback callbackAtualizadorDoDolar;

        static AtualizadorDoEuro atualizadorDoEuro;
        static Timer timerAtualizadorDoEuro;
        static TimerCallback callbackAtualizadorDoEuro;

        static AtualizadorDaLibra atualizadorDaLibra;
        static Timer timerAtualizadorDaLibra;
        static TimerCallback callbackAtualizadorDaLibra;

        public static void Inicializa() {
            if (inicializado) return;
            inicializado = true;

            var context = new ContextParametersService().Read();

            // The version updater starts only when the global context parameters enable automatic
            // updates. The currency and DORNEVO jobs are started regardless; the DORNEVO ones then
            // decide for themselves from per-database parameters.
            if (context.AtualizacaoAutomaticaDeVersao)
                inicializaAtualizadorDeVersao();
            inicializaAtualizadorDoDolar();
            inicializaAtualizadorDoEuro();
            inicializaAtualizadorDaLibra();
            InicializaIntegracaoDORNEVOService();
            InicializaRetornoFornecedoresDORNEVOService();
            InicializaRetornoClientesDORNEVOService();
        }

        /// <summary>
        /// Schedules IntegracaoAgendadaFrotasService.ExecutaIntegracao. Any exception during setup
        /// is logged with a timestamp and not rethrown, so the rest of Inicializa still runs.
        /// </summary>
        public static void InicializaIntegracaoDORNEVOService() {
            try {
                // Disposing the previous timer first lets this method be called again to pick up
                // changed parameters; if no database qualifies on such a rerun, no integration
                // timer runs afterwards.
                if (timerIntegracaoDornevoService != null)
                    timerIntegracaoDornevoService.Dispose();
                var context = new ContextParametersService().Read();
                // Databases are tried in configured order, and the loop returns at the first one
                // with reading enabled and a non-zero interval, so at most one timer is created
                // even when several databases qualify.
                foreach (var databaseName in context.DatabaseNames) {
                    // Binds a unit of work to this database so the parameter repositories below
                    // read from it; every path out of the iteration calls FinalizeWork to close
                    // it.
                    WorkingUnit.InitWithoutSession(databaseName);
                    var ativo = new DataAccess.Repository.ParametroDeSistemaRepository()
                        .ValorDeParametroAsBool("DORNEVO_LEITURA_ATIVA");
                    if (!ativo) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    var intervalo = new DataAccess.Repository.ParametroDeSistemaRepository()
                        .ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_LEITURAS");
                    // A zero interval leaves this database unscheduled and moves on to the next
                    // one.
                    if (intervalo == 0) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    // The parameter is read as minutes: a value of 15 gives a 15-minute period.
                    var intervaloUtil = new TimeSpan(0, intervalo, 0);
                    // The first run waits one full interval instead of starting right away: with
                    // 15, the job first fires 15 minutes after setup and then every 15 minutes.
                    var dueTime = new TimeSpan(0, intervalo, 0);
                    integracaoFrotasService = new IntegracaoAgendadaFrotasService(new Repositorio());
                    callBackIntegracaoDornevoService = integracaoFrotasService.ExecutaIntegracao;
                    // The timer invokes ExecutaIntegracao on thread-pool threads with a null state
                    // object, after the unit of work opened here has been closed.
                    timerIntegracaoDornevoService = new Timer(callBackIntegracaoDornevoService, null, dueTime, intervaloUtil);
                    // Setup only needed the unit of work to read parameters, so it is closed
                    // before returning.
                    WorkingUnit.FinalizeWork();
                    return;
                }
            }
            catch (Exception context) {
                LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na inicialização do serviço de integração frotas - {context.Message}");
            }
        }

        /// <summary>
        /// Same pattern as the integration setup, here for the supplier-return job. It reads its
        /// flag and interval through a single Repositorio's ParametrosDeSistema, and its first run
        /// comes 10 seconds after setup instead of after a full interval.
        /// </summary>
        public static void InicializaRetornoFornecedoresDORNEVOService() {
            try {
                if (timerRetornoFornecedoresDornevoService != null)
                    timerRetornoFornecedoresDornevoService.Dispose();
                var context = new ContextParametersService().Read();
                foreach (var databaseName in context.DatabaseNames) {
                    WorkingUnit.InitWithoutSession(databaseName);
                    var repo = new Repositorio();
                    var ativo = repo.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_RETORNO_FORNECEDORES_ATIVO");
                    if (!ativo) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    var intervalo = repo.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_RETORNOS_FORNECEDORES");
                    if (intervalo == 0) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    var intervaloUtil = new TimeSpan(0, intervalo, 0);
                    // Example: with an interval parameter of 30, ExecutaRetorno runs 10 seconds
                    // after setup and then every 30 minutes.
                    var dueTime = new TimeSpan(0, 0, 10);
                    retornoFornecedoresFrotasService = new RetornoFornecedoresFrotasService();
                    callBackRetornoFornecedoresDornevoService = retornoFornecedoresFrotasService.ExecutaRetorno;
                    timerRetornoFornecedoresDornevoService = new Timer(callBackRetornoFornecedoresDornevoService, null, dueTime, intervaloUtil);
                    WorkingUnit.FinalizeWork();
                    return;
                }
            }
            catch (Exception e) {
                LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na inicialização do serviço de retorno de fornecedores frotas - {e.Message}");
            }
        }

        /// <summary>
        /// Same pattern again for the customer-return job, with its own flag and interval
        /// parameters; its first run comes 1 second after setup.
        /// </summary>
        public static void InicializaRetornoClientesDORNEVOService() {
            try {
                if (timerRetornoClientesDornevoService != null)
                    timerRetornoClientesDornevoService.Dispose();
                var context = new ContextParametersService().Read();
                foreach (var databaseName in context.DatabaseNames) {
                    WorkingUnit.InitWithoutSession(databaseName);
                    var ativo = new DataAccess.Repository.ParametroDeSistemaRepository()
                        .ValorDeParametroAsBool("DORNEVO_RETORNO_CLIENTES_ATIVO");
                    if (!ativo) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }

                    var intervalo = new DataAccess.Repository.ParametroDeSistemaRepository()
                        .ValorDeParametroAsInt("DORNEVO_INTERVALO_ENTRE_RETORNOS_CLIENTES");
                    if (intervalo == 0) {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    var intervaloUtil = new TimeSpan(0, intervalo, 0);
                    var dueTime = new TimeSpan(0, 0, 1);
                    retornoClientesFrotasService = new RetornoClientesFrotasService();
                    callBackRetornoClientesDornevoService = retornoClientesFrotasService.ExecutaRetorno;
                    timerRetornoClientesDornevoService = new Timer(callBackRetornoClientesDornevoService, null, dueTime, intervaloUtil);
                    WorkingUnit.FinalizeWork();
                    return;
                }
            }
            catch (Exception e) {
                LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na inicialização do serviço de retorno de clientes frotas - {e.Message}");
            }
        }

        /// <summary>
        /// Checks for a new version every hour, starting 10 seconds after setup; unlike the DORNEVO
        /// jobs, this schedule is fixed and not read from parameters.
        /// </summary>
        static void inicializaAtualizadorDeVersao() {
            if (timerAtualizadorDeVersao != null)
                timerAtualizadorDeVersao.Dispose();
            var intervaloUtil = new TimeSpan(1, 0, 0);
            var dueTime = new TimeSpan(0, 0, 10);
            atualizadorDeVersao = new AtualizadorDeVersao();
            callbackAtualizadorDeVersao = atualizadorDeVersao.Executa;
            timerAtualizadorDeVersao = new Timer(callbackAtualizadorDeVersao, null, dueTime, intervaloUtil);
        }


        /// <summary>
        /// The dollar, euro and pound updaters share one fixed schedule: first run 2 minutes after
        /// setup, then every hour.
        /// </summary>
        static void inicializaAtualizadorDoDolar() {
            if (timerAtualizadorDoDolar != null)
                timerAtualizadorDoDolar.Dispose();
            var intervaloUtil = new TimeSpan(1, 0, 0);
            var dueTime = new TimeSpan(0, 2, 0);
            atualizadorDoDolar = new AtualizadorDoDolar();
            callbackAtualizadorDoDolar = atualizadorDoDolar.Executa;
            timerAtualizadorDoDolar = new Timer(callbackAtualizadorDoDolar, null, dueTime, intervaloUtil);
        }

        /// <summary>
        /// Same fixed two-minute delay and hourly period as the dollar updater.
        /// </summary>
        static void inicializaAtualizadorDoEuro() {
            if (timerAtualizadorDoEuro != null)
                timerAtualizadorDoEuro.Dispose();
            var intervaloUtil = new TimeSpan(1, 0, 0);
            var dueTime = new TimeSpan(0, 2, 0);
            atualizadorDoEuro = new AtualizadorDoEuro();
            callbackAtualizadorDoEuro = atualizadorDoEuro.Executa;
            timerAtualizadorDoEuro = new Timer(callbackAtualizadorDoEuro, null, dueTime, intervaloUtil);
        }

        /// <summary>
        /// Same fixed schedule, here for the pound updater.
        /// </summary>
        static void inicializaAtualizadorDaLibra() {
            if (timerAtualizadorDaLibra != null)
                timerAtualizadorDaLibra.Dispose();
            var intervaloUtil = new TimeSpan(1, 0, 0);
            var dueTime = new TimeSpan(0, 2, 0);
            atualizadorDaLibra = new AtualizadorDaLibra();
            callbackAtualizadorDaLibra = atualizadorDaLibra.Executa;
            timerAtualizadorDaLibra = new Timer(callbackAtualizadorDaLibra, null, dueTime, intervaloUtil);
        }
    }
}
