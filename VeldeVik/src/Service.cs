/*
 * Runs as a Windows service that hosts a fixed list of WCF service types and starts the background
 * jobs. Main sets up the log file and hands a Service instance to the service runtime. The
 * constructor only builds the hosts. OnStart checks the database schema and stops if that fails,
 * then opens the hosts, restores sessions and starts the scheduled jobs. One of those jobs is an
 * hourly timer that pulls new fuelings over REST for every configured database and turns them into
 * stock issues, stock card recalculations, accounting entries and a logged event in one
 * transaction. OnStop saves sessions and aborts every host.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using Domain.Administracao;
using Domain.Evento;
using Domain.Nuntec;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using DataAccess.Context;
using VeldeVik.services;
using Domain.Frota;
using System.Linq;
using BusinessObjects.service;
using Newtonsoft.Json;
using RestSharp.Authenticators;

using RestSharp.Serializers;
using RestSharp.Serializers.Xml;
using Domain.dto;
using RestSharp;
using DataTransfer.DTO;

namespace VeldeVik
{
    class Service : ServiceBase
    {
        #region Criação
        /// <summary>
        /// The log path sits in the application base directory, so it does not depend on the
        /// working directory the service manager uses; Run blocks while the service manager drives
        /// OnStart and OnStop.
        /// </summary>
        public static void Main()
        {
            LoggerWriter.Init(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "selleZa.log"));
            Run(new Service());
        }

        /// <summary>
        /// Holds one ServiceHost per service type; it is filled once in the constructor, opened in
        /// OnStart and aborted on stop or on a start-up CommunicationException.
        /// </summary>
        private readonly System.Collections.Generic.List<ServiceHost> hosts = new System.Collections.Generic.List<ServiceHost>();

        public Service()  : base()
        {
            // Sets ServiceName and creates the component container that Dispose releases.
            InitializeComponent();
            
            // Hosts are only constructed here; nothing listens until openHosts runs in OnStart.
            initHosts();
        }

        #endregion

        #region Serviço

        /// <summary>
        /// The order matters: the schema check comes first so no host opens against a schema that
        /// failed to update, sessions are read once hosts are open, and the scheduled jobs start
        /// last.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                // checkSchema turns any exception into false, so Stop ends the service before a
                // single host is opened.
                if (!checkSchema())
                {
                    this.Stop();
                    return;
                }

                openHosts();
                // Restores the sessions that OnStop wrote with SaveSessions.
                SessionController.ReadSessions();

                LoggerWriter.Write("Serviço iniciado.");

                new SaldoDeEstoqueService().Inicializa();
                AgendaManager.Inicializa();
                scheduled.AgendaDeManutencoesService.Inicializa(TimeSpan.FromHours(2), TimeSpan.FromHours(24));
                NotificacoesDeObrigacoesService.Inicializa();
                IntegracaoOSFrotasService.Inicializa();
                EventosService.Inicializa();
                // Schedule passes these as the timer's due time and period: the first sync runs
                // one hour after start, then every hour.
                scheduled.SincronizacaoNuntecService.Schedule(TimeSpan.FromHours(1), TimeSpan.FromHours(1));
            }
            catch (CommunicationException ex)
            {
                // openHosts and checkSchema catch every exception themselves; this handler aborts
                // every host in the list, including any already opened.
                LoggerWriter.Write("Falha ao iniciar o serviço." + ex.Message);
                abortHosts();
            }
        }

        protected override void OnStop()
        {
            // Sessions are saved before the hosts are aborted, so the next OnStart can reload
            // them.
            SessionController.SaveSessions();

            LoggerWriter.Write("Serviço encerrado.");
            abortHosts();
        }

        /// <summary>
        /// List order is also the order in which openHosts opens them.
        /// </summary>
        private void initHosts()
        {
            hosts.Add(new ServiceHost(typeof(AdministracaoService)));
            hosts.Add(new ServiceHost(typeof(AutenticacaoService)));
            hosts.Add(new ServiceHost(typeof(ComprasService)));
            hosts.Add(new ServiceHost(typeof(EstoquesService)));
            hosts.Add(new ServiceHost(typeof(FinanceiroService)));
            hosts.Add(new ServiceHost(typeof(ContabilidadeGerencialService)));
            hosts.Add(new ServiceHost(typeof(ContabilidadeGerencialService2)));
            hosts.Add(new ServiceHost(typeof(FinanceiroService2)));
            hosts.Add(new ServiceHost(typeof(PlanejamentoAgricolaService)));
            hosts.Add(new ServiceHost(typeof(PlanejamentoAgricolaService2)));
            hosts.Add(new ServiceHost(typeof(FerramentasService)));
            hosts.Add(new ServiceHost(typeof(ControleAgricolaService)));
            hosts.Add(new ServiceHost(typeof(GraosService)));
            hosts.Add(new ServiceHost(typeof(ImobilizadoService)));
            hosts.Add(new ServiceHost(typeof(FrotaService)));
            hosts.Add(new ServiceHost(typeof(VendasService)));
            hosts.Add(new ServiceHost(typeof(RacaoService)));
            hosts.Add(new ServiceHost(typeof(EstoquesService2)));
            hosts.Add(new ServiceHost(typeof(FinanceiroService3)));
            hosts.Add(new ServiceHost(typeof(ServicosService)));
            hosts.Add(new ServiceHost(typeof(ServicosService2)));
            hosts.Add(new ServiceHost(typeof(IntegracaoService)));
            hosts.Add(new ServiceHost(typeof(CompartilhamentoDeDocumentosService)));
            hosts.Add(new ServiceHost(typeof(IRPFService)));
            hosts.Add(new ServiceHost(typeof(PecuariaService)));
            hosts.Add(new ServiceHost(typeof(IntegracaoFrotasService)));
            hosts.Add(new ServiceHost(typeof(MobileAPIService)));
            hosts.Add(new ServiceHost(typeof(AdministracaoAPIService)));
            hosts.Add(new ServiceHost(typeof(FinanceiroAPIService)));
            hosts.Add(new ServiceHost(typeof(EstoquesAPIService)));
            hosts.Add(new ServiceHost(typeof(ContabilidadeGerencialAPIService)));
            hosts.Add(new ServiceHost(typeof(VendasAPIService)));
            hosts.Add(new ServiceHost(typeof(ComprasAPIService)));
            hosts.Add(new ServiceHost(typeof(ServicosAPIService)));
            hosts.Add(new ServiceHost(typeof(PecuariaAPIService)));
            hosts.Add(new ServiceHost(typeof(IntegracaoAPIService)));
            hosts.Add(new ServiceHost(typeof(ControleAgricolaAPIService)));
            hosts.Add(new ServiceHost(typeof(IrpfAPIService)));
            hosts.Add(new ServiceHost(typeof(GraosAPIService)));
            hosts.Add(new ServiceHost(typeof(RacoesAPIService)));
            hosts.Add(new ServiceHost(typeof(PlanejamentoAgricolaAPIService)));
            hosts.Add(new ServiceHost(typeof(ImobilizadoAPIService)));
            hosts.Add(new ServiceHost(typeof(FrotaAPIService)));
            hosts.Add(new ServiceHost(typeof(PackingAPIService)));
        }

        private void openHosts()
        {
            LoggerWriter.Write("Iniciando hosts...");
            try
            {
                // An exception stops the loop: hosts earlier in the list stay open, later ones
                // stay unopened, and the method logs and returns normally, so OnStart goes on.
                foreach (ServiceHost host in hosts)
                    host.Open();

                LoggerWriter.Write("Hosts Ok.");
            }
            catch (Exception ex)
            {
                LoggerWriter.Write("Falta ao iniciar hosts. " + ex.Message);
                return;
            }
        }

        private void abortHosts()
        {
            // Abort is called on every host, opened or not, and drops pending calls instead of
            // waiting for them.
            foreach (ServiceHost host in hosts)
                host.Abort();
        }

        private bool checkSchema()
        {
            try
            {
                // Any exception from CheckSchemas is logged and mapped to false below.
                AppDataContext.CheckSchemas();
                LoggerWriter.Write("Esquema atualizado com sucesso.");
                return true;
            }
            catch (Exception ex)
            {
                LoggerWriter.Write("Falha ao atualizar esquema: " + ex.Message);
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the hosts are handled by abortHosts.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "SelleZa Service";
        }
        #endregion

        #endregion
    }

    namespace scheduled
    {
        /// <summary>
        /// The static pair of members drives the hourly run over all databases; the instance
        /// Execute performs one sync for one session.
        /// </summary>
        public class SincronizacaoNuntecService
        {

            /// <summary>
            /// Kept in a static property so the timer stays referenced for the life of the process
            /// and so Schedule can tell it already ran.
            /// </summary>
            public static System.Threading.Timer Timer { get; private set; }
            public static void Schedule(TimeSpan dueTime, TimeSpan period)
            {
                // Later calls are ignored, so the intervals from the first call stay in force.
                if (Timer != null) return;

                Timer = new Timer(Execute, null, dueTime, period);
            }
            /// <summary>
            /// Timer callback on a thread-pool thread; each database is handled on its own, and a
            /// failure there is logged and the loop moves to the next name.
            /// </summary>
            public static void Execute(object stateInfo)
            {
                Session session = null;
                Repositorio repositorio;

                ContextParameters contextParams = new ContextParametersService().Read();
                foreach (string dbname in contextParams.DatabaseNames)
                {
                    try
                    {
                        WorkingUnit.InitWithoutSession(dbname);

                        repositorio = new Repositorio();
                        // A database without the "INTEGRACAO" user is skipped; continue still runs
                        // the finally block, which finalizes the work unit while session is still
                        // null.
                        UsuarioBO usuario = repositorio.Usuarios.Consulta("INTEGRACAO");

                        if (usuario == null)
                        continue;

                        usuario.Repositorio = repositorio;

                        // An existing session for this user is reused; otherwise one is created
                        // from the user's stored name and password.
                        session = SessionController.GetSession(dbname, usuario.Id);

                        if (session == null)
                        {
                            CredenciaisDeUsuario creds = new CredenciaisDeUsuario
                            {
                                EnderecoIpDoComputadorCliente = null,
                                NomeDoBancoDeDados = dbname,
                                NomeDoComputadorCliente = null,
                                NomeDoUsuario = usuario.Nome,
                                NomeDoUsuarioNoWindows = null,
                                SenhaDoUsuario = usuario.Senha
                            };

                            session = SessionController.CreateSession(dbname, usuario, creds);
                        }

                        SincronizacaoNuntecService service = new SincronizacaoNuntecService();
                        // Passing true makes the run return early when the integration is not
                        // switched on in the parameters.
                        service.Execute(session, true);

                    }
                    catch (Exception ex)
                    {
                        LoggerWriter.Write("Falha no agendamento de manutenções - " + ex.Message);
                    }
                    finally
                    {
                        WorkingUnit.FinalizeWork();

                        if (session != null)
                        {
                            // The login count is lowered for this run and the session is removed
                            // once it reaches zero or below; resetting session keeps the next
                            // database from touching it.
                            session.NumeroDeLogins--;
                            if (session.NumeroDeLogins <= 0) SessionController.RemoveSession(session);
                            session = null;
                        }
                    }
                }
            }
            /// <summary>
            /// Opens a work unit and transaction on the given session; the early returns below
            /// still reach the finally block.
            /// </summary>
            public void Execute(Session session, bool isScheduled)
            {
                fuelings fuelings = null;
                try
                {
                    WorkingUnit.Init(session.SessionId);
                    WorkingUnit.StartTransaction();

                    Repositorio repositorio = new Repositorio();
                    FichaDeEstoqueLockControl lockControl = new FichaDeEstoqueLockControl();
                    List<FichaDeEstoqueBO.Chave> chavesBloqueadas = null;
                    List<EventoBO> eventos = new List<EventoBO>();
                    ParametrosDeIntegracaoNuntecBO parametros = repositorio.ParametrosDeIntegracaoNuntec.ConsultaParametros();

                    // verificar se a integração está ativa antes de executá-la.
                    if (parametros == null)
                        return;
                    parametros.Repositorio = repositorio;

                    if (isScheduled && !parametros.IsIntegracaoAtiva)
                        return;

                    // The start point is one minute after the last stored fueling, e.g. a stored
                    // 10:15:30 gives 10:16:30; with none stored it is midnight thirty days back.
                    DateTime dataEHoraInicial = parametros.DataEHoraDoUltimoAbastecimento?.AddMinutes(1) ?? DateTime.Today.AddDays(-30);


                    var options = new RestClientOptions(parametros.EnderecoDoServidor)
                    {
                        Authenticator = new HttpBasicAuthenticator(parametros.NomeDoUsuario, parametros.Senha)
                    };

                    var client = new RestClient(options);
                    // Date and time go as separate query values, so 10:16:30 on a given day sends
                    // that day as created_at and 10:16:30 as created_at_time.
                    var request = new RestRequest
                    {
                        Resource = "fuelings.xml" + $"?created_at={dataEHoraInicial:yyyy-MM-dd}&created_at_time={dataEHoraInicial:HH:mm:ss}"
                    };
                    var response = client.Get(request);
                    try
                    {
                        // Null content or the "<nil-classes/>" marker becomes an empty list, so
                        // the later steps run with zero items instead of deserializing.
                        if (response.Content == null || response.Content.Contains("<nil-classes/>"))
                            fuelings = new fuelings { Itens = new System.Collections.Generic.List<fuelings.fueling>() };
                        else
                            fuelings = new XmlRestSerializer().Deserializer.Deserialize<fuelings>(response);

                        // Keeps only items strictly after the start point with a non-zero pointing
                        // amount; writing them back to Itens means the logged event and the
                        // newest-date update see the filtered list only.
                        var fuelingComValor = fuelings.Itens.Where(i => i.CreatedAt > dataEHoraInicial && i.Pointing.Amount != 0);
                        fuelings.Itens = fuelingComValor.ToList();

                        // The built records are submitted before the stock steps, which later key
                        // both the dictionary and the transaction record by each record's Id.
                        List<AbastecimentoDeCombustivelBO> abastecimentos = new AbastecimentoDeCombustivelBuilder(repositorio).Build(fuelings);
                        repositorio.AbastecimentosDeCombustiveis.IncluiAbastecimentos(abastecimentos);
                        repositorio.SubmitChanges();

                        if (abastecimentos.Any())
                        {
                            // One key per distinct storage location and stock item, e.g. three
                            // fuelings from location 5 of item 9 and one from location 6 give two
                            // keys.
                            List<FichaDeEstoqueBO.Chave> chaves = abastecimentos
                               .GroupBy(a => new { a.IdLocalDeArmazenagem, a.IdItemDeEstoque })
                               .Select(grupo => new FichaDeEstoqueBO.Chave()
                               {
                                   IdLocalDeArmazenagem = grupo.Key.IdLocalDeArmazenagem,
                                   IdItemDeEstoque = grupo.Key.IdItemDeEstoque
                               }).ToList();

                            // The earliest reference date among the records is passed with the
                            // keys to ListaFichas.
                            DateTime primeiraData = abastecimentos.Min(a => a.DataReferencia);
                            // If locking fails, the throw goes to the inner catch;
                            // chavesBloqueadas is set only after a successful lock, so that catch
                            // unlocks only what this run holds.
                            if (!lockControl.BloqueiaFichas(chaves))
                                throw new Exception("Ficha(s) de estoque em uso. Tente novamente mais tarde!");
                            chavesBloqueadas = chaves;
                            List<FichaDeEstoqueBO> fichasDeEstoque = repositorio.FichasDeEstoque.ListaFichas(chaves, primeiraData);
                            repositorio.Associa(fichasDeEstoque);

                            Dictionary<int, FichaDeEstoqueBO.Item> idsFichaItem = new Dictionary<int, FichaDeEstoqueBO.Item>();
                            foreach (AbastecimentoDeCombustivelBO abastecimento in abastecimentos)
                            {
                                // The stock item is kept by record Id for the accounting step
                                // after the lock is released; a record with no matching card
                                // leaves ficha null and the Add throws into the inner catch.
                                FichaDeEstoqueBO.Item item = abastecimento.BaixaEstoque();
                                idsFichaItem.Add(abastecimento.Id, item);
                                FichaDeEstoqueBO ficha = fichasDeEstoque.FirstOrDefault(f => f.IdLocalDeArmazenagem == abastecimento.IdLocalDeArmazenagem && f.IdItemDeEstoque == abastecimento.IdItemDeEstoque);
                                ficha.Itens.Add(item);
                            }

                            foreach (FichaDeEstoqueBO ficha in fichasDeEstoque)
                            {
                                // Events from each recalculation are only collected here and
                                // dispatched after the commit.
                                List<EventoBO> eventosEstoque = ficha.Recalcula();
                                eventos.AddRange(eventosEstoque);
                                repositorio.FichasDeEstoque.SalvaFicha(ficha);
                            }
                            repositorio.SubmitChanges();

                            // The lock covers just the stock card changes and is released before
                            // accounting.
                            lockControl.DesbloqueiaFichas(chaves);
                            chavesBloqueadas = null;

                            foreach (AbastecimentoDeCombustivelBO abastecimento in abastecimentos)
                            {
                                FichaDeEstoqueBO.Item item = idsFichaItem[abastecimento.Id];
                                // A missing consumption account id becomes 0 through
                                // GetValueOrDefault.
                                LancamentoContabilBO lancamento = abastecimento.Contabiliza(item, parametros.IdContaContabilConsumo.GetValueOrDefault(), parametros.IdCentroDeCustosConsumo);
                                repositorio.LancamentosContabeis.Salva(lancamento);
                            }
                            repositorio.SubmitChanges();
                            new TransacaoRealizadaService().Salva(session.SessionId, "ABASTECIMENTOS", "INCLUSÃO", abastecimentos.Select(a => a.Id));
                        }

                        // An event is saved on every run, holding the serialized items or "Sem
                        // dados" when nothing remained after filtering.
                        EventoNuntecBO eventoNuntec = new EventoNuntecBO
                        {
                            Dados = fuelings.Itens.Any() ? new XmlRestSerializer().Serializer.Serialize(fuelings) : "Sem dados",
                            DataEHora = DateTime.Now,
                            Origem = "fuelings",
                            Repositorio = repositorio,
                        };
                        repositorio.EventosNuntec.SalvaEvento(eventoNuntec);
                        repositorio.SubmitChanges();

                        // The stored date moves forward only to a later CreatedAt, so a run with
                        // no items keeps the previous start point.
                        var maiorFueling = fuelings.Itens.OrderByDescending(f => f.CreatedAt).FirstOrDefault();
                        if (maiorFueling != null && (parametros.DataEHoraDoUltimoAbastecimento == null || parametros.DataEHoraDoUltimoAbastecimento < maiorFueling.CreatedAt))
                            parametros.DataEHoraDoUltimoAbastecimento = maiorFueling.CreatedAt;

                        repositorio.ParametrosDeIntegracaoNuntec.SalvaParametros(parametros);
                        repositorio.SubmitChanges();
                    }
                    catch (Exception e)
                    {
                        // Rolling back discards everything this run inserted; a fresh work unit
                        // and transaction are then opened just to save an error event with the
                        // exception message, which is committed on its own, and execution
                        // continues after the catch.
                        WorkingUnit.RollbackTransaction();
                        if (chavesBloqueadas != null) lockControl.DesbloqueiaFichas(chavesBloqueadas);
                        WorkingUnit.FinalizeWork();
                        WorkingUnit.Init(session.SessionId);
                        WorkingUnit.StartTransaction();
                        EventoNuntecBO eventoNuntec = new EventoNuntecBO
                        {
                            Dados = fuelings?.Itens != null && fuelings.Itens.Any() ? new XmlRestSerializer().Serializer.Serialize(fuelings) : "Sem dados",
                            DataEHora = DateTime.Now,
                            Excecoes = e.Message,
                            Origem = "fuelings",
                            Repositorio = repositorio,
                        };
                        repositorio.EventosNuntec.SalvaEvento(eventoNuntec);
                        repositorio.SubmitChanges();
                        WorkingUnit.CommitTransaction();
                    }

                    // Commits the main transaction only when the data context still reports a
                    // transaction with a connection.
                    if (((System.Data.Linq.DataContext)WorkingUnit.GetDb())?.Transaction?.Connection != null)
                        WorkingUnit.CommitTransaction();

                    // Events are sent after the commit, addressed by the current connection's
                    // database name.
                    EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);
                }
                catch (Exception e)
                {
                    // The rethrown exception carries only the message; the static Execute catches
                    // and logs it per database.
                    WorkingUnit.RollbackTransaction();
                    throw new Exception(e.Message);
                }
                finally
                {
                    // Runs on every path, including the early returns, so the work unit opened at
                    // the start is always finalized.
                    WorkingUnit.FinalizeWork();
                }
            }


        }
    }
}
