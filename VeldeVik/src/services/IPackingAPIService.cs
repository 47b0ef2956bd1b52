/*
 * Declares a WCF web contract whose routes are grouped under prefixes such as PackingHouses,
 * Embaladeiras, OrdensDeProducao, FichasTecnicas and RegistroDaProducao. Every operation returns
 * ApiResponseDTO serialized as JSON. GET operations take identifiers as string path segments that
 * the implementation must parse. Every POST takes its body as a raw Stream that the implementation
 * reads and deserializes. Each route starts its variables with sessionId, so every operation here
 * requires a session id in the URI.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
	[ServiceContract]
    public interface IPackingAPIService
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/PackingHouses/ListaPackingHouses/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPackingHouses(string sessionId);

        /// <summary>
        /// UriTemplate path variables bind only to string parameters, so idPacking and the other
        /// ids in this contract arrive as text for the implementation to convert. A non-numeric
        /// value still matches the route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/PackingHouse/{sessionId}/{idPacking}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPackingHouse(string sessionId, string idPacking);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Embaladeiras/ListaEmbaladeiras/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaEmbaladeiras(string sessionId);

        /// <summary>
        /// This POST sets no RequestFormat, but because its parameter is a Stream the body is
        /// passed through unparsed either way, the same as for the POSTs that declare Json.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Embaladeiras/SalvaEmbaladeira/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaEmbaladeira(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Embaladeira/{sessionId}/{idEmbaladeira}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaEmbaladeira(string sessionId, string idEmbaladeira);

        /// <summary>
        /// The template holds only sessionId, so the records to remove are identified entirely by
        /// the parsed Stream body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiEmbaladeiras/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiEmbaladeiras(string sessionId, Stream inputStream);

        /// <summary>
        /// This list is read through POST rather than GET, so its query input comes from the Stream
        /// body instead of URI segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ProducaoPorEmbaladeira/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaProducaoPorEmbaladeira(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/OrdensDeProducao/SalvaOrdemDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaOrdemDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes no input beyond sessionId, so the result is not narrowed by any URI parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeProducao/ListaArvore/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDeOrdensDeProducaoPacking(string sessionId);

        /// <summary>
        /// These three GETs share the /OrdensDeProducao/Lista prefix and differ only in segment
        /// count. Two variables match ListaOrdensDeProducaoPacking, three match
        /// ListaOrdensDeProducaoAno and four match ListaOrdensDeProducaoMes. For example,
        /// /OrdensDeProducao/Lista/s/p/x/y binds sessionId=s, idPacking=p, ano=x, mes=y as strings.
        /// Adding or removing a segment in one template can make two of them collide.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeProducao/Lista/{sessionId}/{idPacking}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeProducaoPacking(string sessionId, string idPacking);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeProducao/Lista/{sessionId}/{idPacking}/{ano}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeProducaoAno(string sessionId, string idPacking, string ano);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeProducao/Lista/{sessionId}/{idPacking}/{ano}/{mes}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeProducaoMes(string sessionId, string idPacking, string ano, string mes);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdemDeProducao/{sessionId}/{idOrdem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaOrdemDeProducao(string sessionId, string idOrdem);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiOrdensDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiOrdensDeProducao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EntradaDeMateriaPrima/SalvaEntrada/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaEntrada(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EntradaDeMateriaPrima/ExcluiEntrada/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiEntrada(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/FichasTecnicas/SalvaFicha/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaFichaTecnica(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/FichasTecnicas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFichasTecnicas(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/FichasTecnicas/FichasPeloProduto/{sessionId}/{idProduto}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFichasTecnicasPeloProduto(string sessionId, string idProduto);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/FichasTecnicas/FichasDaOrdem/{sessionId}/{idOrdem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFichasTecnicasDaOrdem(string sessionId, string idOrdem);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/FichasTecnicas/Ficha/{sessionId}/{idFicha}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaFichaTecnica(string sessionId, string idFicha);

        /// <summary>
        /// descricao is matched as a path segment, so a description containing reserved URL
        /// characters must be percent-encoded by the caller.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/FichasTecnicas/FichaPelaDescricao/{sessionId}/{descricao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaFichaTecnicaPelaDescricao(string sessionId, string descricao);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/FichasTecnicas/ExcluiFichas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiFichasTecnicas(string sessionId, Stream inputStream);

        /// <summary>
        /// SalvaPalletsDaProducao and SalvaPalletDaProducao differ by one letter in both method
        /// name and route, so a client posting to the wrong one reaches a different implementation
        /// method.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistroDaProducao/SalvaPalletsDaProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPalletsDaProducao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistroDaProducao/SalvaPalletDaProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPalletDaProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// This GET uses a variable where the sibling RegistroDaProducao GET routes use a literal
        /// second segment. A request such as /RegistroDaProducao/s/o binds s to sessionId and o to
        /// idOrdem, while the four-segment GET routes below match on their literal name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RegistroDaProducao/{sessionId}/{idOrdem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPalletsDaProducao(string sessionId, string idOrdem);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RegistroDaProducao/ConsultaPalletDaProducao/{sessionId}/{idPallet}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPalletDaProducao(string sessionId, string idPallet);

        /// <summary>
        /// numeroDeIds arrives as a path string, so the implementation must parse it into a count
        /// and handle zero, negative or non-numeric values itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RegistroDaProducao/GeraIdsDeNovasCaixas/{sessionId}/{numeroDeIds}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraIdsDeNovasCaixas(string sessionId, string numeroDeIds);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RegistroDaProducao/NumeroDoPallet/{sessionId}/{idPackingHouse}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaMaiorNumeroDoPallet(string sessionId, string idPackingHouse);

        /// <summary>
        /// The template holds only sessionId, so what is removed is identified only in the Stream
        /// body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistroDaProducao/ExcluiCaixasDoPallet/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiCaixasDoPallet(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Expedicoes/SalvaExpedicao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaExpedicao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
           UriTemplate = "/Expedicoes/ConsultaExpedicao/{sessionId}/{idExpedicao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaExpedicao(string sessionId, string idExpedicao);

        /// <summary>
        /// Confirmacoes has only this save route in the contract, and no GET reads a confirmation
        /// back through this interface.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Confirmacoes/SalvaConfirmacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaConfirmacao(string sessionId, Stream inputStream);

        /// <summary>
        /// The GET /Descartes/{sessionId}/{idOrdem} and the POST
        /// /Descartes/SalvaDescartes/{sessionId} both have three segments. They are kept apart by
        /// their HTTP methods.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Descartes/{sessionId}/{idOrdem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaDescartes(string sessionId, string idOrdem);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Descartes/SalvaDescartes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaDescartes(string sessionId, Stream inputStream);

        /// <summary>
        /// NotasFiscaisDeSaida likewise exposes only a save route here, taking sessionId from the
        /// path and everything else from the Stream body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/NotasFiscaisDeSaida/SalvaNota/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNota(string sessionId, Stream inputStream);
    }
}
