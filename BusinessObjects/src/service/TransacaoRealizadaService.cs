/*
 * Records audit entries for operations done in the application. Every Salva overload builds one or
 * more TransacaoRealizadaDTO through TransacaoRealizadaFactory and stores them with
 * TransacaoRealizadaRepository. The overloads differ in who is recorded (a session looked up by
 * id, user credentials, a user loaded by id, or the fixed name SISTEMA) and in whether one or
 * several origin ids are logged. Most of them dereference the current WorkingUnit context to get
 * the time elapsed since its InicioDaConexao, so they need a context to be active.
 */
using System;
using System.Collections.Generic;
using DataAccess.Context;
using DataAccess.Repository;
using Domain.Administracao;
using Domain.dto;
using DataTransfer.DTO;
using Domain.entity;

namespace BusinessObjects.service
{
    public class TransacaoRealizadaService
    {
        /// <summary>
        /// Elapsed time runs from the context's InicioDaConexao to now; a connection begun 2.5 s
        /// earlier gives 00:00:02.5.
        /// </summary>
        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao)
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);
            
            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                session, nomeDaTela, nomeDaTransacao, tempoDecorrido
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao, string descricao)
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);

            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                session, nomeDaTela, nomeDaTransacao, tempoDecorrido, descricao
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        /// <summary>
        /// Here the factory takes idOrigem before the elapsed time, unlike the descricao overload
        /// above.
        /// </summary>
        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao, int idOrigem)
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);

            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                session, nomeDaTela, nomeDaTransacao, idOrigem, tempoDecorrido
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao, int idOrigem, string descricao)
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);
            
            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                session, nomeDaTela, nomeDaTransacao, idOrigem, tempoDecorrido, descricao
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        /// <summary>
        /// Delegates with a null descricao.
        /// </summary>
        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao, IEnumerable<int> idsOrigens)
        {
            Salva(sessionId, nomeDaTela, nomeDaTransacao, idsOrigens, null);
        }


        /// <summary>
        /// One session lookup and one elapsed time are shared by every record in the batch. The
        /// list is saved in a single repository call, and an empty idsOrigens gives an empty list.
        /// </summary>
        public void Salva(string sessionId, string nomeDaTela, string nomeDaTransacao, IEnumerable<int> idsOrigens, string descricao)
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);

            var registros = new List<TransacaoRealizadaDTO>();
            var factory = new TransacaoRealizadaFactory();
            foreach (var idOrigem in idsOrigens)
            {
                var transacaoRealizada = factory.Cria(
                    session, nomeDaTela, nomeDaTransacao, idOrigem, tempoDecorrido, descricao
                );
                registros.Add(transacaoRealizada);
            }

            new TransacaoRealizadaRepository().Salva(registros);
        }


        /// <summary>
        /// Needs no session. If no WorkingUnit context exists, both operands are now and the
        /// elapsed time is about zero.
        /// </summary>
        public void Salva(CredenciaisDeUsuario credenciais, string nomeDaTela, string nomeDaTransacao, string descricao)
        {
            var tempoDecorrido = DateTime.Now.Subtract(
                WorkingUnit.GetDb() == null ? DateTime.Now : WorkingUnit.GetDb().InicioDaConexao
            );
            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                credenciais, nomeDaTela, nomeDaTransacao, tempoDecorrido, descricao
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        /// <summary>
        /// Logs one record per entity, using its Id as the origin id and no description.
        /// </summary>
        public void Salva<T>(string sessionId, string nomeDaTela, string nomeDaTransacao, List<T> entities) where T : BasicEntity
        {
            var context = WorkingUnit.GetDb();

            Session session = SessionController.GetSession(sessionId);

            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);

            var registros = new List<TransacaoRealizadaDTO>();
            var factory = new TransacaoRealizadaFactory();
            foreach (var entidade in entities)
            {
                var transacaoRealizada = factory.Cria(
                    session, nomeDaTela, nomeDaTransacao, entidade.Id, tempoDecorrido, null
                );
                registros.Add(transacaoRealizada);
            }

            new TransacaoRealizadaRepository().Salva(registros);
        }


        /// <summary>
        /// Returns without recording anything when no user has that id; otherwise the user's Nome
        /// is recorded and no elapsed time is passed.
        /// </summary>
        public void Salva(int idUsuario, string nomeDaTela, string nomeDaTransacao, int idOrigem, string descricao)
        {
            var usuario = new UsuarioRepository().Consulta(idUsuario);
            if (usuario == null) return;
            var transacaoRealizada = new TransacaoRealizadaFactory().Cria(
                usuario.Nome, nomeDaTela, nomeDaTransacao, idOrigem, descricao
            );
            new TransacaoRealizadaRepository().Salva(transacaoRealizada);
        }


        /// <summary>
        /// Each id goes through the single-id overload, so the user is queried and a record is
        /// saved once per id rather than in one batch.
        /// </summary>
        public void Salva(int idUsuario, string nomeDaTela, string nomeDaTransacao, IEnumerable<int> idsOrigens, string descricao)
        {
            foreach (var idOrigem in idsOrigens)
            {
                Salva(idUsuario, nomeDaTela, nomeDaTransacao, idOrigem, descricao);
            }
        }


        public void Salva(string nomeDaTela, string nomeDaTransacao, IEnumerable<int> idsOrigens)
        {
            Salva(nomeDaTela, nomeDaTransacao, idsOrigens, null);
        }


        /// <summary>
        /// Records the fixed user name SISTEMA and otherwise follows the session batch overload,
        /// with one elapsed time shared across all records.
        /// </summary>
        public void Salva(string nomeDaTela, string nomeDaTransacao, IEnumerable<int> idsOrigens, string descricao)
        {
            var context = WorkingUnit.GetDb();
            TimeSpan tempoDecorrido = DateTime.Now.Subtract(context.InicioDaConexao);

            var registros = new List<TransacaoRealizadaDTO>();
            var factory = new TransacaoRealizadaFactory();
            foreach (var idOrigem in idsOrigens)
            {
                var transacaoRealizada = factory.Cria(
                    "SISTEMA", nomeDaTela, nomeDaTransacao, idOrigem, tempoDecorrido, descricao
                );
                registros.Add(transacaoRealizada);
            }

            new TransacaoRealizadaRepository().Salva(registros);
        }
    }
}
