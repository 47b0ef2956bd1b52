/*
 * Declares a WCF web contract of GET and POST operations that return ApiResponseDTO as JSON,
 * grouped under routes such as Animais, MovimentoDeRebanho, AnimaisEmEstoque and ConsumoDeRacoes.
 * GET operations carry their keys as string path segments. POST operations take their input as a
 * raw Stream that the implementation reads and deserializes. Every route begins its variables with
 * sessionId.
 */
using DataTransfer.DTO;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IPecuariaAPIService
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Animais/ConsultaPeloCodigo/{sessionId}/{codigo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaAnimalPeloCodigo(string sessionId, string codigo);

        /// <summary>
        /// The save route is singular (MovimentoDeRebanho) while the delete route is plural
        /// (MovimentosDeRebanho), so the two paths differ in more than their last word.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/MovimentoDeRebanho/Salva/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaMovimentoDeRebanho(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/MovimentosDeRebanho/Exclui/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiMovimentosDeRebanho(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/TransferenciaDeAnimais/Salva/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaTransferenciaDeAnimais(string sessionId, Stream inputStream);

        /// <summary>
        /// Both idLocal and data arrive as strings from path segments, and their format is whatever
        /// the implementation parses. An unencoded '/' inside either value splits it into extra
        /// segments, and the request then fails to match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/AnimaisEmEstoque/Lista/{sessionId}/{idLocal}/{data}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAnimaisEmEstoque(string sessionId, string idLocal, string data);

        /// <summary>
        /// Listing goes through POST so its query input travels in the body, whereas the
        /// single-record read below uses GET with idConsumo in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaConsumosDeRacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaConsumosDeRacoes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsumoDeRacoes/{sessionId}/{idConsumo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaConsumoDeRacoes(string sessionId, string idConsumo);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaConsumoDeRacoes/{sessionId}",
             ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaConsumoDeRacoes(string sessionId, Stream inputStream);

        /// <summary>
        /// Like ListaConsumosDeRacoes, this list takes its input from the Stream body, not the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/DesempenhoPorAnimal/Lista/{sessionId}",
             ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDesempenhoPorAnimal(string sessionId, Stream inputStream);

        /// <summary>
        /// idAnimal is the only key here, bound as a string from the last segment, so a missing
        /// segment gives a URI that matches no route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/CustosDeAnimal/Consulta/{sessionId}/{idAnimal}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCustosDeAnimal(string sessionId, string idAnimal);
    }
}
