/*
 * Serves fleet-integration endpoints protected by a shared token stored as the system parameter
 * TOKEN_INTEGRACAO_FROTAS: service orders, inbound invoices, the file list of a service order, and
 * a single file download. Each method opens a WorkingUnit without a session, reads that parameter
 * through Repositorio, requires the caller's token to equal it exactly, calls one reader, and
 * calls FinalizeWork in finally. The first two methods open the unit with a fixed literal, while
 * the two file methods derive it from the first label of the request host. Error handling differs:
 * OrdensDeServicos and ConsultaArquivoDeOS let exceptions propagate, and the other two put the
 * message into their returned object.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Constants.VO;

using DataAccess.Context;
using DataAccess.Reader;

using DataTransfer.DTO;
using DataTransfer.IntegracaoFrotas;
using OrdemDeServicoDTO = DataTransfer.IntegracaoFrotas.OrdemDeServicoDTO;
using NotasFiscaisDeEntradaDTO = DataTransfer.IntegracaoFrotas.NotasFiscaisDeEntradaDTO;

using ICSharpCode.SharpZipLib.Zip;
using Infra.TypeExtension;
using RestSharp;

namespace VeldeVik.services
{
    public class IntegracaoFrotasService : IIntegracaoFrotasService
    {
        public List<OrdemDeServicoDTO> OrdensDeServicos(string token, string cnpjDoCliente, string dataInicial, string dataFinal)
        {
            try
            {
                WorkingUnit.InitWithoutSession("TALDAVIO");

                var repository = new Repositorio();
                // The stored token must be non-blank, or every call fails. The comparison below is
                // an ordinal, case-sensitive string equality, so no trimming or case folding is
                // applied to either side.
                var tokenDeIntegracao = repository.ParametrosDeSistema.ValorDeParametro("TOKEN_INTEGRACAO_FROTAS");

                if(string.IsNullOrWhiteSpace(tokenDeIntegracao))
                    throw new Exception("Token de integração não definido.");

                if (token != tokenDeIntegracao)
                    throw new Exception("Token incorreto!");

                // Both dates are given to PeriodoDTO with the ddMMyyyy pattern, so 1 March 2024
                // arrives as 01032024.
                var periodo = new PeriodoDTO(dataInicial, dataFinal, "ddMMyyyy");

                // There is no catch in this method, so token errors and reader failures reach the
                // caller as faults after FinalizeWork runs.
                var nfes = new OrdemDeServicoFrotasReader().ListaOrdens(cnpjDoCliente, periodo);

                return nfes;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotasFiscaisDeEntradaDTO NotasFiscaisDeEntrada(string token, string cnpjDoCliente, string dataInicial, string dataFinal)
        {
            try
            {
                WorkingUnit.InitWithoutSession("TALDAVIO");

                var repository = new Repositorio();
                var tokenDeIntegracao = repository.ParametrosDeSistema.ValorDeParametro("TOKEN_INTEGRACAO_FROTAS");

                if (string.IsNullOrWhiteSpace(tokenDeIntegracao))
                    throw new Exception("Token de integração não definido.");

                if (token != tokenDeIntegracao)
                    throw new Exception("Token incorreto!");

                var periodo = new PeriodoDTO(dataInicial, dataFinal, "ddMMyyyy");

                var nfes = new NotasFiscaisDeEntradaReader().ListaNotas(cnpjDoCliente, periodo);

                return nfes;
            }
            catch(Exception exception)
            {
                // On any failure the caller receives a DTO with only Mensagem filled, instead of a
                // fault.
                return new NotasFiscaisDeEntradaDTO
                {
                    Mensagem = exception.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ArquivoDeOrdemDeServicoFrotasDTO> ListaArquivosDeOS(string token, string cnpjDoCliente, string numeroDaOS)
        {
            try
            {
                // All input checks happen before a work unit is opened, so malformed input is
                // reported without querying the parameter store; FinalizeWork in the finally still
                // runs.
                if (string.IsNullOrWhiteSpace(token))
                    throw new Exception("Token não informado!");

                if (string.IsNullOrWhiteSpace(cnpjDoCliente))
                    throw new Exception("CNPJ do cliente não informado!");

                if (!Infra.Service.ValidadorDeCnpj.Valida(cnpjDoCliente))
                    throw new Exception("CNPJ do cliente inválido!");

                if (string.IsNullOrWhiteSpace(numeroDaOS))
                    throw new Exception("Número da OS não informado!");

                if(!numeroDaOS.IsInt())
                    throw new Exception("Número da OS inválido!");

                // The database key is the first dot-separated label of the request host,
                // uppercased, so a host whose first label is filial opens the unit as FILIAL.
                var database = System.ServiceModel.OperationContext.Current.IncomingMessageProperties.Via.Host.Split('.')[0].ToUpper();
                WorkingUnit.InitWithoutSession(database);

                var repository = new Repositorio();
                var tokenDeIntegracao = repository.ParametrosDeSistema.ValorDeParametro("TOKEN_INTEGRACAO_FROTAS");

                if (string.IsNullOrWhiteSpace(tokenDeIntegracao))
                    throw new Exception("Token de integração não definido.");

                if (token != tokenDeIntegracao)
                    throw new Exception("Token incorreto!");

                var arquivos = new ArquivoDeOrdemDeServicoFrotasReader().ListaArquivos(cnpjDoCliente, numeroDaOS.ToInt());
                
                var webHostHeaderAddress = System.ServiceModel.OperationContext.Current.IncomingMessageProperties.Via.Authority;
                var scheme = System.ServiceModel.OperationContext.Current.IncomingMessageProperties.Via.Scheme;

                foreach (var arquivo in arquivos)
                {
                    // Each file gets a download address built from the incoming request's scheme
                    // and authority (host plus any non-default port), with the caller's token and
                    // the file id as path segments.
                    arquivo.Url = $"{scheme}://{webHostHeaderAddress}/IntegracaoFrotas/ArquivoDeOS/{token}/{arquivo.Id}";
                }

                return arquivos;
            }
            catch (Exception exception)
            {
                // Failures come back as a one-element list whose Nome carries the error message,
                // so callers see a list of the same type as on success.
                return new List<ArquivoDeOrdemDeServicoFrotasDTO>
                {
                    new ArquivoDeOrdemDeServicoFrotasDTO
                    {
                        Nome = exception.Message
                    }
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Stream ConsultaArquivoDeOS(string token, string idArquivo)
        {
            try
            {
                if (!idArquivo.IsInt())
                    throw new Exception("Id do arquivo inválido!");


                var database = System.ServiceModel.OperationContext.Current.IncomingMessageProperties.Via.Host.Split('.')[0].ToUpper();
                WorkingUnit.InitWithoutSession(database);

                var repository = new Repositorio();
                var tokenDeIntegracao = repository.ParametrosDeSistema.ValorDeParametro("TOKEN_INTEGRACAO_FROTAS");

                if (string.IsNullOrWhiteSpace(tokenDeIntegracao))
                    throw new Exception("Token de integração não definido.");

                // Unlike the other methods, this one rejects a blank token in the same check as a
                // mismatched one.
                if (string.IsNullOrWhiteSpace(token) || token != tokenDeIntegracao)
                    throw new Exception("Token incorreto!");

                var arquivo = new ArquivosReader().ConsultaArquivo(idArquivo.ToInt());
                // The stored extension is normalised before the MIME lookup: ".PDF " becomes pdf.
                // A missing extension leaves both values null, and the response falls back to
                // application/octet-stream.
                var extensao = !String.IsNullOrEmpty(arquivo.Extensao) ? arquivo.Extensao.Replace(".", "").Trim().ToLower() : null;
                var tipoMime = !String.IsNullOrEmpty(extensao) ? MimeTypeVO.Consulta(extensao) : null;

                System.ServiceModel.Web.WebOperationContext.Current.OutgoingResponse.ContentType = tipoMime?.Tipo ?? "application/octet-stream";

                return new MemoryStream(arquivo.Dados);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
