/*
 * Exposes four JSON-over-stream endpoints for IRPF data: listing lancamentos, linking lancamentos
 * to an imovel rural, listing the LCDPR AlterData layout, and querying the balancete. Every method
 * follows the same sequence: it validates the session, calls WorkingUnit.Init with the session id,
 * reads the whole request body as JSON and deserializes it into a filter or command, calls a
 * reader or domain object, and wraps the outcome in an ApiResponseDTO. WorkingUnit.FinalizeWork is
 * called in a finally block, so it runs on both success and failure. Only the linking method
 * writes data, and it does so inside an explicit transaction.
 */
using System;
using System.IO;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using Domain.interfaces;
using DataTransfer.DTO;
using DataTransfer.Command;
using Newtonsoft.Json;

namespace VeldeVik.services
{
    public class IrpfAPIService : IIrpfAPIService
    {
        public ApiResponseDTO ListaLancamentos(string sessionId, Stream inputStream)
        {
            // ValidateSession runs before the try, so an exception it throws reaches the caller
            // instead of becoming a failed ApiResponseDTO, and FinalizeWork is not called in that
            // case.
            SessionController.ValidateSession(sessionId);

            try
            {
                // Init sits inside the try, so the finally still calls FinalizeWork even if Init
                // itself throws.
                WorkingUnit.Init(sessionId);

                StreamReader strReader = new StreamReader(inputStream);
                string jsonFiltroDeLancamentosIRPFDTO = strReader.ReadToEnd();
                // Json.NET returns null for an empty body or the literal null, and that null is
                // passed on to the reader as the filter.
                FiltroDeLancamentosIRPFDTO filtro = JsonConvert.DeserializeObject<FiltroDeLancamentosIRPFDTO>(jsonFiltroDeLancamentosIRPFDTO);

                var lancamentos = new LancamentoIRPFReader().ListaLancamentos(filtro);

                // The result is serialized on its own, so Dados holds a JSON string nested inside
                // the response rather than an object.
                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(lancamentos) };
            }
            catch (Exception e)
            {
                // Only the exception message reaches the client, with IsSucesso false and Dados
                // left unset.
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO VinculaLancamentosAImovelRural(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction starts after Init and before any repository work, so the staged
                // changes and the commit share one unit of work.
                WorkingUnit.StartTransaction();

                Repositorio db = new Repositorio();

                StreamReader strReader = new StreamReader(inputStream);
                string jsonVinculacaoDeImovelRuralCommand = strReader.ReadToEnd();
                VinculacaoDeImovelRuralCommand comando = JsonConvert.DeserializeObject<VinculacaoDeImovelRuralCommand>(jsonVinculacaoDeImovelRuralCommand);

                VinculadorDeImovelRural vinculador = new VinculadorDeImovelRural(db, comando, sessionId);
                vinculador.Vincula();

                // SubmitChanges writes what Vincula staged in db; if Vincula or SubmitChanges
                // throws, CommitTransaction is skipped and control goes to the catch.
                db.SubmitChanges();

                WorkingUnit.CommitTransaction();

                // A successful link returns no Dados, only the success flag.
                return new ApiResponseDTO() { IsSucesso = true };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaLCDPRLayoutAlterData(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader strReader = new StreamReader(inputStream);
                string jsonFiltroDoLCDPRDTO = strReader.ReadToEnd();
                FiltroDoLCDPRDTO filtro = JsonConvert.DeserializeObject<FiltroDoLCDPRDTO>(jsonFiltroDoLCDPRDTO);

                var LCDPRLayoutAlterDataDTO = new LCDPRLayoutAlterDataReader().Lista(filtro);

                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(LCDPRLayoutAlterDataDTO) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaBalancete(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader strReader = new StreamReader(inputStream);
                string jsonFiltroDoBalanceteIRPFDTO = strReader.ReadToEnd();
                FiltroDoBalanceteIRPFDTO filtro = JsonConvert.DeserializeObject<FiltroDoBalanceteIRPFDTO>(jsonFiltroDoBalanceteIRPFDTO);

                var balancete = new BalanceteIRPFReader().ConsultaBalancete(filtro);

                return new ApiResponseDTO() { IsSucesso = true, Dados = JsonConvert.SerializeObject(balancete) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
