/*
 * Runs the scheduled fleet integration over every configured database. For each database with
 * reading enabled, it opens a unit of work and a transaction and groups the orders waiting for
 * import by client. It then runs the inherited integration for each origin that has orders, saves
 * the origins' counters and commits. Readings with exceptions are mailed in one notification
 * through the e-mail account named by a parameter. A static flag stops a second call from starting
 * while one runs, and failures are written to the log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Constants;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.Compras;
using Domain.Financeiro;
using Domain.Frotas;
using Domain.interfaces;
using Domain.Vendas;
using Domain.Servicos;
using Infra.Email;
using Newtonsoft.Json;

namespace BusinessObjects.service
{
    /// <summary>
    /// Executa uma integração para todas as origens de integração disponíveis
    /// </summary>
    public class IntegracaoAgendadaFrotasService : BasicIntegracaoFrotasService
    {
        public IntegracaoAgendadaFrotasService(IRepositorio repositorio)
        {
            // Every step below, including the base class's parameter reads and saves, goes through
            // this repository.
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Varre os bancos do cliente, ignora o banco que não possuir o parâmetro de leitura ativo
        /// e integra as ordens de servico a serem importadas de cada origem.
        /// Salva as exceções encontradas
        /// Por fim, para as exceções encontradas, faz o envio do e-mail para os destinatários configurados na tabela de parâmetros do autorizador (ERP)  
        /// </summary>
        public void ExecutaIntegracao(object stateInfo)
        {
            // stateInfo is not used. A call made while another run is active returns at once.
            if (EmExecucao) return;

            EmExecucao = true;

            try
            {
                foreach (var database in AppDataContext.Parameters.DatabaseNames)
                {
                    try
                    {
                    // Each database gets its own unit of work. A database without reading enabled
                    // is closed and skipped before any transaction opens.
                    WorkingUnit.InitWithoutSession(database);
                    var leituraFrotasAtiva = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_LEITURA_ATIVA");
                    if (!leituraFrotasAtiva)
                    {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }
                    WorkingUnit.StartTransaction();

                    var origens = repositorio.OrigensDeIntegracao.ListaOrigens();
                    repositorio.Associa(origens);

                    var leiturasDeExcecao = new List<LeituraFrotasBO>();

                    var todasOrdensAImportar = repositorio.OrdensDeServicosFrotas.ListaOrdensAImportar();
                    repositorio.Associa(todasOrdensAImportar);
                    var ordensPorCliente = todasOrdensAImportar.ToLookup(o => o.IdCliente);

                    foreach (var origem in origens)
                    {
                        // An origin with no waiting orders for its client is skipped, and its
                        // counters stay as they are.
                        if (!ordensPorCliente.Contains(origem.IdCliente)) continue;
                        //Como o banco de dados pode conter ordens de serviço do mesmo cliente com seq menor que o informado na origem 
                        //(mesmo uq na tabela de ordens de serviço), considera o maior número de sequencia.
                        var ordensDesteCliente = ordensPorCliente[origem.IdCliente].ToList();
                        // Counters only move upward: an origin at 40 with orders up to 45 gets 45,
                        // while orders up to 30 leave it at 40.
                        origem.NumeroDeOrdensDeServico = Math.Max(ordensDesteCliente.Max(o => o.Sequencia), origem.NumeroDeOrdensDeServico);
                        origem.NumeroDeOrcamentos = Math.Max(ordensDesteCliente.Max(o => o.SequenciaDeOrcamento), origem.NumeroDeOrcamentos);
                        try
                        {
                            // A failing origin is logged and the loop goes on with the next one.
                            // Only readings with at least one exception are kept for notification.
                            var leitura = integraOrigem(origem, ordensDesteCliente);      
                            if(leitura != null && leitura.Excecoes.Any()) leiturasDeExcecao.Add(leitura);
                        }
                        catch (Exception ex)
                        {
                            LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na integração frotas - {ex.Message}");
                        }

                    }

                    // All origins are saved, and notification may run, before the transaction is
                    // committed.
                    repositorio.OrigensDeIntegracao.SalvaOrigens(origens);
                    repositorio.SubmitChanges();
                    if (new ParametroDeSistemaRepository().ValorDeParametroAsBool("DORNEVO_NOTIFICACAO_ATIVA") && leiturasDeExcecao.Any()) notificaUsuarios(leiturasDeExcecao);

                    WorkingUnit.CommitTransaction();
                    WorkingUnit.FinalizeWork();
                    }
                    catch (Exception ex)
                    {
                        // A failure in one database is logged and its unit of work is closed
                        // without a commit; the next database still runs.
                        LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na integração frotas - {ex.Message}");
                        WorkingUnit.FinalizeWork();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Falha na integração frotas - {ex.Message}");
            }
            finally
            {
                // The flag is cleared even after a failure, and a transaction still open on the
                // current context is rolled back.
                EmExecucao = false;
                var context = WorkingUnit.GetDb();
                if (context?.Transaction != null && context.Transaction.Connection != null)
                    context.Transaction.Rollback();
            }
        }

        private void notificaUsuarios(IEnumerable<LeituraFrotasBO> leituras)
        {
            var idConta = new ParametroDeSistemaRepository().ValorDeParametroAsInt("DORNEVO_ID_CONTA_DE_EMAIL");
            var conta = new ContaDeEmailDAO().Consulta(idConta);
            // A missing account only logs and skips the mailing; the database's integration is
            // still committed.
            if (conta == null)
            {
                LoggerWriter.Write($"{DateTime.Now:dd/MM/yyyy HH:mm}: Conta de email não encontrada");
                return;
            }
            var emailsANotificar = new ParametroDeSistemaRepository().ValorDeParametro("DORNEVO_EMAILS_A_NOTIFICAR");

            //Transforma a leitura em notificação
            var notificacao = new NotificacaoDeExcecaoFrotasFactory().CriaNotificacao(emailsANotificar, leituras);
            try
            {
                //Transforma a notificação em email
                var emailParams = criaEmailDeNotificacao(conta, notificacao);
                var emailSender = new EmailSender();
                emailSender.Send(emailParams, null);
            }
            catch (Exception ex)
            {
                // Send failures go to the notification log and do not reach ExecutaIntegracao.
                new LogNotificacaoDAO().IncluiLog("Falha ao enviar notificação: " + ex.Message);
            }
        }

        private ParametrosParaEMail criaEmailDeNotificacao(ContaDeEmailEntity conta, NotificacaoDeExcecaoDTO notificacao)
        {
            var emailParams = new ParametrosParaEMail();

            emailParams.Host = conta.ServidorSMTP;
            emailParams.Porta = conta.Porta;
            emailParams.NomeDoUsuario = conta.Usuario;
            emailParams.Senha = conta.Senha;
            emailParams.IsSslHabilitado = conta.IsSslHabilitado;
            // The account's user name also serves as the sender address.
            emailParams.Remetente = conta.Usuario;
            // Recipients are split on ';', so two addresses joined by ';' give two recipients.
            emailParams.Destinatarios = notificacao.Destinatarios.Split(';').ToList();
            emailParams.EmailsParaResposta = conta.EmailParaResposta;
            emailParams.Assunto = notificacao.Assunto;
            emailParams.Texto = notificacao.Texto;
            emailParams.Token = conta.Token;

            return emailParams;
        }

    }
}
