/*
 * Exposes administrative operations as service endpoints that take a session id and return an
 * ApiResponseDTO, with JSON in Dados on success or the exception message in Mensagem on failure.
 * Each method validates the session, opens a WorkingUnit for it and calls FinalizeWork in finally.
 * Read methods delegate to a Reader class. Save methods read a JSON body from the request stream
 * and wrap their work in StartTransaction and CommitTransaction, rolling back in catch. Writes go
 * through a per-request Repositorio whose SubmitChanges runs before an audit entry is recorded
 * with TransacaoRealizadaService and before the commit; SalvaAprovacao also applies the approved
 * change to the record the approval points at.
 */
using System;
using System.Collections.Generic;
using VeldeVik.localServices;
using System.Linq;
using System.IO;
using Newtonsoft.Json;

using DataTransfer.DTO;
using Domain.Administracao;
using DataAccess.Context;
using Infra.TypeExtension;
using DataAccess.Cache;
using BusinessObjects.service;
using Domain.Vendas;
using Domain.Estoques;
using Domain.Financeiro;
using DataAccess.Reader;
using Domain.ContabilidadeGerencial;
using Domain.Compras;

namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields, so calls share nothing directly; any shared state lives in
    /// WorkingUnit, SessionController and CacheProvider. Each method builds its own Repositorio or
    /// Reader.
    /// </summary>
    public class AdministracaoAPIService : IAdministracaoAPIService
    {
        /// <summary>
        /// Serializes whatever PerfilReader.ListaPerfis returns. Here ValidateSession sits inside
        /// the try, so a rejected session becomes an error response instead of an exception thrown
        /// to the caller.
        /// </summary>
        public ApiResponseDTO ListaPerfis(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var lista = new PerfilReader().ListaPerfis();
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                // This method and SalvaPerfil are the only ones here that also set the WCF
                // outgoing status to 500 with the message as description. The others report
                // failure only through IsSucesso and Mensagem, leaving the HTTP status untouched.
                System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // Runs on both the success and the failure path, so the unit opened by Init is
                // closed even after the early return inside try.
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Creates or updates a profile from a PerfilDTO posted as JSON and returns the saved
        /// profile's Identificador serialized as JSON.
        /// </summary>
        public ApiResponseDTO SalvaPerfil(string sessionId, Stream inputStream)
        {
            // Validated outside the try. A rejected session therefore propagates to the caller as
            // an exception rather than an ApiResponseDTO, and neither RollbackTransaction nor
            // FinalizeWork runs for a unit that was never opened. The same layout is used by every
            // save method below.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction starts after Init and before any repository work, so
                // SubmitChanges and the audit record below commit or roll back together.
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // The whole body is read as text first. An empty body makes DeserializeObject
                // return null, so perfilDTO.Id throws and the request ends in the catch with a
                // rollback.
                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var perfilDTO = JsonConvert.DeserializeObject<PerfilDTO>(json);

                // Id 0 means a new profile; any other id must already exist. For example, Id 42
                // with no stored profile makes ConsultaPerfil return null, which triggers the
                // exception on the next line.
                var perfil = (perfilDTO.Id == 0) ? new PerfilBO() : repo.Perfis.ConsultaPerfil(perfilDTO.Id);
                if (perfil == null) throw new Exception("Perfil não encontrado!");

                // The entity is bound to this request's repository before Atualiza and SalvaPerfil
                // run, so its changes belong to the same instance whose SubmitChanges is called
                // next.
                perfil.Repositorio = repo;
                perfil.Atualiza(perfilDTO);
                repo.Perfis.SalvaPerfil(perfil);
                // Flushed before the audit call, so perfil.Id is read after the save has gone
                // through the repository.
                repo.SubmitChanges();

                // The audit action follows the incoming DTO id, not the saved one: Id 0 logs
                // INCLUSÃO and any other value logs ALTERAÇÃO.
                var opcaoDoMenuId = perfilDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "PERFIS DE USUÁRIOS", opcaoDoMenuId, perfil.Id);

                // The commit comes after the audit record, so a failure while writing the audit
                // entry also rolls back the profile change.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(perfil.Identificador) };
            }
            catch (Exception ex)
            {
                // The rollback runs before the response is built, which undoes the work submitted
                // inside this transaction before the error is reported.
                WorkingUnit.RollbackTransaction();
                System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.StatusCode = System.Net.HttpStatusCode.InternalServerError;
                System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
                return new ApiResponseDTO { IsSucesso = false,  Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Lists e-mail accounts. On failure only IsSucesso and Mensagem are set.
        /// </summary>
        public ApiResponseDTO ListaContasDeEmail(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var lista = new ContaDeEmailReader().ListaContas();
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// idConta arrives as text and is converted with ToInt before the reader lookup.
        /// </summary>
        public ApiResponseDTO ConsultaContaDeEmail(string sessionId, string idConta)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var contaDeEmailDTO = new ContaDeEmailReader().ConsultaConta(idConta.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(contaDeEmailDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Uses the same create-or-update flow as SalvaPerfil, for e-mail accounts. Id 0 creates a
        /// ContaDeEmailBO; any other id must exist, or "Conta não encontrada!" is thrown and the
        /// transaction rolls back.
        /// </summary>
        public ApiResponseDTO SalvaContaDeEmail(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var contaDeEmailDTO = JsonConvert.DeserializeObject<ContaDeEmailDTO>(json);

                var conta = (contaDeEmailDTO.Id == 0) ? new ContaDeEmailBO() : repo.ContasDeEmails.ConsultaConta(contaDeEmailDTO.Id);
                if (conta == null) throw new Exception("Conta não encontrada!");

                conta.Atualiza(contaDeEmailDTO);
                repo.ContasDeEmails.SalvaConta(conta);
                repo.SubmitChanges();

                // As with profiles, the audit action is chosen from the posted id and the record
                // id is read from the saved entity after SubmitChanges.
                var opcaoDoMenuId = contaDeEmailDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS DE E-MAIL", opcaoDoMenuId, conta.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(conta.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Deletes an e-mail account whose id is posted as a bare JSON integer, for example a body
        /// of 7.
        /// </summary>
        public ApiResponseDTO ExcluiContaDeEmail(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                // Deserializing straight to int means a non-numeric body throws, and the request
                // fails in the catch.
                var contaDeEmailId = JsonConvert.DeserializeObject<int>(json);

                // The account stored in the system parameter ID_CONTA_EMAIL_ORDENS_DE_COMPRA is
                // protected. If it equals the posted id, the deletion is refused before anything
                // is removed or submitted.
                var contaIdParaEnvioDeOrdens = repo.ParametrosDeSistema.ValorDeParametroAsInt("ID_CONTA_EMAIL_ORDENS_DE_COMPRA");
                if (contaIdParaEnvioDeOrdens == contaDeEmailId) throw new Exception("Não é possível excluir porque a conta é utilizada para envio de ordens de compra!");

                repo.ContasDeEmails.ExcluiConta(contaDeEmailId);
                repo.SubmitChanges();

                // The audit entry uses the posted id, since there is no loaded entity to read an
                // id from.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS DE E-MAIL", "EXCLUSÃO", contaDeEmailId);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Stores a shared document from an ArquivoDTO. A new ArquivoBO bound to this repository is
        /// built and filled by Atualiza whatever Id the DTO carries, and its Identificador is
        /// returned.
        /// </summary>
        public ApiResponseDTO SalvaArquivo(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<ArquivoDTO>(json);

                var arquivo = new ArquivoBO { Repositorio = repo };

                arquivo.Atualiza(dto);
                repo.Arquivos.Salva(arquivo);
                repo.SubmitChanges();

                var opcaoDoMenuId = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", opcaoDoMenuId, dto.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(arquivo.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// origem names the kind of source record and idOrigem its id. Both go to
        /// DocumentosVinculadosReader, with idOrigem converted by ToInt.
        /// </summary>
        public ApiResponseDTO ListaDocumentosVinculados(string sessionId, string origem, string idOrigem)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new DocumentosVinculadosReader().ListaDocumentosVinculados(origem, idOrigem.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Returns the company-access permissions of the user given by idUsuario, converted from
        /// text.
        /// </summary>
        public ApiResponseDTO ListaPermissoesDeAcessoAEmpresas(string sessionId, string idUsuario)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new PermissoesDeAcessoAEmpresasReader().ListaPermissoes(idUsuario.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Rebuilds a user's company-access permissions from the companies marked IsAcessoPermitido
        /// in the posted DTO. Stored permission entities are reused where the DTO references them
        /// by IdPermissao.
        /// </summary>
        public ApiResponseDTO SalvaPermissoesDeAcessoAEmpresas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<PermissoesDeAcessoAEmpresasDTO>(json);

                // Stored permissions are indexed by their Id; ToDictionary throws on a duplicate
                // key, which would fail the request. They are then associated with the repository
                // so the reused entries are tracked by it.
                var mapPermissoes = repo.PermissoesDeAcessoAEmpresas.ListaPermissoesDoUsuario(dto.IdUsuario).ToDictionary(p => p.Id);
                repo.Associa(mapPermissoes.Values);

                var listaDePermissoes = new List<PermissaoDeAcessoAEmpresaBO>();
                // Only companies with IsAcessoPermitido set make it into the list. Example: stored
                // ids are {4, 9}. Entry A is allowed with IdPermissao 4 and reuses entity 4. Entry
                // B is allowed with no IdPermissao and gets a new entity. Entry C is not allowed
                // and has IdPermissao 9, so it is skipped. The list ends up holding entity 4 and
                // the new one.
                foreach (var empresa in dto.Empresas.Where(u => u.IsAcessoPermitido))
                {
                    PermissaoDeAcessoAEmpresaBO permissaoDeAcesso;
                    // A new permission is created when the entry has no IdPermissao or when that
                    // id is not among this user's stored permissions. An id belonging to another
                    // user is therefore never reused.
                    if (!empresa.IdPermissao.HasValue || !mapPermissoes.ContainsKey(empresa.IdPermissao.Value))
                    {
                        permissaoDeAcesso = new PermissaoDeAcessoAEmpresaBO();
                        permissaoDeAcesso.IdEmpresa = empresa.IdEmpresa;
                        permissaoDeAcesso.IdUsuario = dto.IdUsuario;
                        permissaoDeAcesso.Repositorio = repo;
                    }
                    else
                        permissaoDeAcesso = mapPermissoes[empresa.IdPermissao.Value];
                    listaDePermissoes.Add(permissaoDeAcesso);
                }

                // The complete resulting list and the user id are handed to the repository in one
                // call. How stored permissions missing from the list are handled is decided there.
                repo.PermissoesDeAcessoAEmpresas.SalvaPermissoesDoUsuario(dto.IdUsuario, listaDePermissoes);

                repo.SubmitChanges();
                // The cache is looked up by the name of the current connection's database, and its
                // Empresas entry is set to null so the company data cached before this change is
                // dropped.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                if (cache.Empresas != null)
                    cache.Empresas = null;

                // The audit entry is keyed on the user whose permissions changed, not on a
                // permission id.
                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE USUÁRIO DE ACESSO A EMPRESAS", "ALTERAÇÃO", dto.IdUsuario);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Uses the same read pattern as the company permissions, for cost centres.
        /// </summary>
        public ApiResponseDTO ListaPermissoesDeAcessoACentrosDeCustos(string sessionId, string idUsuario)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new PermissoesDeAcessoACentrosDeCustosReader().ListaPermissoes(idUsuario.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Mirrors SalvaPermissoesDeAcessoAEmpresas for cost centres. Entries with
        /// IsAcessoPermitido are kept; the stored entity is reused when IdPermissao matches one of
        /// the user's permissions, and a new one is created otherwise.
        /// </summary>
        public ApiResponseDTO SalvaPermissoesDeAcessoACentrosDeCustos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<PermissoesDeAcessoACentrosDeCustosDTO>(json);

                // Stored cost-centre permissions are keyed by Id and associated with repo before
                // the loop, so reused entities are tracked by the same repository that submits the
                // changes.
                var mapPermissoes = repo.PermissoesDeAcessoACentrosDeCustos.ListaPermissoesDoUsuario(dto.IdUsuario).ToDictionary(p => p.Id);
                repo.Associa(mapPermissoes.Values);

                var listaDePermissoes = new List<PermissaoDeAcessoACentroDeCustosBO>();
                foreach (var cc in dto.CentrosDeCustos.Where(u => u.IsAcessoPermitido))
                {
                    PermissaoDeAcessoACentroDeCustosBO permissaoDeAcesso;
                    // Entries without IdPermissao, or with an id unknown for this user, get a new
                    // entity carrying the cost-centre and user ids.
                    if (!cc.IdPermissao.HasValue || !mapPermissoes.ContainsKey(cc.IdPermissao.Value))
                    {
                        permissaoDeAcesso = new PermissaoDeAcessoACentroDeCustosBO();
                        permissaoDeAcesso.IdCentroDeCustos = cc.IdCentroDeCustos;
                        permissaoDeAcesso.IdUsuario = dto.IdUsuario;
                        permissaoDeAcesso.Repositorio = repo;
                    }
                    else
                        permissaoDeAcesso = mapPermissoes[cc.IdPermissao.Value];
                    listaDePermissoes.Add(permissaoDeAcesso);
                }

                repo.PermissoesDeAcessoACentrosDeCustos.SalvaPermissoesDoUsuario(dto.IdUsuario, listaDePermissoes);

                // No cache entry is cleared on this path; only SubmitChanges, the audit record and
                // the commit follow.
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE USUÁRIO DE ACESSO A CENTROS DE CUSTOS", "ALTERAÇÃO", dto.IdUsuario);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Lists business-unit permissions for the user id converted from text.
        /// </summary>
        public ApiResponseDTO ListaPermissoesDeAcessoAUnidadesDeNegocios(string sessionId, string idUsuario)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new PermissoesDeAcessoAUnidadesDeNegociosReader().ListaPermissoes(idUsuario.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Business-unit version of the same rebuild-from-allowed-entries flow, taking its entries
        /// from dto.Unidades.
        /// </summary>
        public ApiResponseDTO SalvaPermissoesDeAcessoAUnidadesDeNegocios(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<PermissoesDeAcessoAUnidadesDeNegociosDTO>(json);

                var mapPermissoes = repo.PermissoesDeAcessoAUnidadesDeNegocios.ListaPermissoesDoUsuario(dto.IdUsuario).ToDictionary(p => p.Id);
                repo.Associa(mapPermissoes.Values);

                var listaDePermissoes = new List<PermissaoDeAcessoAUnidadeDeNegocioBO>();
                foreach (var unidade in dto.Unidades.Where(u => u.IsAcessoPermitido))
                {
                    PermissaoDeAcessoAUnidadeDeNegocioBO permissaoDeAcesso;
                    // A missing or unknown IdPermissao produces a new entity bound to repo, with
                    // the unit and user ids set.
                    if (!unidade.IdPermissao.HasValue || !mapPermissoes.ContainsKey(unidade.IdPermissao.Value))
                    {
                        permissaoDeAcesso = new PermissaoDeAcessoAUnidadeDeNegocioBO();
                        permissaoDeAcesso.IdUnidadeDeNegocio = unidade.IdUnidadeDeNegocio;
                        permissaoDeAcesso.IdUsuario = dto.IdUsuario;
                        permissaoDeAcesso.Repositorio = repo;
                    }
                    else
                        permissaoDeAcesso = mapPermissoes[unidade.IdPermissao.Value];
                    listaDePermissoes.Add(permissaoDeAcesso);
                }

                // The user id and the full list are passed together, as in the other permission
                // saves.
                repo.PermissoesDeAcessoAUnidadesDeNegocios.SalvaPermissoesDoUsuario(dto.IdUsuario, listaDePermissoes);
                        
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE USUÁRIO DE ACESSO A UNIDADES DE NEGÓCIOS", "ALTERAÇÃO", dto.IdUsuario);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Lists the operation-nature permissions for the given user.
        /// </summary>
        public ApiResponseDTO ListaPermissoesDeAcessoANaturezasDeOperacoes(string sessionId, string idUsuario)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new PermissoesDeAcessoANaturezasDeOperacoesReader().ListaPermissoes(idUsuario.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Operation-nature version of the rebuild-from-allowed-entries flow, taking its entries
        /// from dto.Naturezas.
        /// </summary>
        public ApiResponseDTO SalvaPermissoesDeAcessoANaturezasDeOperacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<PermissoesDeAcessoANaturezasDeOperacoesDTO>(json);

                var mapPermissoes = repo.PermissoesDeAcessoANaturezasDeOperacoes.ListaPermissoesDoUsuario(dto.IdUsuario).ToDictionary(p => p.Id);
                repo.Associa(mapPermissoes.Values);

                var listaDePermissoes = new List<PermissaoDeAcessoANaturezaDeOperacaoBO>();
                foreach (var natureza in dto.Naturezas.Where(n => n.IsAcessoPermitido))
                {
                    PermissaoDeAcessoANaturezaDeOperacaoBO permissaoDeAcesso;
                    // Reuse rule as in the other permission saves: only an IdPermissao found in
                    // this user's stored permissions keeps its entity.
                    if (!natureza.IdPermissao.HasValue || !mapPermissoes.ContainsKey(natureza.IdPermissao.Value))
                    {
                        permissaoDeAcesso = new PermissaoDeAcessoANaturezaDeOperacaoBO();
                        permissaoDeAcesso.IdNatureza = natureza.IdNatureza;
                        permissaoDeAcesso.IdUsuario = dto.IdUsuario;
                        permissaoDeAcesso.Repositorio = repo;
                    }
                    else
                        permissaoDeAcesso = mapPermissoes[natureza.IdPermissao.Value];
                    listaDePermissoes.Add(permissaoDeAcesso);
                }

                repo.PermissoesDeAcessoANaturezasDeOperacoes.SalvaPermissoesDoUsuario(dto.IdUsuario, listaDePermissoes);

                repo.SubmitChanges();
                // As in the company-permission save, the Empresas cache entry for the current
                // database is cleared after SubmitChanges and before the commit.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                if (cache.Empresas != null)
                    cache.Empresas = null;

                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES DE USUÁRIO DE ACESSO A EMPRESAS", "ALTERAÇÃO", dto.IdUsuario);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// tela selects the screen whose audit records are read, and idOrigem is the record on that
        /// screen, converted with ToInt.
        /// </summary>
        public ApiResponseDTO ListaTransacoesRealizadasDaOrigem(string sessionId, string tela, string idOrigem)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new TransacoesRealizadasReader().ListaTransacoes(tela, idOrigem.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Takes a JSON array of FiltroDeOrigemDeTransacaoRealizadaDTO and returns the audit
        /// records that match those origins.
        /// </summary>
        public ApiResponseDTO ListaTransacoesRealizadasPorOrigens(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var filtros = JsonConvert.DeserializeObject<List<FiltroDeOrigemDeTransacaoRealizadaDTO>>(json);

                var lista = new TransacoesRealizadasReader().ListaTransacoes(filtros);
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Sets the accounting closing-date system parameter from a date posted as a JSON value.
        /// </summary>
        public ApiResponseDTO SalvaDataDeFechamentoContabil(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                // The body must be a JSON date; anything else makes DeserializeObject throw, and
                // the request fails with a rollback.
                var data = JsonConvert.DeserializeObject<DateTime>(json);

                // Future dates are rejected. Today itself is accepted because the test is strictly
                // greater than DateTime.Today.
                if (data > DateTime.Today) throw new Exception("Operação não permitida para data futura!");

                // The bounds come from SqlDateTime, the range of the SQL Server datetime type
                // (years 1753 to 9999). Values on or beyond either edge are rejected, so the exact
                // minimum is refused too.
                var min = (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue;
                var max = (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue;
                if (data <= min || data >= max) throw new Exception("Data inválida!");

                // DATA_FECHAMENTO_CONTABIL must already exist; this method only updates it and
                // never creates it.
                var parametro = repo.ParametrosDeSistema.ConsultaParametro("DATA_FECHAMENTO_CONTABIL");
                if (parametro == null) throw new Exception("Parâmetro de sistema não encontrado!");

                // A repository the loaded parameter already carries is kept; this request's
                // repository is used only when it has none.
                parametro.Repositorio = parametro.Repositorio ?? repo;
                // Stored as text with a zero-padded day and month and a four-digit year. The same
                // text is reused in the audit description below.
                parametro.Valor = string.Format("{0:dd/MM/yyyy}", data);

                repo.ParametrosDeSistema.SalvaParametro(parametro);
                repo.SubmitChanges();

                var descricao = "Alterado para " + parametro.Valor;
                // This overload also takes a description, so the audit entry records the new
                // value.
                new TransacaoRealizadaService().Salva(sessionId, "PARÂMETROS DE SISTEMA", "ALTERAÇÃO", parametro.Id, descricao);

                // The ParametrosDeSistema cache is cleared only after the commit, so a failed save
                // leaves it untouched. Here the cache key is WorkingUnit.DatabaseName rather than
                // the connection's database name.
                WorkingUnit.CommitTransaction();

                // limpa cache
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ParametrosDeSistema = null;

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(parametro.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Notifications are filtered by the user and profile of the session itself, not by any
        /// request argument.
        /// </summary>
        public ApiResponseDTO ListaNotificacoesDoSistema(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                // GetSession is called after ValidateSession has passed, and its Usuario supplies
                // both the id and the profile id.
                var usuario = SessionController.GetSession(sessionId).Usuario;
                var idUsuario = usuario.Id;
                var idPerfil = usuario.IdPerfil;

                var lista = new NotificacaoDoSistemaReader().ListaNotificacoes(idUsuario, idPerfil);
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Reads a FiltroDeAprovacoesDTO from the body and returns the matching approvals. No
        /// transaction is opened because nothing is written.
        /// </summary>
        public ApiResponseDTO ListaAprovacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDeAprovacoesDTO>(json);

                var lista = new AprovacoesReader().ListaAprovacoes(filtro);
                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(lista), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Looks up a single approval by its id, converted from text.
        /// </summary>
        public ApiResponseDTO ConsultaAprovacao(string sessionId, string idAprovacao)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var aprovacaoDTO = new AprovacaoReader().ConsultaAprovacao(idAprovacao.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(aprovacaoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Returns the latest approval for an operation code and an origin id, both converted from
        /// text with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaUltimaAprovacao(string sessionId, string codigoDaOperacao, string idOrigem)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var aprovacaoDTO = new AprovacaoReader().ConsultaUltimaAprovacao(codigoDaOperacao.ToInt(), idOrigem.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(aprovacaoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Saves an approval and, when its state calls for it, applies the authorised change to the
        /// record identified by IdOrigem, all inside one transaction. Each branch loads its target,
        /// changes it, saves it and writes an audit entry. Any exception, including a missing
        /// target, rolls everything back, the approval itself included.
        /// </summary>
        public ApiResponseDTO SalvaAprovacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var DTO = JsonConvert.DeserializeObject<AprovacaoDTO>(json);

                // Id 0 creates a new AprovacaoBO; any other id must match a stored approval, or
                // "Registro da aprovação não encontrado!" is thrown.
                var aprovacao = (DTO.Id == 0) ? new AprovacaoBO() : repo.Aprovacoes.ConsultaAprovacao(DTO.Id);
                if (aprovacao == null) throw new Exception("Registro da aprovação não encontrado!");

                aprovacao.Repositorio = aprovacao.Repositorio ?? repo;

                // The session's user is loaded before anything is applied and must exist even when
                // no branch needs it. Its ValorAlcadaCompras is used by the stock-adjustment
                // branch.
                var usuario = repo.Usuarios.ConsultaUsuarioDaSessao();
                if (usuario == null) throw new Exception("Cadastro do usuário não encontrado!");

                // The approval is updated and submitted first, so the IsAprovada, IsIndeferida and
                // type flags tested below are read from the updated entity.
                aprovacao.Atualiza(DTO);
                repo.Aprovacoes.SalvaAprovacao(aprovacao);
                repo.SubmitChanges();

                // Only approved or rejected approvals trigger follow-up work. In any other state,
                // only the approval record itself is saved.
                if (aprovacao.IsAprovada)
                {
                    if (aprovacao.IsAlteracaoDeVencimentoDeContaAPagar)
                    {
                        // Dados holds the requested change as JSON. For due-date changes it
                        // carries the original and proposed dates, which are used both to change
                        // the account and to write the audit text.
                        var alterVencto = JsonConvert.DeserializeObject<AlteracaoDeVencimentoDTO>(aprovacao.Dados);

                        if (aprovacao.IsCancelada)
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CANCELAMENTO", aprovacao.IdOrigem.Value, string.Format("Cancelada alteração de vencimento de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} solicitada por {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        else if (aprovacao.IsIndeferida)
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "INDEFERIMENTO", aprovacao.IdOrigem.Value, string.Format("Indeferida alteração de vencimento de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} solicitada por {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        else if (aprovacao.IsAprovada)
                        {
                            // IdOrigem.Value throws if the approval has no origin id, which fails
                            // the request and rolls it back.
                            var contaAPagar = repo.ContasAPagar.Consulta(aprovacao.IdOrigem.Value);
                            if (contaAPagar == null) throw new Exception("Conta a pagar não encontrada!");

                            contaAPagar.Repositorio = contaAPagar.Repositorio ?? repo;

                            // The payable's due date is changed from the deserialized request,
                            // then the payable is saved and submitted before its audit entry is
                            // written.
                            contaAPagar.AlteraDataDeVencimento(alterVencto);
                            repo.ContasAPagar.Salva(contaAPagar);
                            repo.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "APROVAÇÃO", aprovacao.IdOrigem.Value, string.Format("Vencimento alterado de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} conforme solicitação de {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        }
                    }
                    else if (aprovacao.IsAlteracaoDeVencimentoDeContaAReceber)
                    {
                        var alterVencto = JsonConvert.DeserializeObject<AlteracaoDeVencimentoDTO>(aprovacao.Dados);

                        if (aprovacao.IsCancelada)
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "CANCELAMENTO", aprovacao.IdOrigem.Value, string.Format("Cancelada alteração de vencimento de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} solicitada por {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        else if (aprovacao.IsIndeferida)
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "INDEFERIMENTO", aprovacao.IdOrigem.Value, string.Format("Indeferida alteração de vencimento de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} solicitada por {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        else if (aprovacao.IsAprovada)
                        {
                            // Receivable variant of the same steps, using ContasAReceber and a
                            // "CONTAS A RECEBER" audit entry.
                            var contaAReceber = repo.ContasAReceber.Consulta(aprovacao.IdOrigem.Value);
                            if (contaAReceber == null) throw new Exception("Conta a receber não encontrada!");

                            contaAReceber.Repositorio = contaAReceber.Repositorio ?? repo;

                            contaAReceber.AlteraDataDeVencimento(alterVencto);
                            repo.ContasAReceber.Salva(contaAReceber);
                            repo.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "APROVAÇÃO", aprovacao.IdOrigem.Value, string.Format("Vencimento alterado de {0:dd/MM/yyyy} para {1:dd/MM/yyyy} conforme solicitação de {2}", alterVencto.DataVencimentOriginal, alterVencto.DataVencimentoProposta, DTO.UsuarioSolicitante.Nome));
                        }
                    }
                    else if (aprovacao.IsAlteracaoDeDuplicatasDeFaturaDeVenda)
                    {
                        // For invoice duplicate changes, Dados deserializes to
                        // AlteracaoDeDuplicatasDTO, which AtualizaDuplicatas applies to the loaded
                        // invoice.
                        var alterDuplicatas = JsonConvert.DeserializeObject<AlteracaoDeDuplicatasDTO>(aprovacao.Dados);

                        if (aprovacao.IsCancelada)
                            new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "CANCELAMENTO", aprovacao.IdOrigem.Value, "Cancelamento da alteração de duplicatas solicitada por " + aprovacao.UsuarioSolicitante.Nome);
                        else if (aprovacao.IsIndeferida)
                            new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "INDEFERIMENTO", aprovacao.IdOrigem.Value, "Indeferimento da alteração de duplicatas solicitada por " + aprovacao.UsuarioSolicitante.Nome);
                        else if (aprovacao.IsAprovada)
                        {
                            var fatura = repo.Faturas.ConsultaFatura(aprovacao.IdOrigem.Value);
                            if (fatura == null) throw new Exception("Fatura não encontrada!");

                            fatura.Repositorio = fatura.Repositorio ?? repo;

                            fatura.AtualizaDuplicatas(alterDuplicatas);
                            repo.Faturas.SalvaFatura(fatura);
                            repo.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "APROVAÇÃO", aprovacao.IdOrigem.Value, "Alteração das duplicatas conforme solicitação de " + aprovacao.UsuarioSolicitante.Nome);
                        }
                    }
                    else if (aprovacao.IsAlteracaoDeDuplicatasDeNFDeVenda)
                    {
                        var alterDuplicatas = JsonConvert.DeserializeObject<AlteracaoDeDuplicatasDTO>(aprovacao.Dados);

                        if (aprovacao.IsCancelada)
                            new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "CANCELAMENTO", aprovacao.IdOrigem.Value, "Cancelamento da alteração de duplicatas solicitada por " + aprovacao.UsuarioSolicitante.Nome);
                        else if (aprovacao.IsIndeferida)
                            new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "INDEFERIMENTO", aprovacao.IdOrigem.Value, "Indeferimento da alteração de duplicatas solicitada por " + aprovacao.UsuarioSolicitante.Nome);
                        else if (aprovacao.IsAprovada)
                        {
                            // Outgoing-invoice variant of the duplicate change, using
                            // NotasFiscaisDeSaida.
                            var nf = repo.NotasFiscaisDeSaida.Consulta(aprovacao.IdOrigem.Value);
                            if (nf == null) throw new Exception("Nota fiscal não encontrada!");

                            nf.Repositorio = nf.Repositorio ?? repo;

                            nf.AtualizaDuplicatas(alterDuplicatas);
                            repo.NotasFiscaisDeSaida.Salva(nf);
                            repo.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "APROVAÇÃO", aprovacao.IdOrigem.Value, "Alteração das duplicatas conforme solicitação de " + aprovacao.UsuarioSolicitante.Nome);
                        }
                    }
                    else if (aprovacao.IsAjusteDeEstoque)
                    {
                        if (aprovacao.IsAprovada)
                        {
                            var solicitacaoDeAjuste = JsonConvert.DeserializeObject<SolicitacaoDeAjusteDeEstoqueDTO>(aprovacao.Dados);

                            // Authority check: the approving user's purchase limit must cover the
                            // adjustment value. Example: a limit of 5000 and an adjustment of 7500
                            // throws "Alçada insuficiente!" and rolls back; equal values pass.
                            if (usuario.ValorAlcadaCompras < solicitacaoDeAjuste.Ajuste.Valor) throw new Exception("Alçada insuficiente!");

                            var novoMov = new MovimentoDeEstoqueBO { Repositorio = repo };
                            novoMov.Atualiza(solicitacaoDeAjuste.Ajuste);
                            // Submitted before the balance check and before the accounting entry,
                            // because the entry's IdOrigem is taken from novoMov.Id.
                            repo.MovimentosDeEstoque.SalvaMovimento(novoMov);
                            repo.SubmitChanges();
                            // Stock balances are validated against the new movement; a failure
                            // throws and rolls back the movement as well.
                            repo.SaldosDeEstoque.Valida(novoMov);

                            var lancamento = new LancamentoContabilBO();
                            if (lancamento == null) throw new Exception("Lançamento não encontrado!");

                            lancamento.Repositorio = repo;
                            // The accounting entry is built from the LancamentoContabil inside the
                            // requested adjustment and is linked to the movement through IdOrigem
                            // before Valida runs.
                            lancamento.Atualiza(solicitacaoDeAjuste.Ajuste.LancamentoContabil);
                            lancamento.IdOrigem = novoMov.Id;
                            lancamento.Valida();
                            repo.LancamentosContabeis.Salva(lancamento);
                            repo.SubmitChanges();

                            new TransacaoRealizadaService().Salva(sessionId, "AJUSTE DE ESTOQUE", "APROVAÇÃO", novoMov.Id, "Ajuste de estoque conforme solicitação de " + aprovacao.UsuarioSolicitante.Nome);
                        }
                    }
                    else if (aprovacao.IsCompraSemOrdem)
                    {
                        // Purchases without an order go through the reader's DTO and
                        // NotaFiscalDeCompraService. The service receives this repo, so its save
                        // uses the same repository as the rest of the approval.
                        var notaFiscalDeCompraDTO = new NotaFiscalDeCompraReader().ConsultaNota(aprovacao.IdOrigem.Value);
                        if (notaFiscalDeCompraDTO == null) throw new Exception("Nota fiscal de entrada não encontrada!");

                        // The approval's situation code is copied onto the invoice's
                        // SituacaoDeCompraSemOrdem before the invoice is saved.
                        notaFiscalDeCompraDTO.SituacaoDeCompraSemOrdem = aprovacao.CodigoDaSituacao;

                        new NotaFiscalDeCompraService(repo).SalvaNota(notaFiscalDeCompraDTO);

                        new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "APROVAÇÃO", aprovacao.IdOrigem.Value, "Compra sem ordem aprovada");
                    }
                    else if (aprovacao.IsMedicaoAcimaDaContratada)
                    {
                        // A service measurement above the contracted amount takes the approval's
                        // situation code in its Aprovacao field.
                        var med = repo.MedicoesDeServicos.ConsultaMedicao(aprovacao.IdOrigem.Value);
                        if (med == null) throw new Exception("Medição não encontrada!");

                        med.Aprovacao = aprovacao.CodigoDaSituacao;
                        repo.MedicoesDeServicos.SalvaMedicao(med);
                        
                        new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "APROVAÇÃO", aprovacao.IdOrigem.Value, "Aprovação de medição acima da contratada");
                    }
                    else if (aprovacao.IsPagamentoDeTituloComAcrescimo)
                    {
                        // Payments with added charges carry the whole payment request as JSON in
                        // Dados. Once approved, it is executed through PagamentoDeTitulosService
                        // with the caller's session id.
                        var pagamentoDTO = JsonConvert.DeserializeObject<Domain.dto.PagamentoDeTitulosDTO>(aprovacao.Dados);
                        if (pagamentoDTO == null) throw new Exception("Pagamentos não encontrados!");

                        new PagamentoDeTitulosService(sessionId, pagamentoDTO).ExecutaPagamento();
                    }
                }
                else if (aprovacao.IsIndeferida)
                {
                    // For rejected approvals, only purchase-without-order and measurement
                    // approvals change their target, again by copying CodigoDaSituacao. This path
                    // loads the invoice through the repository instead of the reader.
                    if (aprovacao.IsCompraSemOrdem)
                    {
                        var nota = repo.NotasFiscaisDeCompra.ConsultaNota(aprovacao.IdOrigem.Value, repo);
                        if (nota == null) throw new Exception("Nota fiscal de entrada não encontrada!");

                        nota.SituacaoDeCompraSemOrdem = aprovacao.CodigoDaSituacao;

                        repo.NotasFiscaisDeCompra.SalvaNota(nota);
                        repo.SubmitChanges();

                        new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "INDEFERIMENTO", aprovacao.IdOrigem.Value, "Compra sem ordem indeferida");
                    }
                    else if (aprovacao.IsMedicaoAcimaDaContratada)
                    {
                        var med = repo.MedicoesDeServicos.ConsultaMedicao(aprovacao.IdOrigem.Value);
                        if (med == null) throw new Exception("Medição não encontrada!");

                        med.Aprovacao = aprovacao.CodigoDaSituacao;
                        repo.MedicoesDeServicos.SalvaMedicao(med);

                        new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "APROVAÇÃO", aprovacao.IdOrigem.Value, "Indeferimento de medição acima da contratada");
                    }
                }

                // A single commit covers the approval and whatever target record the branches
                // changed.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(aprovacao.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Records a new version of the per-profile feature permissions and inserts the permission
        /// set built from the posted DTO under that version.
        /// </summary>
        public ApiResponseDTO SalvaPermissoesPorPerfil(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var usuario = SessionController.GetSession(sessionId).Usuario;

                var reader = new StreamReader(inputStream);
                var json = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<PermissoesPorPerfilDTO>(json);

                // Each save creates a version stamped with the current local time and the session
                // user's id.
                var versao = new VersaoDePermissaoPorFuncionalidadeBO         
                {
                    DataEHora = DateTime.Now,
                    IdUsuario = usuario.Id,
                    Repositorio = repo
                };

                repo.VersoesDePermissoesPorFuncionalidade.IncluiVersao(versao);
                // Submitted first so that versao.Id is available to the builder and to the audit
                // entry.
                repo.SubmitChanges();

                var permissoes = new PermissaoPorFuncionalidadeBuilder().Cria(versao, dto);
                // The built set must contain an entry for interface element 17 under the caller's
                // own profile. If it does not, the exception is thrown after the version was
                // submitted, and the catch rolls back the transaction that holds it.
                if (!permissoes.Any(p => p.IdElementoDeInterface == 17 && p.IdPerfil == usuario.IdPerfil))
                    throw new Exception("Não é permitido remover a função de gerenciamento de permissões por funcionalidade do próprio perfil!");

                repo.PermissoesPorFuncionalidade.IncluiPermissoes(permissoes);

                // The audit entry is keyed on the new version's id rather than on any profile.
                new TransacaoRealizadaService().Salva(sessionId, "PERMISSÕES POR FUNCIONALIDADE", "INCLUSÃO", versao.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Returns the e-mail template of the given type for the company id converted from text.
        /// </summary>
        public ApiResponseDTO ConsultaModeloDeEmail(string sessionId, string tipo, string idEmpresa)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var parametroDTO = new ModeloDeEmailReader().ConsultaModelo(tipo, idEmpresa.ToInt());
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(parametroDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
