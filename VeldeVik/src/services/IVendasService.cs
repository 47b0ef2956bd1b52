/*
 * Declares a WCF service contract for sales work: sale options, grain sale contracts, price
 * fixings, invoices, outgoing tax notes and their events, state registrations, number voidings,
 * delivery confirmations, and the drivers, owners and vehicles used for transport. Each operation
 * takes a sessionId string as its first argument. Most record types follow the same set of
 * operations: a Lista to list, a Consulta to fetch by id or another key, a Salva that returns an
 * IdentificadorDTO or the saved entity, and an Exclui that returns nothing. Several Registra
 * operations record events against an existing note or voiding by id. The contract holds no state
 * and imposes no call order.
 */
using System;
using System.Collections.Generic;
using Domain.entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// No Name or Namespace is set, so the operation names on the wire come from the method names,
    /// and renaming a method breaks clients built against this contract.
    /// </summary>
    [ServiceContract]
    public interface IVendasService
    {
        /// <summary>
        /// The three bools and the crop-year id are all required. A caller sets one flag per option
        /// state it wants to receive.
        /// </summary>
        [OperationContract]
        List<OpcaoDeVendaDTO> ListaOpcoesDeVendas(string sessionId, bool aExercer, bool exercida, bool cancelada, int idAnoAgricola);

        [OperationContract]
        OpcaoDeVendaDTO ConsultaOpcaoDeVenda(string sessionId, int idOpcao);

        [OperationContract]
        IdentificadorDTO SalvaOpcaoDeVenda(string sessionId, OpcaoDeVendaDTO opcao);

        [OperationContract]
        void ExcluiOpcaoDeVenda(string sessionId, int idOpcao);

        /// <summary>
        /// The date is DateTime?, so a client may send null as well as a date.
        /// </summary>
        [OperationContract]
        IdentificadorDTO AlteraDataDeCancelamentoDeOpcaoDeVenda(string sessionId, int idOpcao, DateTime? dataDoCancelamento);

        /// <summary>
        /// Same shape as the cancellation change: an option id plus a nullable date, answered with
        /// an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO AlteraDataDeExercicioDeOpcaoDeVenda(string sessionId, int idOpcao, DateTime? dataDoExercicio);

        /// <summary>
        /// The return type is IEnumerable&lt;ContratoDeVendaDeGraosProxy&gt;, which WCF still sends
        /// as a collection. Clients can only enumerate it.
        /// </summary>
        [OperationContract]
        IEnumerable<ContratoDeVendaDeGraosProxy> ListaContratosNaoEncerradosDoCliente(string sessionId, int idCliente);

        [OperationContract]
        ContratoDeVendaDeGraosDTO ConsultaContrato(string sessionId, int id);

        [OperationContract]
        IdentificadorDTO SalvaContrato(string sessionId, ContratoDeVendaDeGraosDTO contratoDTO);

        [OperationContract]
        void GeraPrevisoesFinanceirasDeContratoDeVendaDeGraos(string sessionId, int idContrato);

        [OperationContract]
        void ExcluiContrato(string sessionId, int idContrato);

        [OperationContract]
        IEnumerable<string> ListaLocaisDeEntrega(string sessionId);

        [OperationContract]
        ArvoreDeContratosDeVendaDeGraosDTO ConsultaArvoreDeContratosDeVendaDeGraos(string sessionId);

        [OperationContract]
        ComprasAVincularAContratosDeVendasDTO ListaComprasAVincularAContratosDeVenda(string sessionId, int idItemDeEstoque);

        [OperationContract]
        IEnumerable<FixacaoDePreco> ListaFixacoesDePrecos(string sessionId, int idContrato);

        [OperationContract]
        FixacaoDePreco ConsultaFixacaoDePreco(string sessionId, int idFixacaoDePreco);

        /// <summary>
        /// Domain.entity.FixacaoDePreco is the same type as the unqualified FixacaoDePreco used
        /// elsewhere, because that namespace is imported. The entity travels as is, so its fields
        /// are part of the contract.
        /// </summary>
        [OperationContract]
        FixacaoDePreco SalvaFixacaoDePreco(string sessionId, Domain.entity.FixacaoDePreco fixacaoDePreco);

        [OperationContract]
        void ExcluiFixacaoDePreco(string sessionId, Domain.entity.FixacaoDePreco fixacaoDePreco);

        /// <summary>
        /// Takes only the session and returns an ArvoreDeMeses.
        /// </summary>
        [OperationContract]
        ArvoreDeMeses ConsultaMesesDeFaturamento(string sessionId);

        [OperationContract]
        List<FaturaDTO> ListaFaturasIdentificadas(string sessionId, List<int> idsFaturas);

        [OperationContract]
        VendasAFaturarDTO ListaVendasAFaturar(string sessionId, int idAnoAgricola, int idCliente);

        [OperationContract]
        FaturaDTO ConsultaFatura(string sessionId, int idFatura);

        [OperationContract]
        IdentificadorDTO SalvaFatura(string sessionId, FaturaDTO faturaDTO);

        [OperationContract]
        void ExcluiFatura(string sessionId, int idFatura);

        [OperationContract]
        void RegistraEnvioDeFaturasPorEmail(string sessionId, List<SolicitacaoDeEnvioDeFaturaDeServicosPorEmailDTO> solicitacoes, int idEmpresa);

        /// <summary>
        /// The return type is Produto, nested in DataTransfer.DTO.FaturasDTO, and it is written
        /// with its full namespace in this signature.
        /// </summary>
        [OperationContract]
        List<DataTransfer.DTO.FaturasDTO.Produto> ListaProdutosDaFatura(string sessionId, int idFatura);

        [OperationContract]
        void EmiteFaturasDeRecibosDeServicos(string sessionId, IEnumerable<int> idsRecibos);

        [OperationContract]
        FaturaDTO CriaFaturaDeNotasDeDebito(string sessionId, IEnumerable<int> idsNotas);

        /// <summary>
        /// idContrato is int?, so a client may send null instead of a contract id.
        /// </summary>
        [OperationContract]
        FaturaDTO CriaFaturaDeNotasFiscaisDeSaida(string sessionId, IEnumerable<int> idsNotas, int? idContrato);

        [OperationContract]
        List<FaturaPadrao> ListaFaturasPadrao(string sessionId);

        [OperationContract]
        FaturaPadrao ConsultaFaturaPadrao(string sessionId, int idGrupo);

        [OperationContract]
        FaturaPadrao SalvaFaturaPadrao(string sessionId, FaturaPadrao grupo);

        [OperationContract]
        void ExcluiFaturaPadrao(string sessionId, FaturaPadrao grupo);

        [OperationContract]
        List<ProjecaoDeEstoqueAgricolaDTO> ListaProjecoesDeEstoquesAgricolas(string sessionId, int idAnoAgricola, string safra);

        [OperationContract]
        List<NotaFiscalDeSaidaDTO> ListaNotasFiscaisDeSaidaIdentificadas(string sessionId, IEnumerable<int> idsNotas);

        [OperationContract]
        NotasFiscaisDeSaidaDTO ListaNotasFiscaisDaInscricaoClienteEPeriodo(string sessionId, int idInscricaoEstadual, int idCliente, PeriodoDTO periodo);

        [OperationContract]
        NotasFiscaisDeSaidaDTO ListaNotasFiscaisDaInscricaoEPeriodo(string sessionId, int idInscricaoEstadual, PeriodoDTO periodo);

        /// <summary>
        /// The receipt number and the submitted XML both travel as plain strings alongside the note
        /// id.
        /// </summary>
        [OperationContract]
        void RegistraEnvioDeNFe(string sessionId, int idNota, string numeroReciboSefaz, string xmlEnvio);

        /// <summary>
        /// Each of these four event operations takes a NotaFiscalDeSaidaDTO.Evento and returns an
        /// int.
        /// </summary>
        [OperationContract]
        int RegistraAutorizacaoDeUsoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO);

        [OperationContract]
        int RegistraRejeicaoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO);

        [OperationContract]
        int RegistraCancelamentoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO);

        [OperationContract]
        int RegistraCartaDeCorrecaoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO);

        [OperationContract]
        void ExcluiNotaFiscalDeSaida(string sessionId, int idNota);

        [OperationContract]
        NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaida(string sessionId, int idNota);

        [OperationContract]
        string ConsultaArquivoXmlDeNotaFiscalDeSaida(string sessionId, int idNota);

        [OperationContract]
        ArquivosXmlDeNotasFiscaisDeSaidaDTO ListaArquivosXmlDeNotasFiscaisDeSaida(string sessionId, IEnumerable<int> idsNotas);

        /// <summary>
        /// A chave de acesso, a company id, a note number and a series are all sent on every call.
        /// The two strings may travel as null.
        /// </summary>
        [OperationContract]
        NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaidaPelaChaveOuNumero(string sessionId, string chaveDeAcesso, int idEmpresa, string numeroDaNota, string serieDaNota);

        [OperationContract]
        NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaidaPeloNumeroDoReciboSefaz(string sessionId, string numeroReciboSefaz);

        [OperationContract]
        void DispensaConfirmacaoDeEntrega(string sessionId, IEnumerable<int> idsNotas);

        /// <summary>
        /// The return is int?, so a client must expect null as well as a classification id.
        /// </summary>
        [OperationContract]
        int? ConsultaUltimaClassificacaoContabilDoCfop(string sessionId, int idCfop);

        [OperationContract]
        PesoTransportadoDTO ConsultaPesoTransportadoDeNotaFiscalDeSaida(string sessionId, int idNota);

        [OperationContract]
        void RegistraEnvioDeNFesPorEmail(string sessionId, IEnumerable<int> idsNotas);

        [OperationContract]
        List<InscricaoEstadualDTO> ListaInscricoesEstaduais(string sessionId);

        [OperationContract]
        InscricaoEstadualDTO ConsultaInscricaoEstadual(string sessionId, int id);

        [OperationContract]
        InscricaoEstadualDTO ConsultaInscricaoEstadualPeloNumero(string sessionId, string numero);

        [OperationContract]
        IdentificadorDTO SalvaInscricaoEstadual(string sessionId, InscricaoEstadualDTO inscricaoDTO);

        [OperationContract]
        void ExcluiInscricaoEstadual(string sessionId, int id);

        [OperationContract]
        List<InutilizacaoDeNFesDTO> ListaInutilizacoesDeNFes(string sessionId);

        [OperationContract]
        InutilizacaoDeNFesDTO ConsultaInutilizacaoDeNFes(string sessionId, int idInutilizacao);

        [OperationContract]
        IdentificadorDTO SalvaInutilizacaoDeNFes(string sessionId, InutilizacaoDeNFesDTO inutilizacaoDTO);

        [OperationContract]
        void ExcluiInutilizacaoDeNFes(string sessionId, int idInutilizacao);

        /// <summary>
        /// Homologation takes the voiding id and an XML string, while rejection takes the voiding
        /// id and a reason string. Both return an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO RegistraHomologacaoDeInutilizacaoDeNFes(string sessionId, int idInutilizacao, string arquivoXml);

        [OperationContract]
        IdentificadorDTO RegistraRejeicaoDeInutilizacaoDeNFes(string sessionId, int idInutilizacao, string motivo);

        [OperationContract]
        string ConsultaArquivoXmlDeInutilizacaoDeNFes(string sessionId, int idInutilizacao);

        [OperationContract]
        ConfirmacaoDeEntregaDTO ConsultaConfirmacaoDeEntrega(string sessionId, int idNota);

        [OperationContract]
        IdentificadorDTO SalvaConfirmacaoDeEntrega(string sessionId, ConfirmacaoDeEntregaDTO confirmacaoDTO);

        [OperationContract]
        void ExcluiConfirmacaoDeEntrega(string sessionId, int idConfirmacao);

        [OperationContract]
        List<CondutorDTO> ListaCondutores(string sessionId);

        [OperationContract]
        CondutorDTO ConsultaCondutor(string sessionId, int idCondutor);

        [OperationContract]
        CondutorDTO ConsultaCondutorPeloNome(string sessionId, string nome);

        [OperationContract]
        CondutorDTO ConsultaCondutorPeloCpf(string sessionId, string cpf);

        [OperationContract]
        IdentificadorDTO SalvaCondutor(string sessionId, CondutorDTO condutorDTO);

        /// <summary>
        /// Drivers, owners and vehicles are each deleted in bulk through an IEnumerable&lt;int&gt;
        /// of ids, while they are fetched one at a time by id or by another key.
        /// </summary>
        [OperationContract]
        void ExcluiCondutores(string sessionId, IEnumerable<int> idsCondutores);

        [OperationContract]
        List<ProprietarioDeVeiculoDTO> ListaProprietariosDeVeiculos(string sessionId);

        [OperationContract]
        ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculo(string sessionId, int idProprietario);

        [OperationContract]
        ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloNome(string sessionId, string nome);

        [OperationContract]
        ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloCpf(string sessionId, string cpf);

        [OperationContract]
        ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloCnpj(string sessionId, string cnpj);

        [OperationContract]
        IdentificadorDTO SalvaProprietarioDeVeiculo(string sessionId, ProprietarioDeVeiculoDTO proprietarioDTO);

        [OperationContract]
        void ExcluiProprietariosDeVeiculos(string sessionId, IEnumerable<int> idsProprietarios);

        [OperationContract]
        List<VeiculoDTO> ListaVeiculos(string sessionId);

        [OperationContract]
        VeiculoDTO ConsultaVeiculo(string sessionId, int idVeiculo);

        /// <summary>
        /// Lookup by plate needs both the plate string and an int id for the state, so the same
        /// plate under a different state id is a different query.
        /// </summary>
        [OperationContract]
        VeiculoDTO ConsultaVeiculoPelaPlacaUF(string sessionId, string placa, int idUnidadeDaFederacao);

        [OperationContract]
        VeiculoDTO ConsultaVeiculoPeloRenavam(string sessionId, string renavam);

        [OperationContract]
        IdentificadorDTO SalvaVeiculo(string sessionId, VeiculoDTO veiculoDTO);

        [OperationContract]
        void ExcluiVeiculos(string sessionId, IEnumerable<int> idsVeiculos);

        [OperationContract]
        PedidoDeVendaDTO ConsultaPedidoDeVenda(string sessionId, int idPedido);

        /// <summary>
        /// Besides fetching by internal id, an order can be found by its company id together with
        /// the order number, which is a string.
        /// </summary>
        [OperationContract]
        PedidoDeVendaDTO ConsultaPedidoDeVendaDaEmpresaENumero(string sessionId, int idEmpresa, string numeroDoPedido);

        [OperationContract]
        IdentificadorDTO SalvaPedidoDeVenda(string sessionId, PedidoDeVendaDTO pedidoDTO);

        [OperationContract]
        void ExcluiPedidosDeVenda(string sessionId, IEnumerable<int> idsPedidos);
    }
}
