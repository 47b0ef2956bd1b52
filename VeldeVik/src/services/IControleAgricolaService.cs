/*
 * Declares a SOAP-style WCF contract for agricultural control: operadores, ordens de serviço and
 * their insumo movements and apontamentos, fichas de aplicação de insumos, lavouras, pluviômetros
 * and rainfall, the insumo stock and soil analyses. Every operation takes a sessionId string
 * first, and the rest are typed parameters rather than raw JSON streams. Returned types come from
 * three namespaces: DataTransfer DTOs, DataTransfer.Proxy proxies and Domain.view view types, so
 * each must be serializable by WCF.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.dto;
using Domain.view;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IControleAgricolaService
    {
        [OperationContract]
        IEnumerable<OperadorDTO> ListaOperadores(string sessionId);

        [OperationContract]
        OperadorDTO ConsultaOperador(string sessionId, int idOperador);

        [OperationContract]
        IdentificadorDTO SalvaOperador(string sessionId, OperadorDTO operadorDTO);

        /// <summary>
        /// Deletes several operadores at once from an IEnumerable of ids, with a void return.
        /// </summary>
        [OperationContract]
        void ExcluiOperadores(string sessionId, IEnumerable<int> idsOperadores);

        /// <summary>
        /// Takes a List&lt;int&gt; of order ids and returns a List of OrdemDeServicoDTO.
        /// </summary>
        [OperationContract]
        List<OrdemDeServicoDTO> ListaOrdensDeServicoIdentificadas(string sessionId, List<int> idsOrdens);

        [OperationContract]
        void ExcluiOrdensDeServico(string sessionId, List<int> idsOrdens);

        /// <summary>
        /// Both the timeStamp argument and the result are raw byte arrays, so the contract fixes no
        /// format for them; their content is decided on the service side.
        /// </summary>
        [OperationContract]
        byte[] ReabreOrdemDeServico(string sessionId, int idOrdem, byte[] timeStamp);

        [OperationContract]
        void RetiraInsumos(string sessionId, MovimentacaoDeInsumosDTO retirada);

        [OperationContract]
        void DevolveInsumos(string sessionId, MovimentacaoDeInsumosDTO devolucao);

        [OperationContract]
        BalancoDeOrdemDeServicoDTO ConsultaBalancoDeOrdemDeServico(string sessionId, int idOrdem);

        /// <summary>
        /// Movements are addressed under their ordem de serviço, so both the order id and the
        /// movement ids must be supplied.
        /// </summary>
        [OperationContract]
        void ExcluiMovimentosDeOrdemDeServico(string sessionId, int idOrdemDeServico, IEnumerable<int> idsMovimentos);

        /// <summary>
        /// Returns a byte array like ReabreOrdemDeServico and DesfazCancelamentoDeOrdemDeServico,
        /// but takes its input as a CancelamentoDeOrdemDeServicoDTO instead of an id and timeStamp.
        /// </summary>
        [OperationContract]
        byte[] CancelaOrdemDeServico(string sessionId, CancelamentoDeOrdemDeServicoDTO cancelamento);

        [OperationContract]
        byte[] DesfazCancelamentoDeOrdemDeServico(string sessionId, int idOrdem, byte[] timeStamp);

        [OperationContract]
        void ExcluiApontamentosDeOrdemDeServico(string sessionId, int idOrdemDeServico, IEnumerable<int> idsApontamentos);

        [OperationContract]
        ApontamentoDeMaoDeObraDTO ConsultaApontamentoDeMaoDeObra(string sessionId, int idApontamento);

        [OperationContract]
        FiltroDeAcompanhamentoDeOrdensDeServicosDTO ConsultaFiltroDeAcompanhamentoDeOrdensDeServicos(string sessionId);

        [OperationContract]
        AcompanhamentoDeOrdensDeServicosDTO ConsultaAcompanhamentoDeOrdensdeServicos(string sessionId, FiltroDeAcompanhamentoDeOrdensDeServicosDTO filtro);

        /// <summary>
        /// Returns Domain.view rows directly, while the per-culture variant below returns DTOs for
        /// the same idAnoAgricola and safra inputs.
        /// </summary>
        [OperationContract]
        List<ViewInsumoUtilizadoPorLavoura> ConsultaRelatorioDeUtilizacaoDeInsumosPorTalhao(string sessionId, int idAnoAgricola, string safra);

        [OperationContract]
        List<InsumoUtilizadoPorCulturaDTO> ConsultaUtilizacaoDeInsumosPorCultura(string sessionId, int idAnoAgricola, string safra);

        [OperationContract]
        OperacoesAgricolasSinteticasDTO ListaOperacoesAgricolasSinteticas(string sessionId, int idAnoAgricola, string safra);

        /// <summary>
        /// Takes a single ano agrícola and fazenda and returns proxies; the next operation takes
        /// arrays of both ids and returns full DTOs.
        /// </summary>
        [OperationContract]
        List<FichaDeAplicacaoDeInsumosProxy> ListaFichasDeAplicacaoDeInsumosProxy(string sessionId, int idAnoAgricola, int idFazenda);

        [OperationContract]
        List<FichaDeAplicacaoDeInsumosDTO> ListaFichasDeAplicacaoDeInsumos(string sessionId, int[] idsAnosAgricolas, int[] idsFazendas);

        [OperationContract]
        FichaDeAplicacaoDeInsumosDTO ConsultaFichaDeAplicacaoDeInsumos(string sessionId, int idFicha);

        [OperationContract]
        List<GrupoDeFichasDeAplicacaoDeInsumosDTO> ListaGruposDeFichasDeAplicacaoDeInsumos(string sessionId);

        [OperationContract]
        void ExcluiFichaDeAplicacaoDeInsumos(string sessionId, int idFicha);

        [OperationContract]
        List<string> ListaAutoresDeFichasDeAplicacaoDeInsumos(string sessionId);

        [OperationContract]
        ArvoreDeLavourasDTO ConsultaArvoreDeLavouras(string sessionId);

        [OperationContract]
        HistoricoDeLavouraDTO ConsultaHistoricoDeLavoura(string sessionId, int idLavoura);

        [OperationContract]
        PluviometrosDTO ListaPluviometros(string sessionId);

        [OperationContract]
        PluviometroDTO ConsultaPluviometro(string sessionId, int idPluviometro);

        [OperationContract]
        IdentificadorDTO SalvaPluviometro(string sessionId, PluviometroDTO pluviometro);

        [OperationContract]
        void ExcluiPluviometro(string sessionId, int idPluviometro);

        /// <summary>
        /// frequencia is a free string; the contract does not list accepted values.
        /// </summary>
        [OperationContract]
        RelatorioDeChuvasDTO ConsultaRelatorioDeChuvas(string sessionId, DateTime dataFinal, string frequencia);

        /// <summary>
        /// A lançamento de chuvas is looked up by fazenda and date rather than by its own id.
        /// </summary>
        [OperationContract]
        LancamentoDeChuvasDTO ConsultaLancamentoDeChuvas(string sessionId, int idFazenda, DateTime data);

        [OperationContract]
        void SalvaLancamentoDeChuvas(string sessionId, LancamentoDeChuvasDTO lancamento);

        [OperationContract]
        InsumosDoEstoqueDTO ConsultaInsumosDoEstoque(string sessionId, FiltroDeInsumosDoEstoqueDTO filtro);

        [OperationContract]
        AnalisesDeSoloMacroDTO ListaAnalisesDeSoloMacro(string sessionId);

        [OperationContract]
        AnaliseDeSoloMacroDTO ConsultaAnaliseDeSoloMacro(string sessionId, int idAnalise);

        /// <summary>
        /// Like the other saves here, this returns only an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaAnaliseDeSoloMacro(string sessionId, AnaliseDeSoloMacroDTO analiseDTO);

        [OperationContract]
        void ExcluiAnaliseDeSoloMacro(string sessionId, int idAnalise);
    }
}
