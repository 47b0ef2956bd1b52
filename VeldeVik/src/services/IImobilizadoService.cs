/*
 * Declares the WCF contract for fixed assets. It covers asset categories, asset items,
 * hour-meter/odometer history, maintenance summaries and reports, depreciation settings and
 * posting, and rural properties. The operations have no WebInvoke attributes, so none of them has
 * a URI template. Each call takes a sessionId first. Category operations exchange the
 * CategoriaDeImobilizado entity directly, while items and properties travel as DTOs or proxies.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IImobilizadoService
    {
        /// <summary>
        /// This entity-returning listing and the DTO-returning one below are separate operations.
        /// WCF requires operation names to be unique within a contract, so the DTO suffix is what
        /// keeps them apart.
        /// </summary>
        [OperationContract]
        IEnumerable<CategoriaDeImobilizado> ListaCategoriasDeImobilizado(string sessionId);

        [OperationContract]
        IEnumerable<CategoriaDeImobilizadoDTO> ListaCategoriasDeImobilizadoDTO(string sessionId);

        [OperationContract]
        CategoriaDeImobilizado ConsultaCategoriaDeImobilizado(string sessionId, int idCategoria);

        /// <summary>
        /// Arguments are serialized across the service boundary. Any change the service makes to
        /// the category therefore reaches the caller only through the returned object, not through
        /// the instance the caller passed in.
        /// </summary>
        [OperationContract]
        CategoriaDeImobilizado SalvaCategoriaDeImobilizado(string sessionId, CategoriaDeImobilizado categoria);

        /// <summary>
        /// Category deletion takes the whole entity, whereas item deletion and property deletion
        /// below take only ids.
        /// </summary>
        [OperationContract]
        void ExcluiCategoriaDeImobilizado(string sessionId, CategoriaDeImobilizado categoria);

        [OperationContract]
        List<ItemDeImobilizadoDTO> ListaItensDeImobilizado(string sessionId, bool incluirAtivos, bool incluirInativos);

        [OperationContract]
        List<ItemDeImobilizadoDTO> ListaItensQueConsomemCombustivel(string sessionId);

        [OperationContract]
        List<ItemDeImobilizadoDTO> ListaItensDeImobilizadoQueNaoPossuemComponentes(string sessionId, int idEmpresa);

        [OperationContract]
        IEnumerable<ItemDeImobilizadoProxy> ListaItensDeImobilizadoProxy(string sessionId);

        [OperationContract]
        ItemDeImobilizadoDTO ConsultaItemDeImobilizado(string sessionId, int idItem);

        [OperationContract]
        IdentificadorDTO SalvaItemDeImobilizado(string sessionId, ItemDeImobilizadoDTO itemDTO);

        [OperationContract]
        void ExcluiItemDeImobilizado(string sessionId, int idItem);

        [OperationContract]
        HistoricoDeHorimetroOdometroDTO ConsultaHistoricoDeHorimetroOdometro(string sessionId, int idItemDeImobilizado);

        [OperationContract]
        void ZeraHorimetroOdometro(string sessionId, int idItemDeImobilizado, DateTime dataDeReferencia);

        [OperationContract]
        SinteseDasManutencoesDoAtivoFixoDTO ConsultaSinteseDasManutencoesDoAtivoFixo(string sessionId, FiltroSinteseDasManutencoesDoAtivoFixoDTO filtro);

        [OperationContract]
        DetalhesDasManutencoesDoAtivoFixoDTO ConsultaDetalhesDasManutencoesDoAtivoFixo(string sessionId, int idItemDeImobilizado, BasicPeriodoDTO periodo, int idAnoAgricola);

        [OperationContract]
        CustosDeManutencaoAnaliticoDTO ListaCustosDeManutencaoAnalitico(string sessionId, FiltroDeCustosDeManutencaoAnaliticoDTO filtro);

        /// <summary>
        /// WCF serializes IEnumerable&lt;int&gt; parameters as collections. The service therefore
        /// receives materialized lists of company and business-unit ids, not deferred queries. The
        /// same holds for every id collection in this contract.
        /// </summary>
        [OperationContract]
        ImobilizadoPorUnidadeDeNegocioDTO MontaRelatorioDoImobilizadoPorUnidadeDeNegocio(string sessionId, IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidadesDeNegocio);

        [OperationContract]
        void ContabilizaDepreciacoes(string sessionId, ContabilizacaoDeDepreciacoesDTO contabilizacao);

        /// <summary>
        /// The first two filters are nullable, so a caller can send null for either. Such a filter
        /// arrives at the service as null rather than as zero or a default date, and the
        /// implementation has to handle that case.
        /// </summary>
        [OperationContract]
        void ExcluiContabilizacaoDeDepreciacoes(string sessionId, int? idAnoAgricola, DateTime? dataDeReferencia, IEnumerable<int> idsItensDeImobilizado);

        /// <summary>
        /// Each setter from here to SalvaCentroDeCustoDepreciacao pairs a collection of item ids
        /// with a single value. The frequency is passed as a plain string, so its allowed values
        /// are not constrained by this signature.
        /// </summary>
        [OperationContract]
        void SalvaFrequenciaDeDepreciacao(string sessionId, IEnumerable<int> idsItens, string frequencia);

        /// <summary>
        /// vidaUtil, taxaDeValorResidual and the two account ids that follow are nullable. null is
        /// therefore a value a caller can send for the listed items.
        /// </summary>
        [OperationContract]
        void SalvaVidaUtil(string sessionId, IEnumerable<int> idsItens, int? vidaUtil);

        [OperationContract]
        void SalvaTaxaDeValorResidual(string sessionId, IEnumerable<int> idsItens, decimal? taxaDeValorResidual);

        [OperationContract]
        void SalvaContaContabilDepreciacao(string sessionId, IEnumerable<int> idsItens, int? idContaContabilDepreciacao);

        [OperationContract]
        void SalvaCentroDeCustoDepreciacao(string sessionId, IEnumerable<int> idsItens, int? idCentroDeCustoDepreciacao);

        [OperationContract]
        ImoveisRuraisDTO ListaImoveisRurais(string sessionId, FiltroDeImoveisRuraisDTO filtro);

        [OperationContract]
        ImoveisRuraisDTO ListaImoveisHabilitadosParaLancamentos(string sessionId, int idEmpresa);

        [OperationContract]
        ImovelRuralDTO ConsultaImovelRural(string sessionId, int idImovel);

        /// <summary>
        /// Like SalvaItemDeImobilizado, this save returns an IdentificadorDTO instead of the saved
        /// DTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaImovelRural(string sessionId, ImovelRuralDTO imovelDTO);

        [OperationContract]
        void ExcluiImoveisRurais(string sessionId, IEnumerable<int> idsImoveis);
    }
}
