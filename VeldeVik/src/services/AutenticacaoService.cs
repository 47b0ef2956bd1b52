/*
 * Authenticates users against a named database and manages their server-side sessions. Each
 * operation runs inside a WorkingUnit transaction that is started, then committed or rolled back,
 * then finalized. Logins reuse a per-user session and count the logins on it, while the
 * client-application path always forces a fresh session. Logging off removes a session only when
 * its count reaches zero, except in the client variant, which removes it outright.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.dto;
using System;
using System.Collections.Generic;

namespace VeldeVik.services
{
    public class AutenticacaoService : IAutenticacaoService
	{
		public string ConsultaVersaoDoServico()
		{
			var versao = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim();

			return versao;
		}

		public Session Autentica(CredenciaisDeUsuario credenciais, bool forcarNovaSessao)
		{
			try
			{
				WorkingUnit.InitWithoutSession(credenciais.NomeDoBancoDeDados);
                WorkingUnit.StartTransaction();

				var licensaController = new LicencaController();
				licensaController.Valida();        

				var repositorio = new Repositorio();
				var usuario = repositorio.Usuarios.ConsultaUsuario(credenciais.NomeDoUsuario, credenciais.SenhaDoUsuario);

				// A missing user and an Id of 0 are both treated as not found; this case and the
				// inactive case log different reasons but throw the same message.
				if (usuario == null || usuario.Id == 0)
				{
                    var transService = new TransacaoRealizadaService();
                    transService.Salva(credenciais, "LOGIN", "LOGIN", "Acesso negado. Nome e/ou senha incorretos!");

                    throw new Exception("Acesso negado!");

				}

                if (!usuario.Ativo)
                {
                    var transService = new TransacaoRealizadaService();
                    transService.Salva(credenciais, "LOGIN", "LOGIN,", "Acesso negado. Usuário inativo!");

                    throw new Exception("Acesso negado!");
                }

				usuario.Repositorio = repositorio;

				// Sessions are keyed by database and user Id, so a repeat login reuses the session
				// unless forcarNovaSessao replaces it.
				var session = SessionController.GetSession(credenciais.NomeDoBancoDeDados, usuario.Id);
				if (session == null) 
					session = SessionController.CreateSession(credenciais.NomeDoBancoDeDados, usuario, credenciais);
				else
					if (forcarNovaSessao)
					{
						SessionController.RemoveSession(session);
						session = SessionController.CreateSession(credenciais.NomeDoBancoDeDados, usuario, credenciais);
					}

				// E.g. two logins sharing a session give 2; EncerraSessao's first logoff leaves 1
				// and keeps the session.
				session.NumeroDeLogins += 1;

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(session.SessionId, "LOGIN", "LOGIN");

                WorkingUnit.CommitTransaction();
                return session;
			}
			catch (Exception)
			{
				var db = WorkingUnit.GetDb();
				if (db != null && db.Transaction != null)
					WorkingUnit.CommitTransaction();
				throw;
			}
			finally
			{
				// The database may be null if InitWithoutSession failed, so finalizing is skipped
				// then.
				if (WorkingUnit.GetDb() != null)
					WorkingUnit.FinalizeWork();
			}
		}


		public string AutenticaAplicacaoCliente(CredenciaisDeUsuario credenciais)
		{
			credenciais.Valida();
			// The password is trimmed, lower-cased and MD5-hashed, so " Abc" and "abc" yield the
			// same hash.
			credenciais.NomeDoUsuario = credenciais.NomeDoUsuario.ToUpper();
			credenciais.SenhaDoUsuario = CryptografyProvider.asMD5(credenciais.SenhaDoUsuario.Trim().ToLower());

			// Passing true removes any existing session for this user and creates a new one.
			var session = Autentica(credenciais, true);

			return session.SessionId;
		}
		public void EncerraSessao(string sessionId, List<DataTransfer.DTO.PreferenciaDeUsuarioDTO> preferenciasDoUsuario)
		{
			// Validation runs outside the try, so an invalid id throws before any transaction
			// exists.
			SessionController.ValidateSession(sessionId);
			try
			{
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				var usuarioId = SessionController.GetSession(sessionId).Usuario.Id;
				var preferenciaDeUsuarioRepository = new PreferenciaDeUsuarioRepository();
				preferenciaDeUsuarioRepository.SalvaPreferencias(preferenciasDoUsuario, usuarioId);

				var session = SessionController.GetSession(sessionId);
				if (session != null)
				{
					session.NumeroDeLogins -= 1;
                    var transacaoService = new TransacaoRealizadaService();
                    transacaoService.Salva(session.SessionId, "LOGIN", "LOGOFF");

					// Removal waits until every login sharing the session has logged off.
					if (session.NumeroDeLogins <= 0)
						SessionController.RemoveSession(session);
				}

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

		public void EncerraSessaoDeAplicacaoCliente(string sessionId)
		{
			try
			{
				// Null or whitespace-only ids are rejected before any session or database work.
				if (sessionId == null || sessionId.Trim().Length == 0)
					throw new Exception("Chave de sessão inválida");

				SessionController.ValidateSession(sessionId);
				WorkingUnit.Init(sessionId);
				WorkingUnit.StartTransaction();

				var session = SessionController.GetSession(sessionId);
				if (session != null)
				{
                    var transacaoService = new TransacaoRealizadaService();
                    transacaoService.Salva(session.SessionId, "LOGIN", "LOGOFF");

					// Unlike EncerraSessao, the session is removed regardless of its login count.
					SessionController.RemoveSession(session);
				}

				WorkingUnit.CommitTransaction();
			}
			catch (Exception)
			{
				// Validation or Init may throw before a database exists, hence the null check
				// before rolling back.
				if (WorkingUnit.GetDb() != null)
					WorkingUnit.RollbackTransaction();
				throw;
			}
			finally
			{
				if (WorkingUnit.GetDb() != null)
					WorkingUnit.FinalizeWork();
			}
		}	

		public void ExecutaTestes()
		{
		}
	}
}
