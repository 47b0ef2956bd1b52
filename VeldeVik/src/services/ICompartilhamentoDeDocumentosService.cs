/*
 * Declares a WCF contract served over plain HTTP through WebInvoke. Each UriTemplate maps a verb
 * and URL pattern to an operation, and its brace placeholders bind to the parameters with the same
 * names. Most GET operations return a Stream that is written as the raw response body. Every POST
 * operation receives the request body as an unparsed Stream, so form or query data is decoded by
 * the implementing class. Only Login and GruposDeEstoque declare a JSON response format.
 */
using System.IO;
using System.ServiceModel.Web;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface ICompartilhamentoDeDocumentosService
    {
        /// <summary>
        /// UriTemplate path variables must be string parameters, and each one occupies a single
        /// segment. Values containing slashes or reserved characters must be URL-encoded by the
        /// caller. Because the response format is JSON, the returned string is written as a quoted,
        /// escaped JSON string value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Login/{nomeDoBancoDeDados}/{nomeDoUsuario}/{senha}",
            ResponseFormat = WebMessageFormat.Json)]
        string Login(string nomeDoBancoDeDados, string nomeDoUsuario, string senha);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/GruposDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        string GruposDeEstoque(string sessionId);

        /// <summary>
        /// Shares the /Login path with the segmented GET Login and the POST ExecutaLogin; the verb
        /// and the query-string form keep the templates apart. Query variables are optional, so a
        /// request without nomeDoBancoDeDados still matches and binds null.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Login?nomeDoBancoDeDados={nomeDoBancoDeDados}")]
        Stream GeraFormularioDeLogin(string nomeDoBancoDeDados);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Logotipo?nomeDoBancoDeDados={nomeDoBancoDeDados}")]
        Stream RecuperaLogotipo(string nomeDoBancoDeDados);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/Imagem?nome={nomeDaImagem}")]
        Stream RecuperaImagem(string nomeDaImagem);

        /// <summary>
        /// A fixed template with no variables. The stream content and its content type come
        /// entirely from the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/w3.css")]
        Stream RecuperaW3CSS();

        /// <summary>
        /// The Stream parameter receives the raw POST body. A Stream body parameter has to be the
        /// last parameter, and no other body parameter can be added alongside it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Login")]
        Stream ExecutaLogin(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Lista")]
        Stream ListaPastasEArquivos(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/OrdensDeServicos/Lista")]
        Stream ListaArquivosPorOrdemDeServico(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaArquivo")]
        Stream ConsultaArquivo(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CompactaArquivos")]
        Stream CompactaArquivos(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsolidaArquivosPdf")]
        Stream ConsolidaArquivosPdf(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeServicos/FormularioDeAnexos/{nomeDoBancoDeDados}/{uidOrdemDeServico}")]
        Stream GeraFormularioDeAnexosDeOrdemDeServicoDORNEVO(string nomeDoBancoDeDados, string uidOrdemDeServico);

        /// <summary>
        /// Combines query-string variables with a body stream. The two ids come from the URL, the
        /// uploaded data comes from the body, and dados therefore stays the last parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/OrdensDeServicos/RecebeAnexos?nomeDoBancoDeDados={nomeDoBancoDeDados}&uidOrdemDeServico={uidOrdemDeServico}")]
        Stream RecebeAnexosDeOrdemDeServicoFrotas(string nomeDoBancoDeDados, string uidOrdemDeServico, Stream dados);

        /// <summary>
        /// Unlike the POST approval operations, these GETs carry the database name, the uid and
        /// idUsuario in the path, all as strings. Any numeric conversion of idUsuario happens in
        /// the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/OrdensDeCompras/FormularioDeAprovacao/{nomeDoBancoDeDados}/{uidOrdemDeCompra}/{idUsuario}")]
        Stream GeraFormularioDeAprovacaoDeOrdemDeCompra(string nomeDoBancoDeDados, string uidOrdemDeCompra, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RequisicoesDeCompras/FormularioDeAprovacao/{nomeDoBancoDeDados}/{uidRequisicaoDeCompra}/{idUsuario}")]
        Stream GeraFormularioDeAprovacaoDeRequisicaoDeCompra(string nomeDoBancoDeDados, string uidRequisicaoDeCompra, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/OrdensDeCompras/Aprova")]
        Stream AprovaOrdemDeCompra(Stream queryString);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RequisicoesDeCompras/Aprova")]
        Stream AprovaRequisicaoDeCompra(Stream queryString);
    }
}
