/*
 * Declares the WCF operations for CentroDeCusto, GrauDeContaContabil, UnidadeDeNegocio,
 * AnoAgricola, year-end closings (Encerramento), LancamentoContabil entries and reports, and
 * users' access and deposit accounts per company. Every operation takes a sessionId string as its
 * first argument, so a client has to obtain one before calling any of them; the contract itself
 * does not say how it is checked. Some operations send domain entities such as CentroDeCusto,
 * GrauDeContaContabil or PartidaContabil straight over the wire, while the rest use DTO types, so
 * both kinds must be serializable by WCF. Operation names must stay unique within the contract,
 * because WCF rejects overloaded names unless OperationContract sets a distinct Name.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.entity;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// ServiceContract turns the interface into a WCF contract, and only the members marked
    /// OperationContract below become callable operations; a method added without that attribute is
    /// not exposed.
    /// </summary>
    [ServiceContract]
    public interface IContabilidadeGerencialService
    {
        [OperationContract]
        CentroDeCusto ConsultaCentroDeCusto(string sessionId, int id);

        /// <summary>
        /// Returns domain entities rather than DTOs. An IEnumerable result is serialized as a
        /// collection, so the client gets materialized items, not a lazy sequence.
        /// </summary>
        [OperationContract]
        IEnumerable<CentroDeCusto> ListaCentrosDeCustos(string sessionId);

        /// <summary>
        /// The argument reaches the service as a serialized copy, so changes the service makes to
        /// it never flow back; callers must use the returned CentroDeCusto, for example to read a
        /// newly assigned id.
        /// </summary>
        [OperationContract]
        CentroDeCusto SalvaCentroDeCusto(string sessionId, CentroDeCusto centroDeCusto);

        [OperationContract]
        List<CentroDeCusto> ListaCentrosDeCustosPorCulturaEAno(string sessionId, int idCultura, int idAnoAgricola);

        /// <summary>
        /// Two independent flags travel in one call. The contract leaves the result for both true
        /// or both false to the implementation.
        /// </summary>
        [OperationContract]
        List<CentroDeCusto> ListaCentrosDeCustosPorSituacao(string sessionId, bool ativos, bool inativos);

        [OperationContract]
        CentrosDeCustosParaRateioDTO ListaCentrosDeCustosParaRateio(string sessionId);

        /// <summary>
        /// One ativo value is applied to the whole set of ids. With a void return, failures reach
        /// the client only as faults.
        /// </summary>
        [OperationContract]
        void AlteraSituacaoDeCentrosDeCustos(string sessionId, IEnumerable<int> ids, bool ativo);

        /// <summary>
        /// Unlike ListaCentrosDeCustos, these list operations return CentroDeCustoDTO instead of
        /// the entity.
        /// </summary>
        [OperationContract]
        List<CentroDeCustoDTO> ListaCentrosDeCustosDTO(string sessionId);

        [OperationContract]
        List<CentroDeCustoDTO> ListaCentrosDeCustosUsandoFiltro(string sessionId, FiltroSelecaoDeCentrosDeCustosDTO filtro);

        [OperationContract]
        List<CentroDeCustoDTO> ListaCentrosDeCustosAtivos(string sessionId);

        [OperationContract]
        List<CentroDeCustoDTO> ListaCentrosDeCustosDaOrigem(string sessionId, string origem);

        [OperationContract]
        List<EnderecoDeEmpresaDTO> ListaEnderecosDeEmpresa(string sessionId, int idEmpresa);

        [OperationContract]
        GrauDeContaContabilDTO ConsultaGrauDeContaContabil(string sessionId, int id);

        [OperationContract]
        IEnumerable<GrauDeContaContabil> ListaGrausDeContaContabil(string sessionId);

        [OperationContract]
        IEnumerable<GrauDeContaContabilDTO> ListaGrausDeContasContabeis(string sessionId);

        [OperationContract]
        GrauDeContaContabilDTO SalvaGrauDeContaContabil(string sessionId, GrauDeContaContabilDTO dto);

        /// <summary>
        /// Takes the grade as an int, while ExcluiGrauDeContaContabil takes the whole entity, so a
        /// client needs both forms to check and then delete.
        /// </summary>
        [OperationContract]
        bool PodeExcluirGrauDeContaContabil(string sessionId, int grau);

        [OperationContract]
        bool ExcluiGrauDeContaContabil(string sessionId, GrauDeContaContabil grau);

        [OperationContract]
        List<UnidadeDeNegocioDTO> ListaUnidadesDeNegocio(string sessionId);

        /// <summary>
        /// Saves return only an IdentificadorDTO, not the saved object, so callers that need the
        /// full record must query it again.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaUnidadeDeNegocio(string sessionId, UnidadeDeNegocioDTO unidadeDTO);

        [OperationContract]
        void ExcluiUnidadeDeNegocio(string sessionId, int idUnidade);

        [OperationContract]
        List<AnoAgricolaDTO> ListaAnosAgricolas(string sessionId);

        [OperationContract]
        List<AnoAgricolaDTO> ListaAnosAgricolasAtivos(string sessionId);

        [OperationContract]
        List<AnoAgricolaDTO> ListaAnosComVendasAFaturar(string sessionId);

        [OperationContract]
        IdentificadorDTO SalvaAnoAgricola(string sessionId, AnoAgricolaDTO anoAgricolaDTO);

        /// <summary>
        /// Returns a bool, while ExcluiUnidadeDeNegocio above returns nothing.
        /// </summary>
        [OperationContract]
        bool ExcluiAnoAgricola(string sessionId, int id);

        [OperationContract]
        List<EncerramentoDeAnoExercicioDTO> ListaEncerramentosDeAno(string sessionId, int idAnoExercicio);

        /// <summary>
        /// A closing is identified by the pair of ano de exercício and empresa, so both ids are
        /// required.
        /// </summary>
        [OperationContract]
        void ReverteEncerramentoDeAno(string sessionId, int idAnoExercicio, int idEmpresa);

        /// <summary>
        /// The contract places no range on mesInicial; any validation happens in the
        /// implementation.
        /// </summary>
        [OperationContract]
        void AlteraMesInicialDosAnosAgricolas(string sessionId, int mesInicial);

        [OperationContract]
        LancamentoContabilDTO ConsultaLancamentoContabil(string sessionId, int idLancamento);

        /// <summary>
        /// Looks up an entry by the origem string together with the id inside that origem, not by
        /// the entry's own id.
        /// </summary>
        [OperationContract]
        LancamentoContabilDTO ConsultaLancamentoContabilPorOrigem(string sessionId, string origem, int idOrigem);

        [OperationContract]
        IdentificadorDTO SalvaLancamentoContabil(string sessionId, LancamentoContabilDTO lancamentoDTO);

        [OperationContract]
        void ExcluiLancamentoContabil(string sessionId, int idLancamento);

        /// <summary>
        /// idVinculo is nullable, so a caller can send null together with a tipoDeVinculo, and the
        /// updated PartidaContabil entity comes back.
        /// </summary>
        [OperationContract]
        PartidaContabil AlteraVinculoDePartidaContabil(string sessionId, int idPartida, string tipoDeVinculo, int? idVinculo);

        [OperationContract]
        LancamentoContabilDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int idAnoAgricola, int idEmpresa);

        [OperationContract]
        LancamentoContabilDTO ConsultaLancamentoContabilDeAbastecimentoDeCombustivel(string sessionId, int idAbastecimento);

        /// <summary>
        /// Both idAnoAgricola and dataDeReferencia are nullable, so either can be omitted on the
        /// wire.
        /// </summary>
        [OperationContract]
        LancamentoContabilDTO ConsultaLancamentoContabilDeDepreciacao(string sessionId, int idItemDeImobilizado, int? idAnoAgricola, DateTime? dataDeReferencia);

        [OperationContract]
        List<string> ListaOrigensDeLancamentosContabeis(string sessionId);

        /// <summary>
        /// Uses the same origem pairing as ConsultaLancamentoContabilPorOrigem, but for many origin
        /// ids in one call.
        /// </summary>
        [OperationContract]
        List<LancamentoContabilDTO> ListaLancamentosContabeisDaOrigem(string sessionId, string origem, IEnumerable<int> idsOrigens);

        [OperationContract]
        List<LancamentoContabilDTO> ListaLancamentosContabeisRelacionadasALancamentoFiscal(string sessionId, int idLancamentoIRPF);

        [OperationContract]
        BalancetePorAnoAgricolaDTO ConsultaBalancetePorAnoAgricola(string sessionId, FiltroDoBalancetePorAnoAgricolaDTO filtro);

        [OperationContract]
        DiarioContabilDTO ConsultaDiario(string sessionId, DateTime dataInicial, DateTime dataFinal, bool incluirRateios);

        [OperationContract]
        PermissoesDeAcessoDeUsuariosAEmpresaDTO ListaPermissoesDeAcessoDeUsuariosAEmpresa(string sessionId, int idEmpresa);

        [OperationContract]
        void SalvaPermissoesDeAcessoDeUsuariosAEmpresa(string sessionId, PermissoesDeAcessoDeUsuariosAEmpresaDTO permissoesDTO);

        [OperationContract]
        List<ContaCorrenteParaDepositoDTO> ListaContasCorrentesParaDeposito(string sessionId, int idEmpresa);

        [OperationContract]
        void SalvaContasCorrentesParaDeposito(string sessionId, int idEmpresa, IEnumerable<ContaCorrenteParaDepositoDTO> contas);

        [OperationContract]
        LogContabilDTO ConsultaLogContabil(string sessionId, DateTime dataInicial, DateTime dataFinal);
    }
}
