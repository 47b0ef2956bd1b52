/*
 * Declares the WCF contract for livestock. It covers herd movements and their links to supplier
 * and outgoing invoices, per-animal movement histories, livestock locations, breeds, animals,
 * performance and head counts, feed-consumption deletion, and weighing/vaccination records with
 * their inputs. Every operation takes a sessionId first and has no URI template. The herd listings
 * share the nested MovimentosDeRebanhoDTO.Movimento row type.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IPecuariaService
    {
        /// <summary>
        /// idEmpresaGTA is nullable while idLocal and both dates are required. A null arrives at
        /// the service as null, not as zero.
        /// </summary>
        [OperationContract]
        MovimentosDeRebanhoDTO ListaMovimentacaoDeRebanho(string sessionId, int idLocal, int? idEmpresaGTA, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        MovimentoDeRebanhoDTO ConsultaMovimentoDeRebanho(string sessionId, int idMovimento);

        [OperationContract]
        TransferenciaDeAnimaisDTO ConsultaTransferenciaDeAnimais(string sessionId, int idTransferencia);

        [OperationContract]
        int ConsultaNumeroDeAnimaisNoLocal(string sessionId, int idLocal, DateTime data);

        /// <summary>
        /// This listing and the two below return bare MovimentosDeRebanhoDTO.Movimento rows instead
        /// of the wrapping MovimentosDeRebanhoDTO that ListaMovimentacaoDeRebanho returns.
        /// </summary>
        [OperationContract]
        List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoVinculadosANotaDeFornecedor(string sessionId, int idNotaDeFornecedor);

        [OperationContract]
        List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoVinculadosANotaDeSaida(string sessionId, int idNotaDeSaida);

        [OperationContract]
        List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoPorNaturezaEPeriodo(string sessionId, string natureza, DateTime dataInicial, DateTime dataFinal);

        /// <summary>
        /// Linking takes both the movement id and the note id. The matching unlink operation below
        /// takes only the movement id, so unlinking never names the note.
        /// </summary>
        [OperationContract]
        void VinculaMovimentoDeRebanhoANotaDeFornecedor(string sessionId, int idMovimento, int idNotaDeFornecedor);

        [OperationContract]
        void VinculaMovimentoDeRebanhoANotaDeSaida(string sessionId, int idMovimento, int idNotaDeSaida);

        [OperationContract]
        void DesvinculaMovimentoDeRebanhoDeNotaDeFornecedor(string sessionId, int idMovimento);

        [OperationContract]
        void DesvinculaMovimentoDeRebanhoDeNotaDeSaida(string sessionId, int idMovimento);

        [OperationContract]
        MovimentosDeAnimalDTO ConsultaMovimentosDeAnimal(string sessionId, int idAnimal);

        /// <summary>
        /// Looks up the same MovimentosDeAnimalDTO as the id-based query above, but keyed by the
        /// animal's code string.
        /// </summary>
        [OperationContract]
        MovimentosDeAnimalDTO ConsultaMovimentosDeAnimalPeloCodigo(string sessionId, string codigo);

        /// <summary>
        /// Needs both ids: the animal and the specific movement within its history.
        /// </summary>
        [OperationContract]
        void ExcluiMovimentoDeAnimal(string sessionId, int idAnimal, int idMovimento);

        [OperationContract]
        List<LocalDePecuariaDTO> ListaLocaisDePecuaria(string sessionId);

        [OperationContract]
        LocalDePecuariaDTO ConsultaLocalDePecuaria(string sessionId, int idLocalDePecuaria);

        /// <summary>
        /// The caller's localDTO is a serialized copy. Values assigned by the service therefore
        /// reach the caller only through the returned LocalDePecuariaDTO.
        /// </summary>
        [OperationContract]
        LocalDePecuariaDTO SalvaLocalDePecuaria(string sessionId, LocalDePecuariaDTO localDTO);

        [OperationContract]
        void ExcluiLocalDePecuaria(string sessionId, int idLocal);

        [OperationContract]
        List<RacaAnimalDTO> ListaRacasAnimais(string sessionId);

        [OperationContract]
        RacaAnimalDTO ConsultaRacaAnimal(string sessionId, int idRaca);

        [OperationContract]
        RacaAnimalDTO SalvaRacaAnimal(string sessionId, RacaAnimalDTO raca);

        [OperationContract]
        void ExcluiRacaAnimal(string sessionId, int idRaca);

        /// <summary>
        /// Unlike the location and breed saves, which return the DTO, this save returns an
        /// IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaAnimal(string sessionId, AnimalDTO animalDTO);

        [OperationContract]
        DesempenhoPorLocalDTO ListaDesempenhoPorLocal(string sessionId, FiltroDesempenhoPorLocalDTO filtro);

        /// <summary>
        /// Argument order is data before idLocal, the reverse of ConsultaNumeroDeAnimaisNoLocal.
        /// The two have different types, so a swapped call fails to compile.
        /// </summary>
        [OperationContract]
        ContagemDeAnimaisDaPecuariaDTO ConsultaContagemDeAnimais(string sessionId, DateTime data, int idLocal);

        /// <summary>
        /// IRacaoService declares an operation with the same name that takes a List&lt;int&gt;. The
        /// two belong to separate contracts, so the names do not clash.
        /// </summary>
        [OperationContract]
        void ExcluiConsumosDeRacoes(string sessionId, IEnumerable<int> idsConsumos);

        [OperationContract]
        PesagensVacinacoesDTO ListaPesagensVacinacoes(string sessionId, FiltroDePesagensVacinacoesDTO filtro);

        [OperationContract]
        PesagemVacinacaoDTO ConsultaPesagemVacinacao(string sessionId, int idPesagemVacinacao);

        [OperationContract]
        IdentificadorDTO SalvaPesagemVacinacao(string sessionId, PesagemVacinacaoDTO pesagemVacinacaoDTO);

        [OperationContract]
        void ExcluiPesagemVacinacao(string sessionId, int idPesagemVacinacao);

        [OperationContract]
        List<InsumoPesagemVacinacaoDTO> ListaInsumosParaPesagemVacinacao(string sessionId);
    }
}
