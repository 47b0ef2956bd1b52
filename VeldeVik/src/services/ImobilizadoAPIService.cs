/*
 * Exposes fixed-asset maintenance and depreciation operations as endpoints that take a session id
 * and, mostly, a JSON request body. Each method initializes the working unit for the session,
 * reads or writes through readers or a Repositorio, and returns an ApiResponseDTO whose Dados is
 * the result serialized to a JSON string. Exceptions inside the try become IsSucesso false with
 * the exception message, and FinalizeWork closes the working unit in every case. The save and
 * delete methods also open a transaction, record an audit entry through TransacaoRealizadaService
 * and commit only after both succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infra.TypeExtension;
using DataAccess.Context;
using Domain.Imobilizado;
using BusinessObjects.service;
using Newtonsoft.Json;
using DataAccess.Reader;
using Domain.normalizer;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    public class ImobilizadoAPIService : IImobilizadoAPIService
    {
        public ApiResponseDTO ListaManutencoesDeAtivoFixo(string sessionId, Stream inputStream)
        {
            // Because this check precedes the try, any exception it throws reaches the caller
            // instead of a failed response, and neither rollback nor FinalizeWork runs for it; the
            // save, delete and depreciation methods do the same.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var jsonStr = streamReader.ReadToEnd();

                var periodo = JsonConvert.DeserializeObject<BasicPeriodoDTO>(jsonStr);

                var manutencoes = new ManutencoesDeAtivoFixoReader().ListaManutencoes(periodo);
                // Dados carries the list as a JSON string rather than as an object.
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(manutencoes)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // Runs on success and failure alike, after the response object has been built.
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaManutencaoDeAtivoFixo(string sessionId, string idManutencao)
        {
            try
            {
                // Unlike the other methods, the session check is inside the try here, so its
                // failure comes back as IsSucesso false with the exception message.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var manutencao = new ManutencaoDeAtivoFixoReader().ConsultaManutencao(idManutencao.ToInt());
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(manutencao)
                };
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

        public ApiResponseDTO SalvaManutencaoDeAtivoFixo(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var jsonStr = streamReader.ReadToEnd();

                var dto = JsonConvert.DeserializeObject<ManutencaoDeAtivoFixoDTO>(jsonStr);

                // An Id of 0 makes a new maintenance; any other Id must already exist, otherwise
                // the exception below goes to the catch and rolls back.
                var manutencao =
                    dto.Id == 0
                        ? new ManutencaoDeAtivoFixoBO()
                        : repositorio.ManutencoesDeAtivoFixo.ConsultaManutencao(dto.Id);
                if (manutencao == null)
                    throw new Exception("Manutenção não encontrada!");

                // A repository the loaded maintenance already holds is kept; otherwise it gets
                // this request's Repositorio.
                manutencao.Repositorio = manutencao.Repositorio ?? repositorio;
                manutencao.Atualiza(dto);
                repositorio.ManutencoesDeAtivoFixo.SalvaManutencao(manutencao);
                // Changes are submitted before the audit entry, which reads manutencao.Id.
                repositorio.SubmitChanges();

                var acao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "MANUTENÇÕES DO ATIVO FIXO", acao, manutencao.Id);

                // The commit follows both the save and its audit entry, so a failure in either
                // rolls back the two together.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(manutencao.Identificador)
                };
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

        public ApiResponseDTO ExcluiManutencoesDeAtivoFixo(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var jsonStr = streamReader.ReadToEnd();

                // The body is a JSON array of ids, such as [3, 7]; the same ids are written to the
                // audit entry after the deletion is submitted.
                var ids = JsonConvert.DeserializeObject<IEnumerable<int>>(jsonStr);
                repositorio.ManutencoesDeAtivoFixo.ExcluiManutencoes(ids);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "MANUTENÇÕES DO ATIVO FIXO", "EXCLUSÃO", ids);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO()
                {
                    IsSucesso = true
                };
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

        public ApiResponseDTO ListaDepreciacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var jsonStr = streamReader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDepreciacoesDTO>(jsonStr);

                var depreciacoes = new DepreciacoesReader().ListaDepreciacoes(filtro);
                // Its return value is not used, so only what it changes in the list reaches the
                // serialized response.
                DepreciacoesNormalizer.Normalize(depreciacoes);
                return new ApiResponseDTO()
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(depreciacoes)
                };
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
    }
}
