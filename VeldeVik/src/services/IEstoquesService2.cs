/*
 * Declares a second SOAP stock contract covering stock addresses within a storage location,
 * scales, weighings, the justifications for weighing differences, and stock per business unit.
 * Every operation takes the session id first. List calls for scales and weighings return proxy
 * types from DataTransfer.Proxy, while single lookups and saves use full DTOs such as BalancaDTO
 * and PesagemDTO. EnderecoDeEstoque is named through its full Domain.entity path because that
 * namespace is not imported here.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// Separate from IEstoquesService, so a host must expose each contract on its own endpoint, and
    /// clients need a distinct channel for each one.
    /// </summary>
    [ServiceContract]
    public interface IEstoquesService2
    {
        [OperationContract]
        IEnumerable<Domain.entity.EnderecoDeEstoque> ListaEnderecosDeEstoque(string sessionId, int idLocalDeArmazenagem);

        /// <summary>
        /// A stock address is located by the pair of item id and storage location id, not by an
        /// address id of its own.
        /// </summary>
        [OperationContract]
        Domain.entity.EnderecoDeEstoque ConsultaEnderecoDeEstoque(string sessionId, int idItemDeEstoque, int idLocalDeArmazenagem);

        /// <summary>
        /// Receives the whole entity rather than an id, so the full object is serialized into the
        /// request just to delete it.
        /// </summary>
        [OperationContract]
        void ExcluiEnderecoDeEstoque(string sessionId, Domain.entity.EnderecoDeEstoque enderecoDeEstoque);

        [OperationContract]
        Domain.entity.EnderecoDeEstoque SalvaEnderecoDeEstoque(string sessionId, Domain.entity.EnderecoDeEstoque enderecoDeEstoque);

        [OperationContract]
        IEnumerable<string> ListaSecoesPorLocalDeArmazenagem(string sessionId, int idLocalDeArmazenagem);

        [OperationContract]
        IEnumerable<string> ListaPrateleirasPorLocalDeArmazenagem(string sessionId, int idLocalDeArmazenagem);

        [OperationContract]
        List<BalancaProxy> ListaBalancas(string sessionId);

        /// <summary>
        /// Takes a user id explicitly in addition to the session id. The list is filtered for
        /// whichever user the caller names.
        /// </summary>
        [OperationContract]
        List<BalancaProxy> ListaBalancasAutorizadas(string sessionId, int idUsuario);

        [OperationContract]
        BalancaDTO ConsultaBalanca(string sessionId, int id);

        [OperationContract]
        void ExcluiBalanca(string sessionId, int id);

        [OperationContract]
        bool BalancaBloqueada(string sessionId, int idBalanca);

        [OperationContract]
        List<PesagemProxy> ListaPesagensProxy(string sessionId, int idBalanca, DateTime dataInicial, DateTime dataFinal);

        /// <summary>
        /// The three pending-link queries take only the session id. They differ by route, each
        /// returning a SumariosDePesagensDTO.
        /// </summary>
        [OperationContract]
        SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoAVincular(string sessionId);

        [OperationContract]
        SumariosDePesagensDTO ListaPesagensDeExpedicaoComSaldoAVincular(string sessionId);

        [OperationContract]
        SumariosDePesagensDTO ListaPesagensDeRecepcaoComSaldoDeSaidaAVincular(string sessionId);

        [OperationContract]
        List<PesagemProxy> ListaPesagensSemClassificacao(string sessionId);

        [OperationContract]
        List<PesagemProxy> ListaPesagensDeMilhoSemAnaliseDeQualidade(string sessionId);

        [OperationContract]
        List<VinculoDePesagemDTO> ListaVinculosDePesagem(string sessionId, int idPesagem);

        [OperationContract]
        List<MotoristaDTO> ListaMotoristas(string sessionId);

        [OperationContract]
        PesagemDTO ConsultaPesagem(string sessionId, int idPesagem);

        /// <summary>
        /// SalvaPesagem returns the whole PesagemDTO, while SincronizaPesagem returns only an
        /// IdentificadorDTO. A caller that needs the stored fields after syncing has to call
        /// ConsultaPesagem.
        /// </summary>
        [OperationContract]
        PesagemDTO SalvaPesagem(string sessionId, PesagemDTO pesagemDTO);

        [OperationContract]
        IdentificadorDTO SincronizaPesagem(string sessionId, PesagemDTO pesagemDTO);

        [OperationContract]
        IdentificadorDTO SalvaJustificativaDeDiferencaDePesagem(string sessionId, JustificativaDeDiferencaDePesagemDTO justificativaDTO);

        /// <summary>
        /// Deleting and querying a difference justification are both addressed by the weighing id,
        /// not by a justification id.
        /// </summary>
        [OperationContract]
        void ExcluiJustificativaDeDiferencaDePesagem(string sessionId, int idPesagem);

        [OperationContract]
        JustificativaDeDiferencaDePesagemDTO ConsultaJustificativaDeDiferencaDePesagem(string sessionId, int idPesagem);

        [OperationContract]
        EstoquePorUnidadeDeNegocioDTO ConsultaEstoquePorUnidadeDeNegocio(string sessionId, FiltroEstoquePorUnidadeDeNegocioDTO filtro);
    }
}
