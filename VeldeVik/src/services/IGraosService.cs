/*
 * Declares a WCF service contract for grain records. It covers classification tables, romaneios,
 * DeterminacaoDeUmidade records, storage costs and product classifications. Every operation takes
 * the session identifier first. Results mix DTOs, proxies, the domain entity Romaneio and
 * Domain.view types. Where entity or view types are returned directly, their serializable members
 * become part of the wire contract, so changes to them reach clients.
 */
using System;
using System.Collections.Generic;
using Domain.view;
using DataTransfer.DTO;
using Domain.entity;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IGraosService
    {
        /// <summary>
        /// The two listings return the same tables as different element types, proxy or DTO, so
        /// callers choose the shape they need.
        /// </summary>
        [OperationContract]
        List<TabelaDeClassificacaoDeGraosProxy> ListaTabelasDeClassificacaoProxy(string sessionId);

        [OperationContract]
        List<TabelaDeClassificacaoDeGraosDTO> ListaTabelasDeClassificacaoDTO(string sessionId);

        [OperationContract]
        TabelaDeClassificacaoDeGraosDTO ConsultaTabelaDeClassificacao(string sessionId, int idTabela);

        [OperationContract]
        IdentificadorDTO SalvaTabelaDeClassificacao(string sessionId, TabelaDeClassificacaoDeGraosDTO tabelaDTO);

        [OperationContract]
        void ExcluiTabelaDeClassificacao(string sessionId, int idTabela);

        /// <summary>
        /// Returns the Romaneio entity directly, while ConsultaRomaneioDeEntrada returns a
        /// RomaneioDeEntradaDTO.
        /// </summary>
        [OperationContract]
        Romaneio ConsultaRomaneio(string sessionId, int id);

        [OperationContract]
        RomaneioDeEntradaDTO ConsultaRomaneioDeEntrada(string sessionId, int idRomaneio);

        [OperationContract]
        IdentificadorDTO SalvaRomaneioDeEntrada(string sessionId, RomaneioDeEntradaDTO romaneio);

        [OperationContract]
        void SalvaRomaneiosDeEntrada(string sessionId, IEnumerable<RomaneioDeEntradaDTO> romaneios);

        [OperationContract]
        List<string> ListaLocaisDeDestinoDosRomaneios(string sessionId);

        [OperationContract]
        ArvoreDeCargasDTO ConsultaArvoreDeCargas(string sessionId);

        [OperationContract]
        RomaneiosDTO ListaCargasPorAnoSafraProduto(string sessionId, int idAnoAgricola, string safra, int idCultura);

        /// <summary>
        /// Sends and receives the same RomaneioZalratiaDTO type as a sequence, so many romaneios
        /// are handled in one round trip.
        /// </summary>
        [OperationContract]
        IEnumerable<RomaneioZalratiaDTO> ConsultaIdsDeRomaneiosZalratia(string sessionId, IEnumerable<RomaneioZalratiaDTO> romaneios);

        [OperationContract]
        List<MotoristaDTO> ListaMotoristas(string sessionId);

        /// <summary>
        /// View types from Domain.view are returned as they are, so changing those views changes
        /// what clients deserialize.
        /// </summary>
        [OperationContract]
        IEnumerable<ViewMovimentacaoDeGraos> ListaMovimentacaoDeGraos(string sessionId, int idAnoAgricola, string safra);

        [OperationContract]
        List<ViewDescontoPorCarga> ListaDescontosPorCarga(string sessionId, int idCultura, int idAnoAgricola);

        [OperationContract]
        EvolucaoDeColheitaDTO MontaRelatorioDeEvolucaoDeColheita(string sessionId, int idAnoAgricola, string safra);

        /// <summary>
        /// Narrows by a DateTime range plus two id sequences. Each sequence is serialized into the
        /// request, so large id sets enlarge the message.
        /// </summary>
        [OperationContract]
        PainelDaRecepcaoDeGraosDTO MontaPainelDaRecepcaoDeGraos(string sessionId, DateTime dataInicial, DateTime dataFinal, IEnumerable<int> idsItensDeEstoque, IEnumerable<int> idsLocaisDeArmazenagem);

        [OperationContract]
        List<DeterminacaoDeUmidadeDTO> ListaDeterminacoesDeUmidade(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<DeterminacaoDeUmidadeDTO> ListaDeterminacoesDeUmidadeSemVinculo(string sessionId, string nomeDoProduto);

        [OperationContract]
        DeterminacaoDeUmidadeDTO ConsultaDeterminacaoDeUmidade(string sessionId, int idDeterminacao);

        [OperationContract]
        IdentificadorDTO SalvaDeterminacaoDeUmidade(string sessionId, DeterminacaoDeUmidadeDTO determinacao);

        /// <summary>
        /// The batch save returns the determinations back, while the single save above returns only
        /// an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IEnumerable<DeterminacaoDeUmidadeDTO> SalvaDeterminacoesDeUmidade(string sessionId, IEnumerable<DeterminacaoDeUmidadeDTO> determinacoes);

        [OperationContract]
        void ExcluiDeterminacaodeUmidade(string sessionId, int idDeterminacao);

        [OperationContract]
        CustosDeArmazenagemTree CarregaArvoreDeCustosDeArmazenagem(string sessionId);

        /// <summary>
        /// Three operations take the same idsCustos sequence type, so the same selection of cost
        /// ids can be passed to any of them.
        /// </summary>
        [OperationContract]
        void ZeraQuebrasTecnicas(string sessionId, IEnumerable<int> idsCustos);

        [OperationContract]
        void ExcluiCustosDeArmazenagem(string sessionId, IEnumerable<int> idsCustos);

        [OperationContract]
        void ExcluiQuebrasTecnicas(string sessionId, IEnumerable<int> idsCustos);

        [OperationContract]
        ClassificacoesDeProdutosDTO ListaClassificacoesDeProdutosSemVinculo(string sessionId, int idCultura);

        [OperationContract]
        ClassificacoesDeProdutosDTO ListaClassificacoesDeExpedicaoDeProdutosSemVinculo(string sessionId, int idCultura);

        [OperationContract]
        ClassificacaoDeProdutoDTO ConsultaClassificacaoDeProduto(string sessionId, int idClassificacao);

        [OperationContract]
        void ExcluiClassificacoesDeProdutos(string sessionId, IEnumerable<int> idsClassificacoes);

        [OperationContract]
        ProducaoPorTipoDTO ConsultaProducaoPorTipo(string sessionId, FiltroDeProducaoPorTipoDTO filtro);
    }
}
