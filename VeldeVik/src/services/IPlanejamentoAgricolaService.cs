/*
 * Declares the WCF contract for agricultural planning without URI templates. It covers farms and
 * their activation state, plots and plot copying, crops, crop fields and their preferences,
 * harvest-percentage and situation updates, and agricultural activities with their filters and
 * preferences. Each operation takes a sessionId first. Results mix domain entities such as
 * Fazenda, Talhao and Lavoura with proxies and DTOs. Several saves and deletions report success
 * and an error message through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ControleAgricola;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using BusinessObjects.manager;
using BusinessObjects.service;
using EditaFazendaDTO = DataTransfer.DTO.EditaFazendaDTO;
using EditaTalhaoDTO = DataTransfer.DTO.EditaTalhaoDTO;
using Domain.entity;
using Domain.ControleAgricola.Views;
using Domain.ContabilidadeGerencial;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IPlanejamentoAgricolaService
    {
        [OperationContract]
        FazendasDTO ConsultaFazendasDTO(string sessionId);

        [OperationContract]
        void ExcluiFazenda(string sessionId, int idFazenda);

        /// <summary>
        /// Farms switch state through two separate operations, while lavouras switch through the
        /// single AlteraSituacaoDeLavouras call with a bool.
        /// </summary>
        [OperationContract]
        void DesativaFazenda(string sessionId, int idFazenda);

        [OperationContract]
        void AtivaFazenda(string sessionId, int idFazenda);

        [OperationContract]
        EditaFazendaDTO ConsultaEditaFazendaDTO(string sessionId, int idFazenda);

        /// <summary>
        /// Saves and returns the nested EditaFazendaDTO.FazendaDTO, not the outer EditaFazendaDTO.
        /// FazendasDTO.FazendaDTO below is a different nested type with the same short name.
        /// </summary>
        [OperationContract]
        EditaFazendaDTO.FazendaDTO SalvaFazendaDTO(string sessionId, EditaFazendaDTO.FazendaDTO fazendaDto);

        [OperationContract]
        FazendasDTO.FazendaDTO ConsultaFazendaDTO(string sessionId, int idFazenda);

        [OperationContract]
        List<Fazenda> ListaFazendas(string sessionId);

        [OperationContract]
        List<FazendaProxy> ListaFazendasAtivas(string sessionId);

        [OperationContract]
        List<FazendaProxy> ListaFazendasDoAnoAgricolaECultura(string sessionId, int idAnoAgricola, int idCultura);

        [OperationContract]
        TalhoesDTO ListaTalhoesDaFazenda(string sessionId, int idFazenda, int idAnoAgricola, int idUsuario);

        /// <summary>
        /// WCF sends out parameters back in the reply message, so errorMessage reaches the caller
        /// together with the bool result.
        /// </summary>
        [OperationContract]
        bool ExcluiTalhao(string sessionId, int idTalhao, out string errorMessage);

        [OperationContract]
        EditaTalhaoDTO ConsultaEditaTalhao(string sessionId, int idTalhao, int idFazenda, int idAnoAgricola);

        /// <summary>
        /// The returned TalhaoDTO travels in one reply together with isSuccess and errorMessage, so
        /// a caller reads all three from a single call.
        /// </summary>
        [OperationContract]
        EditaTalhaoDTO.TalhaoDTO SalvaTalhao(string sessionId, EditaTalhaoDTO.TalhaoDTO talhaoDto, out bool isSuccess, out string errorMessage);

        [OperationContract]
        CopiaDeTalhoesDTO ConsultaCopiaDeTalhoes(string sessionId, int idFazenda);

        /// <summary>
        /// Takes the same CopiaDeTalhoesDTO that ConsultaCopiaDeTalhoes returns for a farm.
        /// </summary>
        [OperationContract]
        void SalvaCopiaDeTalhoes(string sessionId, CopiaDeTalhoesDTO dto);

        [OperationContract]
        List<Talhao> ListaTalhoes(string sessionId);

        [OperationContract]
        List<TalhaoProxy> ListaTalhoesDaFazendaAnoAgricolaECultura(string sessionId, int idAnoAgricola, int idCultura, IEnumerable<int> idsFazendas);

        [OperationContract]
        CulturasDTO ListaCulturasDTO(string sessionId);

        [OperationContract]
        CulturaDTO ConsultaCultura(string sessionId, int idCultura);

        /// <summary>
        /// Returns a bool, unlike ExcluiFazenda and ExcluiLavoura, which return void. It also has
        /// no error message, unlike ExcluiTalhao.
        /// </summary>
        [OperationContract]
        bool ExcluiCultura(string sessionId, int idCultura);

        [OperationContract]
        IdentificadorDTO SalvaCultura(string sessionId, CulturaDTO culturaDTO);

        [OperationContract]
        List<CulturaDTO> ListaCulturas(string sessionId);

        [OperationContract]
        List<CulturaDTO> ListaCulturasDoAnoAgricola(string sessionId, int idAnoAgricola);

        [OperationContract]
        List<LavouraDTO> ListaLavourasDTO(string sessionId, int idAnoAgricola, string safra);

        [OperationContract]
        void ExcluiLavoura(string sessionId, int idLavoura);

        [OperationContract]
        PreferenciasDeLavourasDTO ConsultaPreferenciasDeLavoura(string sessionId);

        [OperationContract]
        bool SalvaPreferenciasLavoura(string sessionId, PreferenciasDeLavourasDTO.PreferenciaDTO preferencia);

        /// <summary>
        /// Returns only a bool, so a caller learns whether the area is accepted but not why.
        /// </summary>
        [OperationContract]
        bool AreaValida(string sessionId, EditaLavouraDTO.LavouraDTO lavouraDTO);

        [OperationContract]
        List<Lavoura> ListaLavouras(string sessionId);

        /// <summary>
        /// idBalanca is nullable, so this listing can be called without a balance. The year, safra
        /// and crop filters are required.
        /// </summary>
        [OperationContract]
        LavourasDoAnoSafraECulturaDTO ListaLavourasDoAnoSafraECultura(string sessionId, int idAnoAgricola, string safra, int idCultura, int? idBalanca);

        /// <summary>
        /// Takes arrays of ids where other operations take IEnumerable&lt;int&gt;. On the wire both
        /// are serialized as collections.
        /// </summary>
        [OperationContract]
        List<LavouraProxy> ListaLavourasProxy(string sessionId, int[] idsAnosAgricolas, int[] idsFazendas);

        [OperationContract]
        List<LavouraProxy> ListaLavourasDaCulturaSafraEFazenda(string sessionId, int idCultura, int idAnoAgricola, string safra, int idFazenda);

        [OperationContract]
        List<LavouraProxy> ListaLavourasDoAnoEmpresaECulturas(string sessionId, int idAnoAgricola, int idEmpresa, int[] idsCulturas);

        [OperationContract]
        LavouraProxy ConsultaLavouraProxy(string sessionId, int idLavoura);

        [OperationContract]
        void AtualizaPercentagemColhida(string sessionId, IEnumerable<int> idsLavouras, decimal percentagemColhida);

        [OperationContract]
        List<Tree> ConsultaArvoresDeLavouras(string sessionId, int idAnoAgricola);

        [OperationContract]
        void AlteraSituacaoDeLavouras(string sessionId, IEnumerable<int> idsLavouras, bool ativa);

        [OperationContract]
        AtividadesAgricolasDTO ConsultaAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto);

        [OperationContract]
        PreferenciasDeAtividadesAgricolasDTO ConsultaPreferenciasDeAtividades(string sessionId, int idUsuario);

        /// <summary>
        /// Has the same shape as SalvaTalhao: the saved PreferenciaDTO, isSuccess and errorMessage
        /// all come back in one reply.
        /// </summary>
        [OperationContract]
        PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO SalvaPreferenciasDeAtividades(string sessionId, PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO preferenciaDto, out bool isSuccess, out string errorMessage);

        /// <summary>
        /// Produces the FiltroDTO that ConsultaAtividadesAgricolas,
        /// ConsultaFiltroAtividadesAgricolas and SalvaAtividadesAgricolas all take, built from a
        /// user id and a company id.
        /// </summary>
        [OperationContract]
        FiltroAtividadesAgricolasDTO.FiltroDTO InicializaFiltroAtividadesAgricolas(string sessionId, int idUsuario, int idEmpresa);

        [OperationContract]
        FiltroAtividadesAgricolasDTO ConsultaFiltroAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto);

        /// <summary>
        /// Returns a bool plus an out errorMessage. The items are a List of
        /// AtividadesAgricolasDTO.ItemDTO, which is nested in the same DTO that
        /// ConsultaAtividadesAgricolas returns.
        /// </summary>
        [OperationContract]
        bool SalvaAtividadesAgricolas(string sessionId, FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto, List<AtividadesAgricolasDTO.ItemDTO> itens, out string errorMessage);
    }
}
