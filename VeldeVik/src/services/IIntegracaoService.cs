/*
 * Declares the WCF contract for integration administration. It covers fleet-integration parameters
 * and their source connections, accounting rules for purchases, fleet readings and the exceptions
 * they raise, and data import and export records. No operation has a URI template, and each takes
 * a sessionId first. Imports and exports follow the same tree, monthly listing, consult and save
 * or export pattern.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IIntegracaoService
    {
        [OperationContract]
        ParametrosDeIntegracaoFrotasDTO ConsultaParametrosDeIntegracaoFrotas(String sessionId);

        /// <summary>
        /// The save takes the same ParametrosDeIntegracaoFrotasDTO that
        /// ConsultaParametrosDeIntegracaoFrotas returns, so a read-edit-save round trip uses one
        /// type.
        /// </summary>
        [OperationContract]
        void SalvaParametrosDeIntegracaoDORNEVO(string sessionId, ParametrosDeIntegracaoFrotasDTO parametros);

        /// <summary>
        /// Takes the nested Origem type of ParametrosDeIntegracaoFrotasDTO, so a connection test
        /// needs only one origin's settings rather than the whole parameter set.
        /// </summary>
        [OperationContract]
        void TestaConexaoComBancoDeDadosDeOrigem(string sessionId, ParametrosDeIntegracaoFrotasDTO.Origem origem);

        [OperationContract]
        List<RegraDeContabilizacaoDeComprasJMKDTO> ListaRegrasDeContabilizacaoDeCompraDORNEVO(String sessionId);

        [OperationContract]
        List<LeituraFrotasProxy> ListaLeiturasFrotas(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        int RealizaLeituraImediataFrotas(string sessionId);

        [OperationContract]
        List<ExcecaoFrotasProxy> ListaExcecoesFrotas(string sessionId);

        /// <summary>
        /// Takes the ids of the ExcecaoFrotasProxy rows returned by ListaExcecoesFrotas.
        /// </summary>
        [OperationContract]
        void ReprocessaExcecoesFrotas(string sessionId, IEnumerable<int> idsExcecoes);

        [OperationContract]
        ArvoreDeImportacoesDeDadosDTO ListaArvoreDeImportacoesDeDados(string sessionId);

        /// <summary>
        /// tipo, ano and mes select the listing. ListaExportacoesDeDados below takes the same three
        /// values plus a business-unit id.
        /// </summary>
        [OperationContract]
        ImportacoesDeDadosDTO ListaImportacoesDeDados(string sessionId, string tipo, int ano, int mes);

        [OperationContract]
        ImportacaoDeDadosDTO ConsultaImportacaoDeDados(string sessionId, int idImportacao);

        [OperationContract]
        int SalvaImportacaoDeDados(string sessionId, ImportacaoDeDadosDTO importacaoDTO);

        [OperationContract]
        ArvoreDeExportacoesDeDadosDTO ListaArvoreDeExportacoesDeDados(string sessionId);

        [OperationContract]
        ExportacoesDeDadosDTO ListaExportacoesDeDados(string sessionId, string tipo, int ano, int mes, int idUnidadeDeNegocio);

        [OperationContract]
        ExportacaoDeDadosDTO ConsultaExportacaoDeDados(string sessionId, int idExportacao);

        /// <summary>
        /// Both export operations take ParametrosDeExportacaoDeDadosDTO and return an
        /// ExportacaoDeDadosDTO. That is the same type ConsultaExportacaoDeDados returns, so an
        /// export result and a later consult share one shape.
        /// </summary>
        [OperationContract]
        ExportacaoDeDadosDTO ExportaPagamentos(string sessionId, ParametrosDeExportacaoDeDadosDTO parametros);

        [OperationContract]
        ExportacaoDeDadosDTO ExportaRecebimentos(string sessionId, ParametrosDeExportacaoDeDadosDTO parametros);
    }
}
