/*
 * Declares a WCF service contract for the Abastecimento, TipoDeManutencao, RegraDeManutencao and
 * ManutencaoAgendada record families. Every operation takes the session identifier first and
 * exchanges data-contract DTOs. Listings that need criteria take a filter DTO, and single records
 * are fetched and removed by integer id.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IFrotaService
    {
        [OperationContract]
        AbastecimentosDeCombustiveisDTO ListaAbastecimentosDeCombustivel(string sessionId, FiltroAbastecimentosDeCombustiveisDTO filtro);

        [OperationContract]
        AbastecimentoDeCombustivelDTO ConsultaAbastecimentoDeCombustivel(string sessionId, int idAbastecimento);

        /// <summary>
        /// Saving returns the whole AbastecimentoDeCombustivelDTO, whereas saving a maintenance
        /// type, rule or scheduled maintenance returns only an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        AbastecimentoDeCombustivelDTO SalvaAbastecimentoDeCombustivel(string sessionId, AbastecimentoDeCombustivelDTO abastecimentoDTO);

        [OperationContract]
        void ExcluiAbastecimentoDeCombustivel(string sessionId, int idAbastecimento);

        /// <summary>
        /// The IEnumerable result is written out as a plain collection when the reply is
        /// serialized, so the client receives materialized items.
        /// </summary>
        [OperationContract]
        IEnumerable<ConsumoDeCombustivelDTO> ListaConsumosDeCombustivel(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<TipoDeManutencaoDTO> ListaTiposDeManutencoes(string sessionId);

        [OperationContract]
        TipoDeManutencaoDTO ConsultaTipoDeManutencao(string sessionId, int idTipo);

        [OperationContract]
        IdentificadorDTO SalvaTipoDeManutencao(string sessionId, TipoDeManutencaoDTO tipoDTO);

        [OperationContract]
        void ExcluiTipoDeManutencao(string sessionId, int idTipo);

        [OperationContract]
        RegrasDeManutencaoDTO ConsultaRegrasDeManutencao(string sessionId, FiltroDasRegrasDeManutencaoDTO filtro);

        [OperationContract]
        RegraDeManutencaoDTO ConsultaRegraDeManutencao(string sessionId, int idTipo);

        [OperationContract]
        IdentificadorDTO SalvaRegraDeManutencao(string sessionId, RegraDeManutencaoDTO regraDeManutencaoDTO);

        /// <summary>
        /// Rules and scheduled maintenances are removed in batches of ids, whereas a maintenance
        /// type is removed one id at a time.
        /// </summary>
        [OperationContract]
        void ExcluiRegrasDeManutencao(string sessionId, IEnumerable<int> idsManutencoes);

        [OperationContract]
        AgendaDeManutencoesDTO ConsultaAgenda(string sessionId, FiltroDaAgendaDeManutencoesDTO filtro);

        [OperationContract]
        ManutencaoAgendadaDTO ConsultaManutencaoAgendada(string sessionId, int idManutencao);

        [OperationContract]
        IdentificadorDTO SalvaManutencaoAgendada(string sessionId, ManutencaoAgendadaDTO manutencaoAgendadaDTO);

        [OperationContract]
        void ExcluiManutencoesAgendadas(string sessionId, IEnumerable<int> idsManutencoes);
    }
}
