/*
 * Declares the SOAP contract for stock work: groups, items, storage locations, balances, material
 * requisitions, stock movements, implantations, transfers, stock cards, advances and technical
 * losses. Every operation takes a session id as its first argument. No WebInvoke attributes are
 * applied, so clients reach it through a WCF channel or generated client, not through REST routes.
 * Arguments and results mix DataTransfer DTOs with Domain entities such as MovimentoDeEstoque and
 * Adiantamento, so both sets of types travel on the wire and must stay serializable by WCF.
 */
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// The ServiceContract has no Name or Namespace, so WCF takes the contract name from the
    /// interface name. Renaming the interface changes the contract that existing clients bind to.
    /// </summary>
    [ServiceContract]
    public interface IEstoquesService
    {
        /// <summary>
        /// Operation names default to the method names and must be unique within a contract. Adding
        /// an overload of any method here would need an explicit Name on its OperationContract.
        /// </summary>
        [OperationContract]
        List<GrupoDeEstoqueDTO> ListaGruposDeEstoque(string sessionId);

        [OperationContract]
        IdentificadorDTO SalvaGrupoDeEstoque(string sessionId, GrupoDeEstoqueDTO grupoDTO);

        /// <summary>
        /// Returns void but is still request-reply, because IsOneWay is not set. The client waits
        /// until the call completes and receives any fault the service raises.
        /// </summary>
        [OperationContract]
        void ExcluiGrupoDeEstoque(string sessionId, int idGrupo);

        [OperationContract]
        List<ItemDeEstoqueDTO> ListaItensDeEstoque(string sessionId);

        [OperationContract]
        List<ItemDeEstoqueDTO> ListaItensDeEstoqueComPesagemHabilitada(string sessionId);

        /// <summary>
        /// Filters items by one group id. The list and delete calls above take the same integer id
        /// that SalvaGrupoDeEstoque returns inside its IdentificadorDTO.
        /// </summary>
        [OperationContract]
        List<ItemDeEstoqueDTO> ListaItensDeEstoqueDoGrupo(string sessionId, int idGrupo);

        [OperationContract]
        List<ItemDeEstoqueDTO> ListaProdutos(string sessionId);

        [OperationContract]
        List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagem(string sessionId);

        [OperationContract]
        List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagemPermitidos(string sessionId);

        [OperationContract]
        IdentificadorDTO SalvaLocalDeArmazenagem(string sessionId, LocalDeArmazenagemDTO localDeArmazenagemDTO);

        /// <summary>
        /// Unlike the other deletions in this contract, it returns a bool. The caller gets a result
        /// value instead of an empty reply.
        /// </summary>
        [OperationContract]
        bool ExcluiLocalDeArmazenagem(string sessionId, int idLocal);

        /// <summary>
        /// Takes a collection of location ids but only one item id and one reference date. Several
        /// locations are queried for the same item at the same moment in a single round trip.
        /// </summary>
        [OperationContract]
        List<SaldoEmEstoquePorLocalDTO> ListaSaldosEmEstoquePorLocal(string sessionId, IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, DateTime dataDeReferencia);

        [OperationContract]
        void SalvaImplantacaoDeEstoque(string sessionId, ImplantacaoDeEstoqueDTO implantacao);

        /// <summary>
        /// The lot id is nullable, so a balance can be requested without naming a lot. Parameter
        /// names become element names in the SOAP message, so renaming IdLote (capitalized, unlike
        /// idLote in RecalculaFichaDeEstoque) changes what clients must send.
        /// </summary>
        [OperationContract]
        SaldoDeEstoqueDTO ConsultaSaldoAtual(string sessionId, int idLocal, int idItem, int? IdLote);

        [OperationContract]
        List<SaldoDeEstoqueDTO> ListaSaldosDeEstoqueDoItem(string sessionId, int idItem, DateTime dataReferencia);

        [OperationContract]
        RequisicaoDeMaterialDTO ConsultaRequisicaoDeMaterial(string sessionId, int idRequisicao);

        [OperationContract]
        void ExcluiRequisicaoDeMaterial(string sessionId, int idRequisicao);

        /// <summary>
        /// Addresses movements through their parent requisition id plus a list of movement ids.
        /// This removes only the listed movements, while ExcluiRequisicaoDeMaterial takes just the
        /// requisition id.
        /// </summary>
        [OperationContract]
        void ExcluiMovimentosDeRequisicaoDeMaterial(string sessionId, int idRequisicao, IEnumerable<int> idsMovimentos);

        [OperationContract]
        void AprovaRequisicaoDeMaterial(string sessionId, int idRequisicao);

        [OperationContract]
        void EncerraRequisicaoDeMaterial(string sessionId, int idRequisicao);

        [OperationContract]
        void ReabreRequisicaoDeMaterial(string sessionId, int idRequisicao);

        [OperationContract]
        List<string> ListaNomesDeRequisitantes(string sessionId);

        /// <summary>
        /// Returns Domain entities directly rather than DTOs. Any change to the serializable
        /// members of MovimentoDeEstoque therefore changes this contract as well.
        /// </summary>
        [OperationContract]
        List<MovimentoDeEstoque> ListaRetiradasSemRequisicao(string sessionId, int idItem, int idLocal);

        [OperationContract]
        MovimentoDeEstoque ConsultaMovimentoDeEstoque(string sessionId, int id);

        /// <summary>
        /// Besides the movement, it takes a screen name and a transaction-type string, the same
        /// parameter names that IFerramentasService.ListaTransacoesRealizadasPorTipo filters by.
        /// The saved movement comes back as a new deserialized object, and the caller's own
        /// instance is not updated by the call.
        /// </summary>
        [OperationContract]
        MovimentoDeEstoque SalvaMovimentoDeEstoque(string sessionId, MovimentoDeEstoque movimento, string nomeDaTela, string tipoDeTransacao);

        [OperationContract]
        RelatorioDeMovimentacaoDeEstoqueDTO ConsultaRelatorioDeMovimentoDeEstoque(string sessionId, PeriodoDTO periodo);

        [OperationContract]
        void ExcluiImplantacaoDeEstoque(string sessionId, int idMovimento);

        [OperationContract]
        TransferenciaDeEstoqueDTO ConsultaTransferenciaDeEstoque(string sessionId, int idTransferencia);

        [OperationContract]
        void ExcluiTransferenciaDeEstoque(string sessionId, int idTransferencia);

        [OperationContract]
        ArvoreDeEstoqueDTO ConsultaArvoreDeEstoque(string sessionId);

        /// <summary>
        /// Both dates are nullable, so either bound can be left open, and the lot is optional. The
        /// location and item ids are required.
        /// </summary>
        [OperationContract]
        FichaDeEstoqueDTO ConsultaFichaDeEstoque(string sessionId, DateTime? dataInicial, DateTime? dataFinal, int idLocalDeArmazenagem, int idItemDeEstoque, int? IdLote);

        /// <summary>
        /// Takes the same arguments as ConsultaFichaDeEstoque and returns the same DTO type. A
        /// client can reissue one filter to either call and read both results the same way.
        /// </summary>
        [OperationContract]
        FichaDeEstoqueDTO RecalculaFichaDeEstoque(string sessionId, DateTime? dataInicial, DateTime? dataFinal, int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote);

        [OperationContract]
        Adiantamento SalvaAdiantamento(string sessionId, Adiantamento adiantamento);

        [OperationContract]
        List<QuebraTecnicaDTO> ListaQuebrasTecnicas(string sessionId, DateTime? dataInicial, DateTime? dataFinal);

        [OperationContract]
        void SalvaLancamentoDeQuebrasTecnicas(string sessionId, LancamentoDeQuebrasTecnicasDTO lancamento);

        /// <summary>
        /// Takes a concrete List&lt;int&gt;, while ExcluiMovimentosDeRequisicaoDeMaterial takes
        /// IEnumerable&lt;int&gt;. Both are sent as collections of integer ids.
        /// </summary>
        [OperationContract]
        void ExcluiQuebrasTecnicas(string sessionId, List<int> idsQuebrasTecnicas);
    }
}
