/*
 * Declares a REST contract serving fleet-integration data over GET. It returns service orders and
 * incoming invoices for a client identified by CNPJ within a date range, plus the files attached
 * to a service order. Each URI begins with a token. Dates and ids arrive as path strings, and only
 * the file download returns raw bytes as a Stream.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;
using OrdemDeServicoDTO = DataTransfer.IntegracaoFrotas.OrdemDeServicoDTO;
using NotasFiscaisDeEntradaDTO = DataTransfer.IntegracaoFrotas.NotasFiscaisDeEntradaDTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IIntegracaoFrotasService
    {
        /// <summary>
        /// dataInicial and dataFinal are strings because they are path variables. Their date format
        /// is not fixed by this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeServicos/{token}/{cnpjDoCliente}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        List<OrdemDeServicoDTO> OrdensDeServicos(string token, string cnpjDoCliente, string dataInicial, string dataFinal);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/NotasFiscaisDeEntrada/{token}/{cnpjDoCliente}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        NotasFiscaisDeEntradaDTO NotasFiscaisDeEntrada(string token, string cnpjDoCliente, string dataInicial, string dataFinal);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArquivosDeOS/{token}/{cnpjDoCliente}/{numeroDaOS}",
            ResponseFormat = WebMessageFormat.Json)]
        List<ArquivoDeOrdemDeServicoFrotasDTO> ListaArquivosDeOS(string token, string cnpjDoCliente, string numeroDaOS);

        /// <summary>
        /// The route segment is ArquivoDeOS, not the method name, so clients request
        /// /ArquivoDeOS/{token}/{idArquivo}.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ArquivoDeOS/{token}/{idArquivo}")]
        Stream ConsultaArquivoDeOS(string token, string idArquivo);
    }
}
