/*
 * Exposes the purchasing web operations as methods that take a session id plus either URL string
 * arguments or a JSON request body. The areas covered are fleet service orders, purchase
 * requisitions and orders, NFe summaries and events, incoming invoices, freight, service
 * measurements, transport documents and quotation maps. Read operations deserialize a filter or
 * convert the string arguments, pass them to a Reader, and return its result serialized as JSON in
 * ApiResponseDTO.Dados. Most write operations build a Repositorio, load or create business
 * objects, apply the request, call SubmitChanges, record an audit entry through
 * TransacaoRealizadaService and commit. WorkingUnit.Init opens each call and
 * WorkingUnit.FinalizeWork closes it, and a failure becomes an unsuccessful response carrying the
 * exception message.
 */
using BusinessObjects.service;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using DataTransfer.Requests;
using Domain;
using Domain.Administracao;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.Financeiro;
using Domain.Frotas;
using Domain.Vendas;
using Infra;
using Infra.Email;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using WebDocumentos;

namespace VeldeVik.services
{
	/// <summary>
	/// Operations are independent and the class holds no fields. State between calls lives in the
	/// session and the database, reached through SessionController, WorkingUnit and a new
	/// Repositorio per call. SessionController.ValidateSession runs before the try block in each
	/// method, so an invalid session reaches the caller as an exception rather than as an
	/// ApiResponseDTO with IsSucesso false.
	/// </summary>
	public class ComprasAPIService : IComprasAPIService
    {
        /// <summary>
        /// Reads the whole request body as a JSON FiltroDeOrdensDeServicosFrotasDTO and returns the
        /// orders the reader finds for it. No transaction is started and nothing is written. A
        /// malformed body makes JsonConvert throw, and the catch turns that into a failure
        /// response.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicosFrotas(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                // Init sits inside the try, after validation, so the FinalizeWork call in finally
                // runs even when Init itself throws.
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                FiltroDeOrdensDeServicosFrotasDTO filtro = JsonConvert.DeserializeObject<FiltroDeOrdensDeServicosFrotasDTO>(body);
                OrdensDeServicosFrotasDTO ordens = new OrdensDeServicosFrotasReader().ListaOrdens(filtro);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                // Errors go back in the payload with IsSucesso false, not as an HTTP error; only
                // the NFe operations further down also change the status code.
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                // FinalizeWork runs on both the success and the failure path, after the return
                // value has been built.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks each fleet service order in the JSON id list as invoiced by the session's user.
        /// For each order it saves the order, the integration event and the one or two billable
        /// records that AtribuiSituacaoFaturada returns. The whole batch shares one transaction, so
        /// a failing order rolls back the orders processed before it.
        /// </summary>
        public ApiResponseDTO AtribuiSituacaoFaturadaAOrdensDeServicosFrotas(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                Session sessao = SessionController.GetSession(sessionId);
                int idUsuario = sessao.Usuario.Id;
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<OrdemDeServicoFrotasBO> ordens = repositorio.OrdensDeServicosFrotas.ListaOrdensIdentificadas(ids);
                // Guards against unknown ids. For ids [4, 9, 12] where only 4 and 9 are found, 2
                // differs from 3 and the batch fails before any order is changed.
                if (ordens.Count != ids.Count) throw new Exception("Uma ou mais ordens não foram encontradas!");
                List<EventoDeIntegracaoFrotasBO> eventos = new List<EventoDeIntegracaoFrotasBO>();
                foreach (OrdemDeServicoFrotasBO ordem in ordens)
                {
                    // The order gets the shared repository before AtribuiSituacaoFaturada runs, so
                    // it works against the same Repositorio instance that is submitted below.
                    ordem.Repositorio = repositorio;
                    OrdemDeServicoFrotasBO.ResultadoDeAtribuicaoDeSituacaoFaturada resultado = ordem.AtribuiSituacaoFaturada(idUsuario);
                    repositorio.OrdensDeServicosFrotas.SalvaOrdem(ordem);
                    repositorio.EventosDeIntegracaoFrotas.SalvaEvento(resultado.Evento);
                    repositorio.Faturaveis.Salva(resultado.FaturavelPrincipal);
                    // The rebate billable is optional; only the principal billable is saved
                    // unconditionally.
                    if (resultado.FaturavelDoRebate != null) repositorio.Faturaveis.Salva(resultado.FaturavelDoRebate);
                    // Events are collected here so they can be handed on together once the
                    // transaction has committed.
                    eventos.Add(resultado.Evento);
                }
                // A single SubmitChanges covers the whole batch, after every order, event and
                // billable has been handed to the repository.
                repositorio.SubmitChanges();
                // One audit entry lists all requested ids at once, with the new situation as its
                // text.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO FROTAS", "ALTERAÇÃO DE SITUAÇÃO", ids.ToArray(), "Situação <Faturada>");
                WorkingUnit.CommitTransaction();
                // IncluiEventos runs only after CommitTransaction has returned, so the integration
                // receives events only for orders whose invoiced status was committed.
                IntegracaoOSFrotasService.IncluiEventos(eventos);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds notification emails for the fleet service orders in the JSON id list and sends
        /// them through NotificacaoDeOrdemDeServicoFrotasService. That service shares this call's
        /// Repositorio. The audit entry and the commit are reached only if EnviaNotificacoes
        /// returns without throwing.
        /// </summary>
        public ApiResponseDTO EnviaEmailsDeNotificacaoDeOrdensDeServicosFrotas(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                NotificacaoDeOrdemDeServicoFrotasService notificacaoService = new NotificacaoDeOrdemDeServicoFrotasService(repositorio);
                List<NotificacaoDeOrdemDeServicoJMKDTO> notificacoes = notificacaoService.GeraNotificacoes(ids);
                notificacaoService.EnviaNotificacoes(notificacoes);
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO FROTAS", "NOTIFICAÇÃO POR E-MAIL", ids.ToArray());
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the purchase requisitions that match a JSON FiltroDeRequisicoesDeComprasDTO read
        /// from the body.
        /// </summary>
        public ApiResponseDTO ListaRequisicoesDeCompras(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                FiltroDeRequisicoesDeComprasDTO filtro = JsonConvert.DeserializeObject<FiltroDeRequisicoesDeComprasDTO>(body);
                RequisicoesDeComprasDTO requisicoes = new RequisicoesDeComprasReader().ListaRequisicoes(filtro);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicoes)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the open requisitions of one company. idEmpresa arrives as a URL string and is
        /// converted with ToInt before the reader call; any exception from the conversion or from
        /// the reader becomes the response message.
        /// </summary>
        public ApiResponseDTO ListaRequisicoesDeComprasEmAberto(string sessionId, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                List<RequisicaoDeCompraDTO> requisicoes = new RequisicaoDeCompraReader().ListaRequisicoesEmAberto(idEmpresa.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicoes)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes no argument besides the session and returns the result of
        /// RequisicoesDeComprasProxyReader.ListaRequisicoesSemMapa as JSON.
        /// </summary>
        public ApiResponseDTO ListaRequisicoesDeComprasSemMapa(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                RequisicoesDeComprasProxyDTO requisicoes = new RequisicoesDeComprasProxyReader().ListaRequisicoesSemMapa();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicoes)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one requisition by numeric id. If the reader returns null, the result serializes
        /// as the JSON text null and IsSucesso is still true.
        /// </summary>
        public ApiResponseDTO ConsultaRequisicaoDeCompra(string sessionId, string idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                RequisicaoDeCompraDTO requisicao = new RequisicaoDeCompraReader().ConsultaRequisicao(idRequisicao.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicao)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns a stored version of a requisition, addressed by requisition id and version
        /// number. SalvaRequisicaoDeCompra creates these versions with GeraVersao each time it
        /// saves successfully.
        /// </summary>
        public ApiResponseDTO ConsultaVersaoDeRequisicaoDeCompra(string sessionId, string idRequisicao, string numeroDaVersao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                RequisicaoDeCompraDTO requisicao = new VersaoDeRequisicaoDeCompraReader().ConsultaVersaoDeRequisicao(idRequisicao.ToInt(), numeroDaVersao.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicao)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Closes purchasing on each requisition in the JSON id list within one transaction. Every
        /// id must resolve to a stored requisition, or nothing changes.
        /// </summary>
        public ApiResponseDTO AtribuiSituacaoDeCompraEncerradaEmRequisicoes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<RequisicaoDeCompraBO> requisicoes = repositorio.RequisicoesDeCompras.ListaRequisicoes(ids);
                if (requisicoes.Count != ids.Count) throw new Exception("Requisição não encontrada!");
                // In this batch form the list goes to repositorio.Associa before any situation
                // changes. The single-object operations in this class set Repositorio on the
                // object instead.
                repositorio.Associa(requisicoes);
                foreach (RequisicaoDeCompraBO requisicao in requisicoes)
                {
                    requisicao.AtribuiSituacaoDeCompraEncerrada();
                }
                // Saving and submitting happen once for the whole batch, so an exception from any
                // requisition leaves all of them unchanged after the rollback.
                repositorio.RequisicoesDeCompras.SalvaRequisicoes(requisicoes);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "ALTERAÇÃO DE SITUAÇÃO", ids, "Compra encerrada");
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reverses the closed-purchase situation on each listed requisition. It uses the same
        /// check that every id must exist, the same single submit, and its own audit text.
        /// </summary>
        public ApiResponseDTO DesfazSituacaoDeCompraEncerradaEmRequisicoes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<RequisicaoDeCompraBO> requisicoes = repositorio.RequisicoesDeCompras.ListaRequisicoes(ids);
                if (requisicoes.Count != ids.Count) throw new Exception("Requisição não encontrada!");
                repositorio.Associa(requisicoes);
                foreach (RequisicaoDeCompraBO requisicao in requisicoes)
                {
                    requisicao.DesfazSituacaoDeCompraEncerrada();
                }
                repositorio.RequisicoesDeCompras.SalvaRequisicoes(requisicoes);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "ALTERAÇÃO DE SITUAÇÃO", ids, "Desfez compra encerrada");
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Creates or updates a purchase requisition from a JSON RequisicaoDeCompraDTO, stores a
        /// new version of it and returns its Identificador. Id 0 means inclusion: a new object is
        /// created with a fresh Guid in Uid. Any other Id must match a stored requisition, or the
        /// call fails with "Requisição não encontrada!".
        /// </summary>
        public ApiResponseDTO SalvaRequisicaoDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                RequisicaoDeCompraDTO compraDto = JsonConvert.DeserializeObject<RequisicaoDeCompraDTO>(body);
                RequisicaoDeCompraBO compra = compraDto.Id != 0 ? repositorio.RequisicoesDeCompras.ConsultaRequisicao(compraDto.Id) : new RequisicaoDeCompraBO() { Uid = Guid.NewGuid() };
                if (compra == null) throw new Exception("Requisição não encontrada!");
                compra.Repositorio = repositorio;
                compra.Atualiza(compraDto);
                repositorio.RequisicoesDeCompras.SalvaRequisicao(compra);
                // The requisition is submitted before GeraVersao is called and before compra.Id is
                // used in the audit entries.
                repositorio.SubmitChanges();
                VersaoDeRequisicaoDeCompraBO versao = compra.GeraVersao();
                repositorio.VersoesDeRequisicoesDeCompras.SalvaVersao(versao);
                // A second SubmitChanges stores the version that was generated from the
                // requisition saved just above.
                repositorio.SubmitChanges();
                // isInclusao is taken from the request's Id rather than the object's, so it still
                // reports an inclusion after the new requisition has been stored.
                bool isInclusao = compraDto.Id == 0;
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", isInclusao ? "INCLUSÃO" : "ALTERAÇÃO", compra.Id, string.Format("Versão: {0}", versao.NumeroDaVersao));
                // An extra APROVAÇÃO entry is written only when a newly included requisition is
                // already approved after Atualiza. An edit that leaves a requisition approved is
                // logged only as ALTERAÇÃO. Both entries carry the version number, for example
                // "Versão: 3".
                if (isInclusao && compra.IsAprovada) new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "APROVAÇÃO", compra.Id, string.Format("Versão: {0}", versao.NumeroDaVersao));
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(compra.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Asks the chosen users to approve one requisition by email. If the requisition is still
        /// waiting for action, its situation first moves to "Aguardando aprovação" and is
        /// submitted. Otherwise it is left as it is, and the emails are generated and sent anyway.
        /// </summary>
        public ApiResponseDTO SolicitaAprovacaoDeRequisicaoDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                SolicitacaoDeAprovacaoDeRequisicaoDeCompraDTO parametros = JsonConvert.DeserializeObject<SolicitacaoDeAprovacaoDeRequisicaoDeCompraDTO>(body);
                RequisicaoDeCompraBO ordem = repositorio.RequisicoesDeCompras.ConsultaRequisicao(parametros.IdRequisicao);
                if (ordem == null) throw new Exception("Requisição não encontrada!");
                ordem.Repositorio = repositorio;
                if (ordem.IsAguardandoProvidencias)
                {
                    ordem.SituacaoDaRequisicao = "Aguardando aprovação";
                    repositorio.RequisicoesDeCompras.SalvaRequisicao(ordem);
                    repositorio.SubmitChanges();
                }
                // GeraSolicitacoesDeAprovacao builds mail parameter sets from the destination user
                // ids. Each set is sent before the commit, and the audit text lists the recipients
                // of all the messages together.
                List<ParametrosParaEMail> parametrosParaEMail = ordem.GeraSolicitacoesDeAprovacao(parametros.IdsUsuariosDeDestino);
                foreach (var p in parametrosParaEMail)
                {
                    new EmailSender().Send(p);
                }
                List<string> destinatarios = new List<string>();
                // Recipients are flattened across messages: two messages to [a, b] and to [c] give
                // the list [a, b, c] for the audit text.
                foreach (var p in parametrosParaEMail) { destinatarios.AddRange(p.Destinatarios); }
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "SOLICITAÇÃO DE APROVAÇÃO", parametros.IdRequisicao, destinatarios.ToSeparatedString());
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Approves each requisition in the JSON id list and saves them all with one submit. An id
        /// with no stored requisition produces no error here, and the audit entry lists the ids as
        /// they were received.
        /// </summary>
        public ApiResponseDTO AprovaDeRequisicoesDeCompras(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<RequisicaoDeCompraBO> compras = repositorio.RequisicoesDeCompras.ListaRequisicoes(ids);
                foreach (RequisicaoDeCompraBO compra in compras)
                {
                    compra.Aprova();
                    repositorio.RequisicoesDeCompras.SalvaRequisicao(compra);
                }
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "APROVAÇÃO", ids);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one purchase order by numeric id as JSON.
        /// </summary>
        public ApiResponseDTO ConsultaOrdemDeCompra(string sessionId, string idOrdem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                OrdemDeCompraDTO ordem = new OrdemDeCompraReader().ConsultaOrdem(idOrdem.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordem)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the company's latest purchase order, as chosen by
        /// OrdemDeCompraReader.ConsultaUltimaOrdem.
        /// </summary>
        public ApiResponseDTO ConsultaUltimaOrdemDeCompraDaEmpresa(string sessionId, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                OrdemDeCompraDTO ordem = new OrdemDeCompraReader().ConsultaUltimaOrdem(idEmpresa.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordem)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Both dates must convert. When ToDateTime yields null, .Value throws
        /// InvalidOperationException, and the client receives that exception's message.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeComprasDoPeriodo(string sessionId, string dataInicial, string dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                OrdensDeComprasDTO ordens = new OrdensDeComprasReader().ListaOrdens(dataInicial.ToDateTime().Value, dataFinal.ToDateTime().Value);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes only the session and returns the reader's ListaOrdensDeComprasDeServicosAgricolas
        /// result.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeComprasDeServicosAgricolas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                OrdensDeComprasDTO ordens = new OrdensDeComprasReader().ListaOrdensDeComprasDeServicosAgricolas();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Passes the supplier id to the int overload of OrdensDeComprasReader.ListaOrdens and
        /// returns the OrdensDeComprasDTO it builds.
        /// </summary>
        public ApiResponseDTO ListaItensDeOrdensDeComprasDoFornecedor(string sessionId, string idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                OrdensDeComprasDTO ordens = new OrdensDeComprasReader().ListaOrdens(idFornecedor.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The search option and its argument are passed on as unconverted strings;
        /// OrdemDeCompraFrotasReader.ListaOrdensAVincular decides how to interpret them.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeComprasFrotasAVincular(string sessionId, string opcaoDeBusca, string argumentoBusca)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                List<OrdemDeCompraFrotasDTO> ordens = new OrdemDeCompraFrotasReader().ListaOrdensAVincular(opcaoDeBusca, argumentoBusca);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The supplier id is required and goes through ToInt. The company id goes through
        /// ToNulableInt, so the reader can receive null for it.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeCompraComSaldoAReceber(string sessionId, string idFornecedor, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                List<OrdemDeCompraComSaldoAReceberDTO> ordens = new OrdemDeCompraComSaldoAReceberReader().ListaOrdens(idFornecedor.ToInt(), idEmpresa.ToNulableInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Uses the same pattern with two optional filters: the stock item and the company arrive
        /// as nullable ints, and the supplier as a required int.
        /// </summary>
        public ApiResponseDTO ListaItensDeOrdensDeComprasComSaldoAReceber(string sessionId, string idFornecedor, string idItemDeEstoque, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                int fornecedor = idFornecedor.ToInt();
                int? itemDeEstoque = idItemDeEstoque.ToNulableInt();
                int? empresa = idEmpresa.ToNulableInt();
                ItensDeOrdensDeCompraAVincularDTO itens = new ItensDeOrdensDeCompraAVincularReader().Lista(fornecedor, itemDeEstoque, empresa);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(itens)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a purchase order from a JSON OrdemDeCompraDTO in one transaction. It
        /// applies the DTO, pushes changed requested quantities back into the linked requisitions,
        /// approves the order or checks the approval limit, and saves. It then runs post-save
        /// validation and keeps the foreign-currency document in step. IdOrdem 0 creates a new
        /// order with a fresh Guid, and the response carries the order's Identificador.
        /// </summary>
        public ApiResponseDTO SalvaOrdemDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // The session user is loaded up front because both the approval of a new order and
                // the limit check below need it.
                UsuarioBO usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                OrdemDeCompraDTO ordemDto = JsonConvert.DeserializeObject<OrdemDeCompraDTO>(body);
                OrdemDeCompraBO ordem = ordemDto.IdOrdem != 0 ? repositorio.OrdensDeCompras.Consulta(ordemDto.IdOrdem) : new OrdemDeCompraBO() { Uid = Guid.NewGuid() };
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;
                ordem.Atualiza(ordemDto);
                // Keyed by requisition id, so a requisition with several changed items is saved
                // and audited only once.
                Dictionary<int, RequisicaoDeCompraBO> requisicoesParaAtualizar = new Dictionary<int, RequisicaoDeCompraBO>();
                // For each origin of each DTO item, every requisition linked to the order is
                // scanned for the item the origin points to. A requested quantity that differs is
                // overwritten with the origin's value. For example, if the origin for requisition
                // item 7 says 5 and item 7 holds 4, item 7 becomes 5 and its requisition is
                // queued. An origin that already matches queues nothing.
                foreach (var itemDeOrdemDeCompraDto in ordemDto.Itens)
                {
                    foreach (var origem in itemDeOrdemDeCompraDto.Origens)
                    {
                        foreach (var requisicao in ordem.Requisicoes)
                        {
                            foreach (var itemRequisitado in requisicao.Itens.Where(i => i.Id == origem.IdItemDeRequisicao))
                            {
                                if (itemRequisitado.Quantidade != origem.QuantidadeRequisitada)
                                {
                                    itemRequisitado.Quantidade = origem.QuantidadeRequisitada;
                                    if (!requisicoesParaAtualizar.ContainsKey(requisicao.Id)) requisicoesParaAtualizar.Add(requisicao.Id, requisicao);
                                }
                            }
                        }
                    }
                }
                if (requisicoesParaAtualizar.Any()) repositorio.RequisicoesDeCompras.SalvaRequisicoes(requisicoesParaAtualizar.Values);
                // A new order that comes out of Atualiza already approved is approved in the
                // session user's name. For an existing approved order that is subject to approval
                // limits, the user's ValorAlcadaCompras must be at least
                // ValorLiquidoEmMoedaCorrente. A limit of 10,000.00 against a net value of
                // 12,500.00 throws "Alçada insuficiente!" and the whole save is rolled back; equal
                // values pass.
                if (ordem.Id == 0 && ordem.IsAprovada) ordem.Aprova(usuarioDaSessao);
                else if (ordem.IsAprovada && ordem.IsAprovacaoPorAlcada && (usuarioDaSessao.ValorAlcadaCompras < ordem.ValorLiquidoEmMoedaCorrente))
                    throw new Exception("Alçada insuficiente!");
                repositorio.OrdensDeCompras.Salva(ordem);
                repositorio.SubmitChanges();
                // Empenho validation runs only for companies that control purchases this way, and
                // only after SubmitChanges. If it throws, the catch rolls the transaction back.
                if (ordem.Empresa.ControlarComprasPorEmpenho) ordem.ValidaEmpenho();
                // When IdMoeda is above 1 and a foreign-currency document is present, the document
                // is linked to ordem.Id, read only after the submit above, and then stored.
                if (ordem.IdMoeda > 1 && ordem.DocumentoEmMoedaEstrangeira != null)
                {
                    ordem.DocumentoEmMoedaEstrangeira.IdDocumento = ordem.Id;
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(ordem.DocumentoEmMoedaEstrangeira);
                    repositorio.SubmitChanges();
                }
                // When the order now has IdMoeda 1 but IdMoedaOriginal was above 1, its "Ordem de
                // Compra" foreign-currency document is deleted. The order therefore keeps no
                // document from its earlier currency.
                if (ordem.IdMoeda == 1 && ordem.IdMoedaOriginal > 1)
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Ordem de Compra", ordem.Id);
                    repositorio.SubmitChanges();
                }
                // INCLUSÃO or ALTERAÇÃO is decided from the request's IdOrdem, not from ordem.Id.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", ordemDto.IdOrdem == 0 ? "INCLUSÃO" : "ALTERAÇÃO", ordem.Id);
                // The APROVAÇÃO entry follows the request's Aprovar flag, not the order's
                // IsAprovada.
                if (ordemDto.Aprovar) new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "APROVAÇÃO", ordem.Id);
                // Requisitions whose quantities changed get one ALTERAÇÃO entry that lists their
                // ids.
                if (requisicoesParaAtualizar.Any()) new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "ALTERAÇÃO", requisicoesParaAtualizar.Values.Select(r => r.Id));
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordem.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Approves every order in the JSON id list in the session user's name. It returns each
        /// order's id with its Situacao as text, so the client can refresh statuses without another
        /// query.
        /// </summary>
        public ApiResponseDTO AprovaOrdensDeCompras(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                UsuarioBO usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<OrdemDeCompraBO> ordens = repositorio.OrdensDeCompras.ListaOrdens(ids);
                // Any id without a stored order fails the whole batch before any approval starts.
                if (ordens.Count != ids.Count) throw new Exception("Ordem não encontrada!");
                repositorio.Associa(ordens);
                foreach (OrdemDeCompraBO ordem in ordens)
                {
                    ordem.Aprova(usuarioDaSessao);
                }
                repositorio.OrdensDeCompras.Salva(ordens);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "APROVAÇÃO", ids);
                // Select is deferred. The IdentificadorDTO list is built by ToList when the
                // response is assembled, after the commit, from the in-memory orders.
                IEnumerable<IdentificadorDTO> idsDosBOsResultantes = ordens.Select(o => new IdentificadorDTO() { Dados = o.Situacao.ToString(), Id = o.Id });
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(idsDosBOsResultantes.ToList())
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Deletes the purchase order whose id is the whole request body, given as a bare JSON
        /// number such as 42.
        /// </summary>
        public ApiResponseDTO ExcluiOrdemDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                int idOrdem = JsonConvert.DeserializeObject<int>(body);
                OrdemDeCompraBO ordem = repositorio.OrdensDeCompras.Consulta(idOrdem);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;
                // For an order with IdMoeda above 1, the "Ordem de Compra" foreign-currency
                // document is removed before the order itself, and both deletions go into the same
                // submit.
                if (ordem.IdMoeda > 1) repositorio.DocumentosEmMoedaEstrangeira.Exclui("Ordem de Compra", idOrdem);
                repositorio.OrdensDeCompras.ExcluiOrdem(idOrdem);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "EXCLUSÃO", idOrdem);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the delivery breakdown for one purchase-order item, identified by its id from
        /// the URL.
        /// </summary>
        public ApiResponseDTO ListaEntregasDeItemDeOrdem(string sessionId, string idItemDeOrdemDeCompra)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                DetalhamentoDeEntregasDTO detalhamento = new DetalhamentoDeEntregasReader().ListaEntregasDeItem(idItemDeOrdemDeCompra.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(detalhamento)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Emails approval requests for one purchase order to the selected users. Unlike the
        /// requisition variant, it does not change the order's situation, so the audit entry is the
        /// only database write.
        /// </summary>
        public ApiResponseDTO SolicitaAprovacaoDeOrdemDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                SolicitacaoDeAprovacaoDeOrdemDeCompraDTO parametros = JsonConvert.DeserializeObject<SolicitacaoDeAprovacaoDeOrdemDeCompraDTO>(body);
                OrdemDeCompraBO ordem = repositorio.OrdensDeCompras.Consulta(parametros.IdOrdem);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;
                List<ParametrosParaEMail> parametrosParaEMail = ordem.GeraSolicitacoesDeAprovacao(parametros.IdsUsuariosDeDestino);
                foreach (var p in parametrosParaEMail)
                {
                    new EmailSender().Send(p);
                }
                List<string> destinatarios = new List<string>();
                foreach (var p in parametrosParaEMail) { destinatarios.AddRange(p.Destinatarios); }
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "SOLICITAÇÃO DE APROVAÇÃO", parametros.IdOrdem, destinatarios.ToSeparatedString());
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Tells the client whether a new NFe download may start now. It uses the time of the last
        /// "RESUMOS DE NFes" / "INCLUSÃO" audit entry, which SalvaResumosDeDFes writes after each
        /// batch that contains summaries. The result is JSON true or false.
        /// </summary>
        public ApiResponseDTO AutorizaDownloadDeDFes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                TransacaoRealizadaBO ultimaExecucao = repositorio.TransacoesRealizadas.ConsultaUltimaTransacao("RESUMOS DE NFes", "INCLUSÃO");
                // Tempo entre verificações igual informado pela SEFAZ conforme https://www.nfe.fazenda.gov.br/portal/principal.aspx?link=ws_nfedistdfe
                // Informar tempo maior que o pedido pela SEFAZ para os casos em que a última consulta tenha atingido o limite de retorno de NFes
                TimeSpan tempoLimite = new TimeSpan(0, 0, 16);
                // If there is no previous entry, the elapsed time is null and the service is
                // available. Otherwise the comparison is strict: 10 s since the last run gives
                // false, exactly 16 s still gives false, and 17 s gives true.
                TimeSpan? tempoDecorrido = ultimaExecucao != null ? DateTime.Now - ultimaExecucao.DataEHora : null;
                bool serviceDisponivel = tempoDecorrido == null || tempoDecorrido > tempoLimite;
                // Nothing is written, but the transaction started above is committed so that it is
                // closed on the success path too.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(serviceDisponivel)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                // The NFe operations also set HTTP 500 and put the message in the status
                // description, so callers that check the HTTP status see the failure as well as
                // IsSucesso false.
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists stored NFe summaries that match a JSON FiltroResumosNFesDTO.
        /// </summary>
        public ApiResponseDTO ListaResumosDeDFes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                FiltroResumosNFesDTO filtro = JsonConvert.DeserializeObject<FiltroResumosNFesDTO>(body);
                List<ResumoNFeDTO> resumos = new ResumoNFeReader().ListaResumos(filtro);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(resumos)
                };
            }
            catch (Exception ex)
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the last NSU stored for a recipient CNPJ/CPF. When none is stored yet it returns
        /// fifteen zeros, the same width SalvaResumosDeDFes writes, so a first query starts from
        /// zero in that format.
        /// </summary>
        public ApiResponseDTO ConsultaUltimoNsu(string sessionId, string cnpjCpfDoDestinatario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                Repositorio repositorio = new Repositorio();
                ControleNsuBO controleNsu = repositorio.ControlesNsu.ConsultaControleNsu(cnpjCpfDoDestinatario);
                string ultimoNsu = controleNsu != null ? controleNsu.UltimoNsu : new string('0', 15);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ultimoNsu)
                };
            }
            catch (Exception ex)
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Stores a batch of NFe summaries and events sent by the client, registers
        /// export-endorsement events on matching outgoing invoices and advances the recipient's NSU
        /// control, all in one transaction. The body is a JSON ResumosNFeDTO: Resumos holds the
        /// entries, and MaxNSU is compared with the stored NSU at the end.
        /// </summary>
        public ApiResponseDTO SalvaResumosDeDFes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                ResumosNFeDTO resumosDto = JsonConvert.DeserializeObject<ResumosNFeDTO>(body);
                // Processa resumos e eventos do tipo Resumo de NFe
                IEnumerable<ResumoNFeDTO> resumosNFes = resumosDto.Resumos.Where(r => r.TipoDeEvento == null || r.TipoDeEvento != TipoDeEventoNFeVO.AverbacaoDeExportacao.Codigo);
                if (resumosNFes.Any())
                {
                    // Only plain summaries contribute keys to the database lookup. If the
                    // repository returns two summaries with the same key, ToDictionary throws and
                    // the batch is rolled back.
                    List<string> chavesDeAcesso = resumosNFes.Where(r => r.TipoDeEvento == null).Select(r => r.ChaveDeAcesso).Distinct().ToList();
                    Dictionary<string, ResumoNFeBO> resumosExistentes = chavesDeAcesso.Any() ? repositorio.ResumosNFes.ListaResumosUsandoChaveDeAcesso(chavesDeAcesso).ToDictionary(r => r.ChaveDeAcesso) : new Dictionary<string, ResumoNFeBO>();
                    // Ordering by Nsu lets a summary be created before later entries for the same
                    // key update it. For example, NSU 100 resNFe for key K adds a new summary, and
                    // then NSU 101 for K finds it in the dictionary and calls Atualiza.
                    foreach (ResumoNFeDTO resumoDto in resumosNFes.OrderBy(r => r.Nsu))
                    {
                        // An event entry reaches an existing summary only if its key was loaded
                        // above or added earlier in this loop; otherwise it falls to the else
                        // branch.
                        if (resumosExistentes.ContainsKey(resumoDto.ChaveDeAcesso))
                        {
                            ResumoNFeBO resumo = resumosExistentes[resumoDto.ChaveDeAcesso];
                            resumo.Atualiza(resumoDto);
                        }
                        else
                        {
                            // Procuraremos incluir apenas o resumo em primeiro lugar
                            // Ignora eventos para registro quando o resumo não estiver na base
                            bool isApenasUmResumo = resumoDto.TipoDeSchema == "resNFe" || resumoDto.TipoDeSchema == "procNFe";
                            // A new summary is added to the dictionary at once, so later entries
                            // in the batch with the same key update it instead of creating a
                            // second one.
                            if (isApenasUmResumo)
                            {
                                ResumoNFeBO resumo = new ResumoNFeBO();
                                resumo.Atualiza(resumoDto);
                                resumosExistentes.Add(resumo.ChaveDeAcesso, resumo);
                            }
                        }
                    }
                    // Every dictionary value is saved, including loaded summaries that no entry
                    // touched, and the audit entry lists their ids. That audit entry is also the
                    // timestamp AutorizaDownloadDeDFes reads.
                    repositorio.ResumosNFes.SalvaResumos(resumosExistentes.Values);
                    repositorio.SubmitChanges();
                    new TransacaoRealizadaService().Salva(sessionId, "RESUMOS DE NFes", "INCLUSÃO", resumosExistentes.Values.Select(r => r.Id));
                };
                // Processa eventos do tipo Averbação de Exportação
                List<ResumoNFeDTO> averbacoesDeExportacao = resumosDto.Resumos.Where(r => r.TipoDeEvento != null && r.TipoDeEvento == TipoDeEventoNFeVO.AverbacaoDeExportacao.Codigo).ToList();
                if (averbacoesDeExportacao.Any())
                {
                    List<string> chavesDeAcesso = averbacoesDeExportacao.Select(r => r.ChaveDeAcesso).Distinct().ToList();
                    // Duplicate access keys among the returned invoices would make ToDictionary
                    // throw and roll back the whole batch.
                    Dictionary<string, NotaFiscalDeSaidaBO> notasExistentes = repositorio.NotasFiscaisDeSaida.Lista(chavesDeAcesso).ToDictionary(n => n.ChaveDeAcesso);
                    foreach (ResumoNFeDTO averbacao in averbacoesDeExportacao)
                    {
                        Debug.WriteLine(averbacao.ChaveDeAcesso + " - " + averbacao.TipoDeEvento);
                        if (!notasExistentes.ContainsKey(averbacao.ChaveDeAcesso)) continue;
                        NotaFiscalDeSaidaBO nota = notasExistentes[averbacao.ChaveDeAcesso];
                        // RegistraAverbacaoDeExportacao produces the event on the invoice, each
                        // event is saved, and one submit after the loop covers all of them.
                        NotaFiscalDeSaidaBO.Evento eventoBO = nota.RegistraAverbacaoDeExportacao(averbacao);
                        repositorio.NotasFiscaisDeSaida.SalvaEvento(eventoBO);
                    }
                    repositorio.SubmitChanges();
                }
                // The recipient of the first entry is used for the whole batch. An empty Resumos
                // list makes First() throw, which ends in the catch with a rollback and HTTP 500.
                string cnpjCpfDestinatario = resumosDto.Resumos.First().CnpjCpfDestinatario;
                // A recipient with no control row gets a new ControleNsuBO.
                ControleNsuBO controleNsu = repositorio.ControlesNsu.ConsultaControleNsu(cnpjCpfDestinatario) ?? new ControleNsuBO() { CnpjCpfDestinatario = cnpjCpfDestinatario };
                // A loaded control keeps the Repositorio it already has; a new one gets this
                // call's repository.
                controleNsu.Repositorio = controleNsu.Repositorio ?? repositorio;
                // The stored NSU only moves forward. With "000000000000150" stored, MaxNSU 140
                // leaves it unchanged, while MaxNSU 175 stores "000000000000175", zero-padded to
                // fifteen digits by the format string.
                if (resumosDto.MaxNSU > controleNsu.UltimoNsu.ToLong())
                {
                    controleNsu.UltimoNsu = resumosDto.MaxNSU.ToString("000000000000000");
                    repositorio.ControlesNsu.SalvaControleNsu(controleNsu);
                    repositorio.SubmitChanges();
                }
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records the recipient's manifestation code on one stored summary. The audit text is the
        /// manifestation name that TipoDeManifestacaoDoDestinatarioVO looks up from the code the
        /// summary holds after RegistraManifestacao.
        /// </summary>
        public ApiResponseDTO RegistraManifestacaoDoDestinatarioDeDFe(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                RegistroDeManifestacaoDoDestinatarioDTO registroDto = JsonConvert.DeserializeObject<RegistroDeManifestacaoDoDestinatarioDTO>(body);
                ResumoNFeBO resumo = repositorio.ResumosNFes.ConsultaResumo(registroDto.IdResumo);
                if (resumo == null) throw new Exception("Resumo da NFe não encontrado!");
                resumo.RegistraManifestacao(registroDto.CodigoManifestacao);
                repositorio.ResumosNFes.SalvaResumo(resumo);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "RESUMOS DE NFes", "MANIFESTAÇÃO DO DESTINATÁRIO", resumo.Id, TipoDeManifestacaoDoDestinatarioVO.Tipo(resumo.CodigoManifestacao).Nome);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists incoming invoices in an entry-date range. The dates stay nullable and are passed
        /// to the reader as they are, along with the two flags converted with ToBool.
        /// </summary>
        public ApiResponseDTO ListaNotasFiscaisDeEntrada(string sessionId, string dataDeEntradaInicial, string dataDeEntradaFinal, string lancadasEmContasAPagar, string naoLancadasEmContasAPagar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                DateTime? di = dataDeEntradaInicial.ToDateTime();
                DateTime? df = dataDeEntradaFinal.ToDateTime();
                bool lancadas = lancadasEmContasAPagar.ToBool();
                bool naoLancadas = naoLancadasEmContasAPagar.ToBool();
                NotasFiscaisDeEntradaDTO notas = new NotasFiscaisDeEntradaReader().ListaNotas(di, df, lancadas, naoLancadas);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(notas)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Searches incoming invoices using a JSON ArgumentosParaBuscaDTO taken from the body.
        /// </summary>
        public ApiResponseDTO ListaNotasFiscaisDeEntradaContendo(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                ArgumentosParaBuscaDTO argumentos = JsonConvert.DeserializeObject<ArgumentosParaBuscaDTO>(body);
                NotasFiscaisDeEntradaDTO notas = new NotasFiscaisDeEntradaReader().ListaNotas(argumentos);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(notas)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Removes the link between an incoming invoice and the object it was integrated into, and
        /// undoes that object where the integration type calls for it. It writes an audit entry for
        /// the invoice and, when a payable is involved, one for the payable.
        /// </summary>
        public ApiResponseDTO ExcluiIntegracaoDeNotaFiscalDeEntrada(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                ExclusaoDTO excluirDto = JsonConvert.DeserializeObject<ExclusaoDTO>(body);
                // Only the first id of ExclusaoDTO.Ids is used. An empty list makes First() throw,
                // and the request fails with that message.
                int id = excluirDto.Ids.First();
                IntegracaoDeNotaFiscalDeFornecedorBO integracao = repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ConsultaIntegracao(id);
                if (integracao == null) throw new Exception("Integração não encontrada!");
                integracao.Repositorio = repositorio;
                // For an advance-settlement integration with a positive IdObjeto, the advance's
                // accounting entries tagged "Adiantamento" are deleted before the advance itself.
                // If no advance is found, that step is passed over and the integration is still
                // removed.
                if (integracao.IdObjeto > 0 && integracao.TipoDeIntegracao == "BAIXA DE ADIANTAMENTO")
                {
                    AdiantamentoAFornecedorBO adiantamento = repositorio.AdiantamentosAFornecedores.Consulta(integracao.IdObjeto);
                    if (adiantamento != null)
                    {
                        adiantamento.Repositorio = repositorio;
                        repositorio.LancamentosContabeis.Exclui("Adiantamento", adiantamento.Id);
                        repositorio.AdiantamentosAFornecedores.Exclui(adiantamento.Id);
                    }
                }
                ContaAPagarBO titulo = null;
                // For a payable integration, the payable must exist and must have no payments, or
                // the call fails.
                if (integracao.TipoDeIntegracao == "CONTA A PAGAR")
                {
                    titulo = repositorio.ContasAPagar.Consulta(integracao.IdObjeto);
                    if (titulo == null) throw new Exception("Conta a pagar não encontrada!");
                    titulo.Repositorio = repositorio;
                    if (titulo.Pagamentos.Any()) throw new Exception("Operação não permitida para títulos pagos!");
                    List<IntegracaoDeNotaFiscalDeFornecedorBO> integracoesParaExcluirTambem = repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ListaIntegracoesDaContaAPagar(titulo.Id);
                    // The payable is deleted only when every integration pointing at it comes from
                    // this invoice. A payable linked to invoices 10 and 12 survives when invoice
                    // 10's link is removed, while one linked only to invoice 10 is deleted along
                    // with the link.
                    if (integracoesParaExcluirTambem.All(i => i.IdNotaFiscal == integracao.IdNotaFiscal)) repositorio.ContasAPagar.ExcluiContaAPagar(titulo.Id);
                }
                repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ExcluiIntegracao(id);
                repositorio.SubmitChanges();
                // Without a payable, only the invoice-side entry is written, and the justification
                // text may be null.
                if (titulo == null) new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "EXCLUSÃO DE CONTA A PAGAR", integracao.IdNotaFiscal, excluirDto.Justificativa?.Texto);
                else
                {
                    // Describes the payable in the audit text, one line per field. Empty document,
                    // installment and notes are skipped, as is a zero interest provision. Number
                    // group and decimal separators follow the current culture.
                    StringBuilder sb = new StringBuilder();
                    sb.Clear();
                    sb.AppendLine($"Emissão: {titulo.DataEmissao:dd/MM/yyyy}");
                    sb.AppendLine($"Vencimento: {titulo.DataVencimento:dd/MM/yyyy}");
                    sb.AppendLine($"Fornecedor: " + titulo.Fornecedor.Nome);
                    if (!string.IsNullOrWhiteSpace(titulo.NumeroDocumento)) sb.AppendLine("Documento: " + titulo.NumeroDocumento);
                    if (!string.IsNullOrWhiteSpace(titulo.NumeroParcela)) sb.AppendLine("Parcela: " + titulo.NumeroParcela);
                    if (!string.IsNullOrWhiteSpace(titulo.Observacoes)) sb.AppendLine("Observações: " + titulo.Observacoes);
                    sb.AppendLine($"Valor principal: {titulo.ValorPrincipal:#,##0.00}");
                    if (titulo.ValorDosJurosProvisionados > 0) sb.AppendLine($"Provisão de juros: {titulo.ValorDosJurosProvisionados:#,##0.00}");
                    if (!string.IsNullOrWhiteSpace(excluirDto.Justificativa?.Texto)) sb.AppendLine("Justificativa: " + excluirDto.Justificativa.Texto);
                    new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "EXCLUSÃO", titulo.Id, sb.ToString());
                    new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "EXCLUSÃO DE CONTA A PAGAR", integracao.IdNotaFiscal, excluirDto.Justificativa?.Texto);
                }
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// All four arguments are required. The ints go through ToInt, and the limit date goes
        /// through .Value, which throws when ToDateTime yields null.
        /// </summary>
        public ApiResponseDTO ListaCuponsFiscaisNaoAcobertados(string sessionId, string idEmpresa, string idFornecedor, string dataLimite, string idNota)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                NotasFiscaisDeEntradaDTO notas = new NotasFiscaisDeEntradaReader().ListaCuponsFiscaisNaoAcobertados(idEmpresa.ToInt(), idFornecedor.ToInt(), dataLimite.ToDateTime().Value, idNota.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(notas)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The two flags, converted from URL strings with ToBool, are passed to
        /// FretesDeComprasReader.ListaFretes to choose which freights are returned.
        /// </summary>
        public ApiResponseDTO ListaFretesDeCompras(string sessionId, string incluirFretesALiquidar, string incluirFretesLiquidados)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                FretesDeComprasDTO fretes = new FretesDeComprasReader().ListaFretes(incluirFretesALiquidar.ToBool(), incluirFretesLiquidados.ToBool());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(fretes)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the freights for an explicit JSON list of ids.
        /// </summary>
        public ApiResponseDTO ListaFretesDeComprasIdentificados(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                FretesDeComprasDTO fretes = new FretesDeComprasReader().ListaFretes(ids);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(fretes)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up supplier equivalences for one supplier, one class and a list of values, all
        /// taken from a JSON request object.
        /// </summary>
        public ApiResponseDTO ListaEquivalenciasDeFornecedorPorClasseEValor(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                EquivalenciasDeFornecedorPorClasseEValorRequest request = JsonConvert.DeserializeObject<EquivalenciasDeFornecedorPorClasseEValorRequest>(body);
                List<EquivalenciaFornecedorDTO> retorno = new EquivalenciaFornecedorReader().ListaEquivalencias(request.IdFornecedor, request.Classe, request.Valores);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(retorno)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a service measurement. When it comes out pending, it opens an
        /// approval for the purchase order's company through
        /// AprovacaoBuilder.GeraMedicaoAcimaDaContratada. The response carries the measurement's
        /// Identificador.
        /// </summary>
        public ApiResponseDTO SalvaMedicaoDeServico(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Only the session user's id is needed, and it is taken from the session rather
                // than from the repository.
                UsuarioDTO usuario = SessionController.GetSession(sessionId).Usuario;
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                MedicaoDeServicoDTO dto = JsonConvert.DeserializeObject<MedicaoDeServicoDTO>(body);
                // isInclusao is captured before dto.Id is overwritten further down. If it were
                // computed later, a new measurement would be logged as ALTERAÇÃO.
                bool isInclusao = dto.Id == 0;
                MedicaoDeServicoBO medicao = dto.Id == 0 ? new MedicaoDeServicoBO() : repositorio.MedicoesDeServicos.ConsultaMedicao(dto.Id);
                if (medicao == null) throw new Exception("Medição não encontrada!");
                medicao.Repositorio = repositorio;
                medicao.Atualiza(dto);
                repositorio.MedicoesDeServicos.SalvaMedicao(medicao);
                repositorio.SubmitChanges();
                if (medicao.IsPendente)
                {
                    OrdemDeCompraBO ordem = repositorio.OrdensDeCompras.Consulta(dto.IdOrdemDeCompra);
                    if (ordem == null) throw new Exception("Ordem de compra não encontrada!");
                    ordem.Repositorio = repositorio;
                    // The DTO passed to the builder carries the stored measurement's Id and
                    // TimeStamp. A new measurement arrives with Id 0, and whatever Id medicao
                    // holds after the submit is copied back, so the approval refers to the saved
                    // record.
                    dto.Id = medicao.Id;
                    dto.TimeStamp = medicao.TimeStamp;
                    AprovacaoBO aprovacao = new AprovacaoBuilder().GeraMedicaoAcimaDaContratada(ordem.IdEmpresa, usuario.Id, medicao.Id, dto);
                    repositorio.Aprovacoes.IncluiAprovacao(aprovacao);
                    repositorio.SubmitChanges();
                }
                new TransacaoRealizadaService().Salva(sessionId, "MEDIÇÕES DE SERVIÇOS", isInclusao ? "INCLUSÃO" : "ALTERAÇÃO", medicao.Id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(medicao.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaMedicaoDeServico(string sessionId, string idMedicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                MedicaoDeServicoDTO medicao = new MedicaoDeServicoReader().ConsultaMedicao(idMedicao.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(medicao)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes the measurements in a JSON id list after checking them through
        /// MedicaoDeServicoReader. Every id must exist, and no measurement may have items on
        /// incoming invoices; otherwise nothing is deleted.
        /// </summary>
        public ApiResponseDTO ExcluiMedicoes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);
                List<MedicaoDeServicoDTO> medicoes = new MedicaoDeServicoReader().ListaMedicoes(ids);
                if (medicoes.Count != ids.Count) throw new Exception("Medição não encontrada!");
                if (medicoes.Any(m => m.ItensDeNotasFiscais.Any())) throw new Exception("Operação não permitida para medições já associadas a notas fiscais de entrada!");
                repositorio.MedicoesDeServicos.ExcluiMedicoes(ids);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MEDIÇÕES DE SERVIÇOS", "EXCLUSÃO", ids);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a transport document, then rebuilds its accounting entry and its
        /// delivery against a purchase-order item. The response carries the document's
        /// Identificador.
        /// </summary>
        public ApiResponseDTO SalvaConhecimentoDeTransporte(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                ConhecimentoDeTransporteDTO dto = JsonConvert.DeserializeObject<ConhecimentoDeTransporteDTO>(body);
                ConhecimentoDeTransporteBO conhecimento = dto.Id == 0 ? new ConhecimentoDeTransporteBO() : repositorio.ConhecimentosDeTransporte.ConsultaConhecimento(dto.Id);
                if (conhecimento == null) throw new Exception("Conhecimento de transporte não encontrado!");
                conhecimento.Repositorio = repositorio;
                conhecimento.Atualiza(dto);
                repositorio.ConhecimentosDeTransporte.SalvaConhecimento(conhecimento);
                repositorio.SubmitChanges();
                // On an update, the earlier entries tagged "FreteDeVenda" for this document are
                // deleted first, so the newly generated entry replaces them.
                if (dto.Id > 0) repositorio.LancamentosContabeis.Exclui("FreteDeVenda", conhecimento.Id);
                LancamentoContabilBO lancamento = conhecimento.Contabiliza(dto.ClassificacaoContabil);
                // Valida runs before the entry is saved. A failing check throws and rolls the
                // whole save back.
                lancamento.Valida();
                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();
                // The document's deliveries are cleared unconditionally and then regenerated.
                // GeraEntrega may return null, in which case the document ends up with no
                // delivery.
                repositorio.EntregasDeCompras.ExcluiEntregasDoConhecimentoDeTransporte(conhecimento.Id);
                EntregaDeCompraBO entrega = conhecimento.GeraEntrega();
                if (entrega != null)
                {
                    repositorio.EntregasDeCompras.Salva(entrega);
                    repositorio.SubmitChanges();
                    // The delivered-quantity check runs after the submit, against the
                    // purchase-order item the new delivery belongs to.
                    entrega.ItemDeOrdemDeCompra.ValidaQuantidadeEntregue();
                }
                string tipoTransacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "CONHECIMENTOS DE TRANSPORTE", tipoTransacao, conhecimento.Id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(conhecimento.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the tree built by MapasDeCotacoesReader.ListaArvore; it takes no argument
        /// besides the session.
        /// </summary>
        public ApiResponseDTO ListaArvoreDeMapasDeCotacoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                ArvoreDeMapasDeCotacoesDTO arvore = new MapasDeCotacoesReader().ListaArvore();
                return new ApiResponseDTO()
                {
                    Dados = JsonConvert.SerializeObject(arvore),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The year arrives as a URL string and is converted with ToInt before being passed to the
        /// reader.
        /// </summary>
        public ApiResponseDTO ListaMapasDeCotacoesDoAno(string sessionId, string ano)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                MapasDeCotacoesDTO mapas = new MapasDeCotacoesReader().ListaMapasDoAno(ano.ToInt());
                return new ApiResponseDTO()
                {
                    Dados = JsonConvert.SerializeObject(mapas),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Year and month both arrive as URL strings and are converted with ToInt.
        /// </summary>
        public ApiResponseDTO ListaMapasDeCotacoesDoMes(string sessionId, string ano, string mes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                MapasDeCotacoesDTO mapas = new MapasDeCotacoesReader().ListaMapasDoMes(ano.ToInt(), mes.ToInt());
                return new ApiResponseDTO()
                {
                    Dados = JsonConvert.SerializeObject(mapas),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one quotation map by id.
        /// </summary>
        public ApiResponseDTO ConsultaMapaDeCotacoes(string sessionId, string idMapa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                MapaDeCotacoesDTO mapa = new MapaDeCotacoesReader().ConsultaMapa(idMapa.ToInt());
                return new ApiResponseDTO()
                {
                    Dados = JsonConvert.SerializeObject(mapa),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates (Id 0) or updates a quotation map from a JSON MapaDeCotacoesDTO and returns its
        /// Identificador. An unknown non-zero Id fails with "Mapa não encontrado!".
        /// </summary>
        public ApiResponseDTO SalvaMapaDeCotacoes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                MapaDeCotacoesDTO mapaDto = JsonConvert.DeserializeObject<MapaDeCotacoesDTO>(body);
                MapaDeCotacoesBO mapa = mapaDto.Id == 0 ? new MapaDeCotacoesBO() : repositorio.MapasDeCotacoes.ConsultaMapa(mapaDto.Id);
                if (mapa == null) throw new Exception("Mapa não encontrado!");
                mapa.Repositorio = repositorio;
                mapa.Atualiza(mapaDto);
                repositorio.MapasDeCotacoes.SalvaMapa(mapa);
                repositorio.SubmitChanges();
                String tipoTransacao = mapaDto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "MAPAS DE COTAÇÕES", tipoTransacao, mapa.Id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(mapa.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes the quotation map whose id is the bare JSON number in the body, then records the
        /// deletion.
        /// </summary>
        public ApiResponseDTO ExcluiMapaDeCotacoes(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                int id = JsonConvert.DeserializeObject<int>(body);
                repositorio.MapasDeCotacoes.ExcluiMapa(id);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MAPAS DE COTAÇÕES", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the purchase order that a quotation map yields for one supplier and returns it as
        /// an OrdemDeCompraDTO. Nothing is saved here: there is no submit and no audit entry, and
        /// the DTO goes straight back to the client.
        /// </summary>
        public ApiResponseDTO GeraOrdemDeCompra(string sessionId, System.IO.Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                Repositorio repositorio = new Repositorio();
                System.IO.StreamReader sr = new System.IO.StreamReader(inputStream);
                string body = sr.ReadToEnd();
                MapaDeCotacoesDTO.FornecedorDTO fornecedorDto = JsonConvert.DeserializeObject<MapaDeCotacoesDTO.FornecedorDTO>(body);
                MapaDeCotacoesBO mapa = repositorio.MapasDeCotacoes.ConsultaMapa(fornecedorDto.IdMapa);
                // The error text names the map id, for example "Mapa de cotações 15 não
                // encontrado!".
                if (mapa == null) throw new Exception(string.Format("Mapa de cotações {0} não encontrado!", fornecedorDto.IdMapa));
                mapa.Repositorio = repositorio;
                OrdemDeCompraDTO ordemDto = mapa.GeraOrdemDeCompra(fornecedorDto.IdFornecedor);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordemDto)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO()
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
