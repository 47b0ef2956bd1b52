/*
 * Declares a second WCF contract covering CenarioDePrecosAgricolas scenarios, rateio commands,
 * Cfop and Imposto lookups, the livro caixa and livro diário, orçamentos and the budget with its
 * accounts and apropriações, AjusteDeCompetencia, conciliações, and authorizations for
 * LancamentoForaDoPrazo. As in the first contract, every operation starts with a sessionId string.
 * Domain.entity is imported through global::, so the name resolves from the root namespace rather
 * than from any nested namespace called Domain. Entities, DTOs and one proxy type (BudgetProxy)
 * all cross the wire, so each must be serializable by WCF.
 */
using System;
using System.Collections.Generic;
using DataTransfer.Proxy;
using DataTransfer.DTO;
using global::Domain.entity;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IContabilidadeGerencialService2
    {
        [OperationContract]
        IEnumerable<CenarioDePrecosAgricolas> ListaCenariosDePrecosAgricolas(string sessionId);

        [OperationContract]
        CenarioDePrecosAgricolas ConsultaCenarioDePrecosAgricolas(string sessionId, int idCenario);

        /// <summary>
        /// The returned scenario is the only copy that carries what the service changed; the
        /// argument itself is not updated on the client.
        /// </summary>
        [OperationContract]
        CenarioDePrecosAgricolas SalvaCenarioDePrecosAgricolas(string sessionId, CenarioDePrecosAgricolas cenario);

        /// <summary>
        /// Deletion takes the whole entity rather than an id, so the client must hold a full
        /// CenarioDePrecosAgricolas object.
        /// </summary>
        [OperationContract]
        void ExcluiCenarioDePrecosAgricolas(string sessionId, CenarioDePrecosAgricolas cenario);

        [OperationContract]
        IEnumerable<ItemDeCenarioDePrecosAgricolas> ListaItensDeCenariodePrecosAgricolas(string sessionId, int idCenario);

        /// <summary>
        /// Saves a batch of items and returns a collection of the same type, which callers should
        /// use in place of what they sent.
        /// </summary>
        [OperationContract]
        IEnumerable<ItemDeCenarioDePrecosAgricolas> SalvaItensDeCenariodePrecosAgricolas(string sessionId, IEnumerable<ItemDeCenarioDePrecosAgricolas> itens);

        [OperationContract]
        DemonstrativoDeResultadoDeContratosDTO ConsultaDemonstrativoDeResultadoDeContratos(string sessionId, FiltroDoDemonstrativoDeResultadoDeContratosDTO filtro);

        [OperationContract]
        RazaoRegimeDeCaixaDTO ConsultaRazaoRegimeDeCaixa(string sessionId, FiltroDoRazaoRegimeDeCaixaDTO filtro);

        /// <summary>
        /// dataInicial and dataFinal are nullable, so the report can be requested for the ano
        /// agrícola alone.
        /// </summary>
        [OperationContract]
        RelatorioDeRateioDTO ConsultaRelatorioDeRateio(string sessionId, int idAnoAgricola, DateTime? dataInicial, DateTime? dataFinal);

        /// <summary>
        /// The four rateio operations each take their own command DTO and return nothing; results
        /// and errors surface only through later queries or faults.
        /// </summary>
        [OperationContract]
        void ExecutaRateioAgricola(string sessionId, RateioAgricolaDTO comando);

        [OperationContract]
        void ExecutaRateioPorCentroDeCusto(string sessionId, RateioPorCentroDeCustoDTO comando);

        [OperationContract]
        void SalvaRateioPorContrato(string sessionId, RateioPorContratoDTO rateio);

        [OperationContract]
        void ExecutaRateio(string sessionId, RateioDTO rateio);

        [OperationContract]
        List<CfopDTO> ListaCfops(string sessionId);

        [OperationContract]
        List<CfopDTO> ListaCfopsUtilizaveisEmNFSe(string sessionId);

        /// <summary>
        /// Takes a collection of ids and returns a List of CfopDTO; the contract does not state how
        /// many items come back for duplicate or unknown ids.
        /// </summary>
        [OperationContract]
        List<CfopDTO> ListaCfopsPorId(string sessionId, IEnumerable<int> ids);

        [OperationContract]
        CfopDTO ConsultaCfop(string sessionId, int id);

        [OperationContract]
        List<Imposto> ListaImpostos(string sessionId, int idEmpresa);

        [OperationContract]
        Imposto ConsultaImposto(string sessionId, int idImposto);

        [OperationContract]
        Imposto SalvaImposto(string sessionId, Imposto imposto);

        /// <summary>
        /// Like ExcluiCenarioDePrecosAgricolas, this deletes by passing the whole Imposto entity.
        /// </summary>
        [OperationContract]
        void ExcluiImposto(string sessionId, Imposto imposto);

        /// <summary>
        /// The filter is the type Filtro nested inside LivroCaixaDTO, so the request and result
        /// types are declared together.
        /// </summary>
        [OperationContract]
        LivroCaixaDTO MontaLivroCaixa(string sessionId, LivroCaixaDTO.Filtro filtro);

        [OperationContract]
        DespesasPorCentroDeCustosDTO ConsultaRelatorioDeDespesasPorCentroDeCustos(string sessionId, FiltroDeDespesasPorCentroDeCustosDTO filtro);

        [OperationContract]
        OrcamentoDTO SalvaOrcamento(string sessionId, OrcamentoDTO orcamentoDTO);

        [OperationContract]
        void ExcluiOrcamento(string sessionId, int idOrcamento);

        /// <summary>
        /// Three id collections narrow by empresa, unidade and centro de custo, and the date pair
        /// sets the period.
        /// </summary>
        [OperationContract]
        List<MovimentoContabilPorContaEMesDTO> ListaMovimentoContabilPorContaEMes(string sessionId, IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidades, IEnumerable<int> idsCentrosDeCustos, DateTime dataInicial, DateTime dataFinal);

        /// <summary>
        /// regime is a free string; the consolidated variant below takes the same regime with many
        /// orçamento ids instead of one.
        /// </summary>
        [OperationContract]
        OrcadoRealizadoDTO ConsultaOrcadoRealizado(string sessionId, int idOrcamento, string regime);

        [OperationContract]
        OrcadoRealizadoDTO ConsultaOrcadoRealizadoConsolidado(string sessionId, IEnumerable<int> idsOrcamentos, string regime);

        [OperationContract]
        List<AjusteDeCompetenciaDTO> ListaAjustesDeCompetencia(string sessionId);

        [OperationContract]
        AjusteDeCompetenciaDTO ConsultaAjusteDeCompetencia(string sessionId, int idAjuste);

        [OperationContract]
        AjusteDeCompetenciaDTO SalvaAjusteDeCompetencia(string sessionId, AjusteDeCompetenciaDTO ajuste);

        [OperationContract]
        void ExcluiAjusteDeCompetencia(string sessionId, int idAjuste);

        /// <summary>
        /// Builds and returns an AjusteDeCompetenciaDeNFDTO from a lancamento contábil id;
        /// SalvaAjusteDeCompetenciaDeNF accepts that same type.
        /// </summary>
        [OperationContract]
        AjusteDeCompetenciaDeNFDTO CriaAjusteDeCompetenciaDeNF(string sessionId, int idLancamentoContabil);

        [OperationContract]
        void SalvaAjusteDeCompetenciaDeNF(string sessionId, AjusteDeCompetenciaDeNFDTO ajuste);

        [OperationContract]
        List<ConciliacaoDeFornecedorDTO> ListaConciliacoesDeFornecedores(string sessionId, DateTime dataDeReferencia);

        [OperationContract]
        HierarquiaDeContasDoBudgetDTO ConsultaHierarquiaDeContasDoBudget(string sessionId);

        [OperationContract]
        ContaDoBudgetDTO ConsultaContaDoBudget(string sessionId, int idConta);

        [OperationContract]
        IdentificadorDTO SalvaContaDoBudget(string sessionId, ContaDoBudgetDTO contaDTO);

        [OperationContract]
        void ExcluiContaDoBudget(string sessionId, int idConta);

        /// <summary>
        /// Takes several conta corrente ids, and the two dates are nullable to leave either end of
        /// the period open.
        /// </summary>
        [OperationContract]
        ConciliacaoFinanceiroContabilDTO ConsultaConciliacaoFinanceiroContabil(string sessionId, IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal);

        [OperationContract]
        LivroDiarioDTO ConsultaLivroDiario(string sessionId, FiltroDoLivroDiarioDTO filtro);

        /// <summary>
        /// The only operation in this contract that returns a type from DataTransfer.Proxy rather
        /// than a DTO or entity.
        /// </summary>
        [OperationContract]
        List<BudgetProxy> ListaBudgets(string sessionId);

        [OperationContract]
        BudgetDTO ConsultaBudget(string sessionId, int idBudget);

        [OperationContract]
        BudgetDTO SalvaBudget(string sessionId, BudgetDTO budgetDTO);

        [OperationContract]
        void ExcluiBudget(string sessionId, int idBudget);

        [OperationContract]
        BudgetOrcadoRealizadoDTO ConsultaBudgetOrcadoRealizado(string sessionId, int idOrcamento);

        [OperationContract]
        ApropriacoesDoBudgetDTO ListaApropriacoesDoBudget(string sessionId, FiltroDeApropriacoesDoBudgetDTO filtro);

        [OperationContract]
        ApropriacaoDoBudgetDTO ConsultaApropriacaoDoBudgetPorOrigem(string sessionId, string origem, int idOrigem);

        [OperationContract]
        void SalvaApropriacaoDoBudget(string sessionId, ApropriacaoDoBudgetDTO apropriacaoDTO);

        /// <summary>
        /// Batch form of SalvaApropriacaoDoBudget, taking a List in one call.
        /// </summary>
        [OperationContract]
        void SalvaApropriacoesDoBudget(string sessionId, List<ApropriacaoDoBudgetDTO> apropriacoesDTO);

        /// <summary>
        /// Deletes apropriações by origem and a set of origin ids, the same pairing
        /// ConsultaApropriacaoDoBudgetPorOrigem uses for a single id.
        /// </summary>
        [OperationContract]
        void ExcluiApropriacoesDoBudget(string sessionId, string origem, IEnumerable<int> idsOrigens);

        /// <summary>
        /// Shares FiltroDeApropriacoesDoBudgetDTO with ListaApropriacoesDoBudget.
        /// </summary>
        [OperationContract]
        FechamentoDasApropriacoesDoBudgetDTO ConsultaFechamentoDasApropriacoesDoBudget(string sessionId, FiltroDeApropriacoesDoBudgetDTO filtro);

        [OperationContract]
        AutorizacoesDeLancamentoForaDoPrazoDTO ListaAutorizacoesDeLancamentoForaDoPrazo(string sessionId, FiltroDeAutorizacoesDeLancamentoForaDoPrazoDTO filtro);

        [OperationContract]
        AutorizacaoDeLancamentoForaDoPrazoDTO ConsultaAutorizacaoDeLancamentoForaDoPrazo(string sessionId, int idAutorizacao);

        [OperationContract]
        IdentificadorDTO AutorizaLancamentoForaDoPrazo(string sessionId, AutorizacaoDeLancamentoForaDoPrazoDTO autorizacaoDTO);

        /// <summary>
        /// Cancels by string uids rather than int ids and returns one IdentificadorDTO list for the
        /// call.
        /// </summary>
        [OperationContract]
        List<IdentificadorDTO> CancelaAutorizacoesDeLancamentoForaDoPrazo(string sessionId, List<String> uidsAutorizacoes);
    }
}
