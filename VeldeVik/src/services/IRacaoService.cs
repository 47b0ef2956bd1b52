/*
 * Declares the WCF contract for the feed operation. It covers granjas, feed orders and their
 * items, batches, loading orders with embarkation and delivery reversal, monthly feed inventories,
 * ingredient demand, feed costs and consumption, and corn quality analyses. Each operation takes a
 * sessionId first and has no URI template. Granja and order operations exchange domain entities
 * directly, while the DTO-based saves return IdentificadorDTO.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.entity;
using Domain.view;
using Domain.dto;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IRacaoService
    {
        /// <summary>
        /// String, Boolean and Int32 are the same CLR types as string, bool and int. These
        /// operations therefore serialize exactly like the others in this contract.
        /// </summary>
        [OperationContract]
        IEnumerable<Granja> ListaGranjas(String sessionId, Boolean ativas, Boolean inativas);

        [OperationContract]
        Granja ConsultaGranja(String sessionId, Int32 idGranja);

        /// <summary>
        /// The granja argument is a serialized copy, so anything the service sets on it reaches the
        /// caller only through the returned Granja.
        /// </summary>
        [OperationContract]
        Granja SalvaGranja(String sessionId, Granja granja);

        /// <summary>
        /// Granjas and pedidos are deleted by passing the whole entity, whereas loading orders,
        /// inventories, consumptions and analyses are deleted by id.
        /// </summary>
        [OperationContract]
        void ExcluiGranja(String sessionId, Granja granja);

        [OperationContract]
        List<CentroDeCustoDTO> ListaCentrosDeCustosAtivosRelacionadosAGranjas(String sessionId);

        [OperationContract]
        List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagemRelacionadosAGranjas(String sessionId);

        /// <summary>
        /// Lists an order's items separately from ConsultaPedido, which returns the PedidoDeRacao
        /// itself.
        /// </summary>
        [OperationContract]
        IEnumerable<ItemDePedidoDeRacao> ListaItensDoPedido(String sessionId, Int32 idPedido);

        [OperationContract]
        PedidoDeRacao ConsultaPedido(String sessionId, Int32 idPedido);

        [OperationContract]
        PedidoDeRacao SalvaPedido(String sessionId, PedidoDeRacao pedido);

        [OperationContract]
        void ExcluiPedido(String sessionId, PedidoDeRacao pedido);

        [OperationContract]
        PedidosComSaldoAEmbarcarDTO ListaPedidosComSaldoAEmbarcar(string sessionId);

        [OperationContract]
        BateladaDeRacaoDTO ConsultaBatelada(string sessionId, int idBatelada);

        [OperationContract]
        void AtualizaObservacoesDeBatelada(string sessionId, int idBatelada, string observacoes);

        [OperationContract]
        OrdensDeCarregamentoDeRacoesDTO ListaOrdensDeCarregamento(string sessionId, FiltroDeOrdensDeCarregamentoDeRacoesDTO filtro);

        [OperationContract]
        void ExcluiOrdemDeCarregamento(string sessionId, int idOrdem);

        [OperationContract]
        IEnumerable<String> ListaMotoristasQueEntregamRacoes(String sessionId);

        [OperationContract]
        IEnumerable<String> ListaPlacasDeVeiculosQueEntregamRacoes(String sessionId);

        /// <summary>
        /// Fetches several loading orders in one call by their ids.
        /// ConsultaOrdemDeCarregamentoDeRacao below fetches one.
        /// </summary>
        [OperationContract]
        List<OrdemDeCarregamentoDeRacaoDTO> ListaOrdensDeCarregamentoIdentificadas(string sessionId, IEnumerable<int> idsOrdens);

        [OperationContract]
        OrdemDeCarregamentoDeRacaoDTO ConsultaOrdemDeCarregamentoDeRacao(String sessionId, Int32 idOrdem);

        /// <summary>
        /// Returns void, so the caller gets no identifiers for the orders generated here.
        /// SalvaOrdemDeCarregamento, by contrast, returns an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        void GeraOrdensDeCarregamento(string sessionId, PedidosDeRacaoACarregarDTO pedidosACarregar);

        [OperationContract]
        IdentificadorDTO SalvaOrdemDeCarregamento(string sessionId, OrdemDeCarregamentoDeRacaoDTO ordemDTO);

        /// <summary>
        /// DesfazEmbarques and DesfazEntregas both take a collection of loading-order ids and
        /// return nothing.
        /// </summary>
        [OperationContract]
        void DesfazEmbarques(string sessionId, IEnumerable<int> idsOrdens);

        [OperationContract]
        void DesfazEntregas(string sessionId, IEnumerable<int> idsOrdens);

        [OperationContract]
        List<InventarioDeRacoesEmGranjaDTO> ListaInventarios(String sessionId, Int32 ano, Int32 mes);

        /// <summary>
        /// Unlike ListaInventarios, this takes a List&lt;int&gt; of granja ids in addition to year
        /// and month.
        /// </summary>
        [OperationContract]
        List<InventarioDeRacoesEmGranjaDTO> ListaInventariosVazios(String sessionId, List<int> idsGranjas, Int32 ano, Int32 mes);

        [OperationContract]
        InventarioDeRacoesEmGranjaDTO ConsultaInventario(String sessionId, int idInventario);

        [OperationContract]
        List<MesEAnoDTO> ListaMesesDeInventarios(String sessionId);

        [OperationContract]
        void ExcluiInventario(string sessionId, int idInventario);

        /// <summary>
        /// Returns ViewIngredienteDePedido items from Domain.view rather than a DTO. That view type
        /// has to be serializable by WCF for this operation to reply.
        /// </summary>
        [OperationContract]
        IEnumerable<ViewIngredienteDePedido> ListaDemandaDeIngredientesParaRacoes(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<CustoComRacaoDTO> ListaCustosComRacoes(String sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        RelatorioDeConsumoDeRacoesDTO ConsultaRelatorioDeConsumoDeRacoes(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<ConsumoDeRacaoDTO> ListaConsumosDeRacoesDoCentroDeCustosEDataDeReferencia(string sessionId, int idCentroDeCusto, DateTime dataDeReferencia);

        [OperationContract]
        ConsumoDeRacaoDTO ConsultaConsumoDeRacao(string sessionId, int idConsumo);

        [OperationContract]
        IdentificadorDTO SalvaConsumoDeRacao(string sessionId, ConsumoDeRacaoDTO consumo);

        /// <summary>
        /// Takes a List&lt;int&gt;, while the other batch deletes here take IEnumerable&lt;int&gt;.
        /// Both serialize to the same collection shape on the wire. A same-named operation in
        /// IPecuariaService does not clash because it belongs to another contract.
        /// </summary>
        [OperationContract]
        void ExcluiConsumosDeRacoes(string sessionId, List<int> idsConsumos);

        /// <summary>
        /// The filter DTO selects the analyses. Their save returns an IdentificadorDTO, and their
        /// deletion takes several ids at once.
        /// </summary>
        [OperationContract]
        AnalisesDeMilhoDTO ListaAnalisesDeQualidadeDeMilho(String sessionId, FiltroDeAnalisesDeMilhoDTO filtro);

        [OperationContract]
        AnaliseDeMilhoDTO ConsultaAnaliseQualidadeDeMilho(string sessionId, int idAnalise);

        [OperationContract]
        IdentificadorDTO SalvaAnaliseDeQualidadeDeMilho(string sessionId, AnaliseDeMilhoDTO analiseDTO);

        [OperationContract]
        void ExcluiAnalisesDeQualidadeDeMilho(string sessionId, IEnumerable<int> idsAnalises);
    }
}
