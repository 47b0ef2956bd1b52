/*
 * Declares a WCF service contract for administration records: Perfil permission trees, Usuario,
 * ParametroDeSistema, TipoDeDocumento, Pasta and Arquivo, BoletimDeVersao, Tag, ModeloDeEmail, and
 * per-user access to locais de armazenagem, contas correntes and granjas. Every operation takes a
 * sessionId string as its first argument. The contract keeps no state between calls. No operation
 * sets IsOneWay, so even the void operations are request-reply: callers wait for completion and
 * receive any fault. Every type accepted or returned here, Domain.entity.TipoDeDocumento included,
 * has to be serializable by WCF.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// [ServiceContract] exposes the interface to WCF. Only members marked [OperationContract]
    /// become callable operations, so a method added without the attribute is invisible to clients.
    /// </summary>
    [ServiceContract]
    public interface IAdministracaoService
    {
        /// <summary>
        /// Returns an IEnumerable, which WCF enumerates while it serializes the reply. A lazily
        /// built sequence is therefore evaluated, and can fail, after the implementing method has
        /// returned.
        /// </summary>
        [OperationContract]
        IEnumerable<ElementoDeInterfaceDTO> ListaElementosDeInterface(string sessionId);

        /// <summary>
        /// The by-profile tree has no save counterpart in this contract. Only the
        /// PermissoesPorFuncionalidadeDTO shape returned by the next operation can be sent back
        /// through SalvaPermissoesPorFuncionalidade.
        /// </summary>
        [OperationContract]
        PermissoesPorPerfilDTO ConsultaArvoreDePermissoesPorPerfil(string sessionId);

        [OperationContract]
        PermissoesPorFuncionalidadeDTO ConsultaArvoreDePermissoesPorFuncionalidade(string sessionId);

        [OperationContract]
        List<PermissaoPorFuncionalidadeDTO> ListaPermissoesDoPerfil(string sessionId, int idPerfil);

        /// <summary>
        /// Takes the whole PermissoesPorFuncionalidadeDTO and returns nothing. A client that needs
        /// the stored state must call a Consulta or Lista operation afterwards.
        /// </summary>
        [OperationContract]
        void SalvaPermissoesPorFuncionalidade(string sessionId, PermissoesPorFuncionalidadeDTO permissoesDTO);

        /// <summary>
        /// Addresses one permission by the pair idPerfil and idElementoDeInterface. The element id
        /// is the same key that ListaUsuariosAtivosComPermissao combines with an empresa id.
        /// </summary>
        [OperationContract]
        PermissaoPorFuncionalidadeDTO ConsultaPermissao(string sessionId, int idPerfil, int idElementoDeInterface);

        [OperationContract]
        void RevertePermissoesPorFuncionalidade(string sessionId);

        [OperationContract]
        List<UsuarioDTO> ListaUsuarios(string sessionId);

        [OperationContract]
        List<UsuarioDTO> ListaUsuariosAtivosComPermissao(string sessionId, int idEmpresa, int idElementoDeInterface);

        [OperationContract]
        UsuarioDTO ConsultaUsuario(string sessionId, int id);

        /// <summary>
        /// Answers with an IdentificadorDTO rather than the saved UsuarioDTO. SalvaPerfil,
        /// SalvaParametroDeSistema, SalvaArquivo and SalvaPropriedadesDeDocumentoCompartilhado
        /// share this shape.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaUsuario(string sessionId, UsuarioDTO usuarioDTO);

        [OperationContract]
        void ExcluiUsuario(string sessionId, int id);

        [OperationContract]
        void AlteraSenhaDeUsuario(string sessionId, int idUsuario, string novaSenha);

        [OperationContract]
        List<PerfilDTO> ListaPerfis(string sessionId);

        [OperationContract]
        PerfilDTO ConsultaPerfil(string sessionId, int id);

        [OperationContract]
        IdentificadorDTO SalvaPerfil(string sessionId, PerfilDTO perfilDTO);

        [OperationContract]
        void ExcluiPerfil(string sessionId, int idPerfil);

        [OperationContract]
        ParametroDeSistemaDTO ConsultaParametroDeSistema(string sessionId, int id);

        /// <summary>
        /// Looks the parameter up by name instead of id. AtualizaParametroDeSistema also addresses
        /// a parameter by name.
        /// </summary>
        [OperationContract]
        ParametroDeSistemaDTO ConsultaParametroDeSistemaPorNome(string sessionId, string nome);

        [OperationContract]
        List<ParametroDeSistemaDTO> ListaParametrosDeSistema(string sessionId);

        [OperationContract]
        IdentificadorDTO SalvaParametroDeSistema(string sessionId, ParametroDeSistemaDTO parametroDTO);

        [OperationContract]
        void SalvaParametrosDasRetencoesDeImpostos(string sessionId, ParametrosDasRetencoesDeImpostosDTO parametros);

        /// <summary>
        /// Unlike SalvaParametroDeSistema, this takes a bare name and value string and returns a
        /// byte array. The contract gives those bytes no structure.
        /// </summary>
        [OperationContract]
        Byte[] AtualizaParametroDeSistema(string sessionId, string nome, string valor);

        /// <summary>
        /// The TipoDeDocumento operations exchange the Domain.entity class directly instead of a
        /// DTO. Any change to that entity's serializable members therefore changes this wire
        /// contract.
        /// </summary>
        [OperationContract]
        Domain.entity.TipoDeDocumento ConsultaTipoDeDocumento(string sessionId, int id);

        [OperationContract]
        IEnumerable<Domain.entity.TipoDeDocumento> ListaTiposDeDocumentos(string sessionId);

        [OperationContract]
        Domain.entity.TipoDeDocumento SalvaTipoDeDocumento(string sessionId, Domain.entity.TipoDeDocumento tipoDeDocumento);

        /// <summary>
        /// This is the only delete in this contract that reports a Boolean. The other Exclui
        /// operations return void and can signal failure only through a fault.
        /// </summary>
        [OperationContract]
        Boolean ExcluiTipoDeDocumento(string sessionId, int id);

        /// <summary>
        /// The folder list returns PastaProxy rows, while ConsultaPasta and SalvaPasta use
        /// PastaDTO, so a list row and the full record are different types.
        /// </summary>
        [OperationContract]
        List<PastaProxy> ListaPastas(string sessionId);

        [OperationContract]
        PastaDTO ConsultaPasta(string sessionId, int idPasta);

        /// <summary>
        /// Returns a PastaDTO rather than an identifier, as SalvaTag and SalvaTipoDeDocumento also
        /// return their full type.
        /// </summary>
        [OperationContract]
        PastaDTO SalvaPasta(string sessionId, PastaDTO pasta);

        [OperationContract]
        void ExcluiPasta(string sessionId, int idPasta);

        [OperationContract]
        List<PastaDTO.Permissao> ListaPermissoesPadraoDePasta(string sessionId);

        [OperationContract]
        List<ArquivoDTO> ListaArquivos(string sessionId, int idPasta);

        [OperationContract]
        List<ArquivoDTO> ListaArquivosUsandoId(string sessionId, IEnumerable<Int32> idsArquivos);

        [OperationContract]
        ArquivoDTO ConsultaArquivo(string sessionId, int idArquivo);

        [OperationContract]
        PropriedadesDeDocumentoCompartilhadoDTO ConsultaPropriedadesDeDocumentoCompartilhado(string sessionId, int idArquivo);

        [OperationContract]
        IdentificadorDTO SalvaArquivo(string sessionId, ArquivoDTO arquivo);

        /// <summary>
        /// Batch form of SalvaArquivo. It takes an IEnumerable of ArquivoDTO and returns a List of
        /// IdentificadorDTO.
        /// </summary>
        [OperationContract]
        List<IdentificadorDTO> SalvaArquivos(string sessionId, IEnumerable<ArquivoDTO> arquivos);

        [OperationContract]
        void ExcluiArquivos(string sessionId, IEnumerable<Int32> idsArquivos);

        [OperationContract]
        IdentificadorDTO SalvaPropriedadesDeDocumentoCompartilhado(string sessionId, PropriedadesDeDocumentoCompartilhadoDTO propriedades);

        [OperationContract]
        void AlteraPastaDeDocumentosCompartilhados(string sessionId, IEnumerable<Int32> idsArquivos, int idPasta);

        /// <summary>
        /// In one call it combines the file ids, an origem string with a List of origin ids, and a
        /// target folder id.
        /// </summary>
        [OperationContract]
        void ReanexaArquivos(string sessionId, IEnumerable<Int32> idsArquivos, string origem, List<Int32> idsOrigens, int idPasta);

        [OperationContract]
        List<BoletimDeVersaoDTO> ListaBoletinsDeVersoes(string sessionId);

        /// <summary>
        /// Takes the BoletimDeVersao ids as a List and returns nothing, so the client does not
        /// learn which ids were recorded.
        /// </summary>
        [OperationContract]
        void RegistraVisualizacaoDeBoletinsDeVersao(string sessionId, List<int> idsBoletins);

        [OperationContract]
        PermissoesEPreferenciasDTO ConsultaPermissoesEPreferencias(string sessionId);

        /// <summary>
        /// Void, and its only argument is the session. The caller gets either success or a fault,
        /// with no detail about what was refreshed.
        /// </summary>
        [OperationContract]
        void AtualizaCache(string sessionId);

        [OperationContract]
        List<TagDTO> ListaTags(string sessionId);

        /// <summary>
        /// A second listing of the same Tag records, returned as TagProxy instead of TagDTO.
        /// </summary>
        [OperationContract]
        List<TagProxy> ListaTagsProxy(string sessionId);

        [OperationContract]
        TagDTO ConsultaTag(string sessionId, int idTag);

        [OperationContract]
        TagDTO SalvaTag(string sessionId, TagDTO tag);

        [OperationContract]
        void ExcluiTag(string sessionId, int idTag);

        [OperationContract]
        List<ModeloDeEmailDTO> ListaModelosDeEmail(string sessionId);

        /// <summary>
        /// Each of the three access listings is keyed by an idUsuario. Only the contas correntes
        /// and locais de armazenagem variants have a Salva counterpart here; granjas has none.
        /// </summary>
        [OperationContract]
        PermissoesDeAcessoALocaisDeArmazenagemDTO ListaPermissoesDeAcessoALocaisDeArmazenagem(string sessionId, int idUsuario);

        [OperationContract]
        PermissoesDeAcessoAContasCorrentesDTO ListaPermissoesDeAcessoAContasCorrentes(string sessionId, int idUsuario);

        [OperationContract]
        PermissoesDeAcessoAGranjasDTO ListaPermissoesDeAcessoAGranjas(string sessionId, int idUsuario);

        [OperationContract]
        void SalvaPermissoesDeAcessoAContasCorrentes(string sessionId, PermissoesDeAcessoAContasCorrentesDTO permissoesDTO);

        [OperationContract]
        void SalvaPermissoesDeAcessoALocaisDeArmazenagem(string sessionId, PermissoesDeAcessoALocaisDeArmazenagemDTO permissoesDTO);
    }
}
