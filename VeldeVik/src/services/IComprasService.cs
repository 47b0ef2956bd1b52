/*
 * Declares the WCF contract for purchasing records: RequisicaoDeCompra, OrdemDeCompra,
 * NotaFiscalDeCompra and NotaFiscalDeFornecedor, OrdemDeServicoFrotas, empenhos and
 * ConhecimentoDeTransporte. Each operation takes the sessionId first and otherwise passes ids,
 * filters or DTOs. A few exchange Domain.entity classes directly, which makes those classes part
 * of the wire format. No operation is one-way, so callers of void operations still wait for the
 * reply and receive any fault.
 */
using Constants.VO;
using DataTransfer.DTO;
using DataTransfer.FactTables;
using DataTransfer.Proxy;
using Infra.Email;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IComprasService
    {
        /// <summary>
        /// ExcluiRequisicaoDeCompra and CancelaRequisicaoDeCompra are separate operations with the
        /// same id-only signature. Their different effects are defined entirely on the service
        /// side.
        /// </summary>
        [OperationContract]
        void ExcluiRequisicaoDeCompra(string sessionId, int idRequisicao);

        [OperationContract]
        void CancelaRequisicaoDeCompra(string sessionId, int idRequisicao);

        [OperationContract]
        List<string> ListaNomesDeSolicitantes(string sessionId);

        /// <summary>
        /// A read and save pair for the same ParametrosParaEMail type. This save returns void,
        /// while SalvaPreferenciasDeOrdensDeCompra returns a bool.
        /// </summary>
        [OperationContract]
        ParametrosParaEMail ConsultaParametrosParaEmailDeOrdemDeCompra(string sessionId);

        [OperationContract]
        void SalvaParametrosParaEmailDeOrdemDeCompra(string sessionId, ParametrosParaEMail parametros);

        [OperationContract]
        PreferenciasOrdensDeCompraDTO ConsultaPreferenciasDeOrdensDeCompra(string sessionId);

        [OperationContract]
        bool SalvaPreferenciasDeOrdensDeCompra(string sessionId, PreferenciasOrdensDeCompraDTO preferencias);

        [OperationContract]
        void CancelaOrdemDeCompra(string sessionId, int idOrdem);

        /// <summary>
        /// Pairs with CancelaOrdemDeCompra; both take only the order id.
        /// </summary>
        [OperationContract]
        void DesfazCancelamentoDeOrdemDeCompra(string sessionId, int idOrdem);

        [OperationContract]
        List<Domain.entity.VersaoDeItemDeOrdemDeCompra> ListaVersoesDeItensDeOrdemDeCompra(string sessionId, int idOrdem);

        /// <summary>
        /// The bool paga lets a single operation register the order as paga either true or false.
        /// </summary>
        [OperationContract]
        void RegistraPagamentoDeOrdemDeCompra(string sessionId, int idOrdem, bool paga);

        /// <summary>
        /// opcaoDeBusca and argumentoBusca are free strings. The contract does not restrict which
        /// options are accepted.
        /// </summary>
        [OperationContract]
        List<OrdemDeCompraFrotasDTO> ListaOrdensDeCompraFrotasComPrejuizoAVincular(string sessionId, string opcaoDeBusca, string argumentoBusca);

        [OperationContract]
        void RegistraEnvioDeOrdemDeCompraPorEmail(string sessionId, int idOrdemDeCompra, string destinatario);

        [OperationContract]
        HistoricoDeComprasDTO ConsultaHistoricoDeCompra(string sessionId, FiltroDoHistoricoDeComprasDTO filtro);

        [OperationContract]
        NotaFiscalDeFornecedorDTO ConsultaNotaFiscalDeFornecedor(string sessionId, int id);

        /// <summary>
        /// Three variants return the same NotasFiscaisDeEntradaDTO: one by a filter DTO, one by
        /// inscrição estadual plus PeriodoDTO, and one by empresa plus PeriodoDTO.
        /// </summary>
        [OperationContract]
        NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntrada(string sessionId, FiltroDeNotasFiscaisDeEntradaDTO filtro);

        [OperationContract]
        NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntradaDaInscricaoEPeriodo(string sessionId, int idInscricaoEstadual, PeriodoDTO periodo);

        [OperationContract]
        NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntradaDaEmpresaEPeriodo(string sessionId, int idEmpresa, PeriodoDTO periodo);

        [OperationContract]
        IEnumerable<NotaFiscalDeFornecedorProxy> ListaNotasFiscaisDeDevolucoesDeVendas(string sessionId, IEnumerable<int> idsNotasFiscaisDeSaida);

        [OperationContract]
        IEnumerable<NotaFiscalDeCompraDTO> ListaNotasFiscaisDeComprasRelacionadasAOrdensDeServicosFrotas(string sessionId, int[] ids);

        /// <summary>
        /// Takes a List of notes plus one LancamentoDeContasAPagarDTO and returns an IEnumerable of
        /// notes. The caller receives the notes as the service returns them.
        /// </summary>
        [OperationContract]
        IEnumerable<NotaFiscalDeCompraDTO> LancaNotasFiscaisDeComprasEmContasAPagar(string sessionId, List<NotaFiscalDeCompraDTO> notasDTO, LancamentoDeContasAPagarDTO lancamento);

        /// <summary>
        /// Links the notes to a Domain.entity.ContaAPagar sent as a whole entity, not an id. That
        /// entity's serializable shape is part of this operation.
        /// </summary>
        [OperationContract]
        IEnumerable<NotaFiscalDeCompraDTO> VinculaNotasFiscaisDeComprasAContaAPagar(string sessionId, List<NotaFiscalDeCompraDTO> notas, Domain.entity.ContaAPagar contaAPagar);

        /// <summary>
        /// Deletion takes the whole NotaFiscalDeCompraDTO rather than an id, together with the bool
        /// registrarCancelamento.
        /// </summary>
        [OperationContract]
        void ExcluiNotaFiscalDeCompra(string sessionId, NotaFiscalDeCompraDTO nota, bool registrarCancelamento);

        [OperationContract]
        Domain.entity.IntegracaoDeNotaFiscalDeFornecedor SalvaIntegracaoDeNotaFiscalDeFornecedor(string sessionId, Domain.entity.IntegracaoDeNotaFiscalDeFornecedor integracao);

        [OperationContract]
        List<string> ListaEspecialidades(string sessionId);

        [OperationContract]
        List<NotaFiscalDeFornecedorProxy> ListaNotasFiscaisDeFornecedorSemelhantes(string sessionId, int idFornecedor, int numeroNotaFiscal);

        [OperationContract]
        List<IntegracaoDeNotaFiscalDeFornecedorDTO> ListaIntegracoesDeNotaFiscalDeFornecedor(string sessionId, int idNota);

        [OperationContract]
        IdentificadorDTO SalvaNotaFiscalDeCompra(string sessionId, NotaFiscalDeCompraDTO notaDTO);

        [OperationContract]
        List<NotaFiscalDeCompraDTO> ListaNotasFiscaisDeCompraIdentificadas(string sessionId, IEnumerable<int> idsNotas);

        [OperationContract]
        NotaFiscalDeCompraDTO ConsultaNotaFiscalDeCompra(string sessionId, int id);

        /// <summary>
        /// Accepts both a chaveDeAcesso and the fornecedor, número and série triple in one call.
        /// Which of them the lookup uses is decided by the service.
        /// </summary>
        [OperationContract]
        NotaFiscalDeCompraDTO ConsultaNotaFiscalDeCompraPelaChaveOuNumero(string sessionId, string chaveDeAcesso, int idFornecedor, int numeroDaNota, string serieDaNota);

        [OperationContract]
        void DispensaLancamentoDeNotasFiscaisDeCompraEmContasAPagar(string sessionId, IEnumerable<int> idsNotas);

        /// <summary>
        /// Takes a BasicPeriodoDTO rather than the PeriodoDTO used by the inscrição and empresa
        /// listings.
        /// </summary>
        [OperationContract]
        NotasFiscaisDeEntradaFactTable ListaTabelaFatoDeNotasFiscaisDeEntrada(string sessionId, BasicPeriodoDTO periodo);

        /// <summary>
        /// DateTime cannot be null, so both dates are always sent, and each paired filtra flag says
        /// whether its date applies. comSaldo and semSaldo are two independent flags, not a single
        /// choice.
        /// </summary>
        [OperationContract]
        ItensDeOrdensDeCompraDTO ListaItensDeOrdemDeCompra(string sessionId, bool filtraDataInicial, DateTime dataInicial, bool filtraDataFinal, DateTime dataFinal, bool comSaldo, bool semSaldo);

        [OperationContract]
        List<ItemDeNotaFiscalDeFornecedorProxy> ListaItensDeNotasFiscaisDeFornecedores(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<CompraFrotasDTO> ListaComprasFrotas(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        OrdensDeServicosFrotasDTO ListaOrdensDeServicosFrotasIdentificadas(string sessionId, List<int> idsOrdens);

        [OperationContract]
        List<GenericoVO> ListaClientesRelacionadosAOrdensDeServicosFrotas(string sessionId);

        [OperationContract]
        OrdemDeServicoFrotasDTO ConsultaOrdemDeServicoFrotas(string sessionId, int idOrdemDeServico);

        /// <summary>
        /// GeraEncerramento returns an EncerramentoDeOrdemDeServicoFrotasSemCustosDTO for one
        /// order, and the next operation accepts that same type, so a client can pass the generated
        /// object back.
        /// </summary>
        [OperationContract]
        EncerramentoDeOrdemDeServicoFrotasSemCustosDTO GeraEncerramentoDeOrdemDeServicoFrotasSemCustos(string sessionId, int idOrdemDeServico);

        [OperationContract]
        void AtribuiSituacaoFaturadaSemCustosAOrdemDeServicoFrotas(string sessionId, EncerramentoDeOrdemDeServicoFrotasSemCustosDTO encerramento);

        [OperationContract]
        void AlteraPercentagensDeDescontoDeOrdensDeServicoFrotas(string sessionId, PercentagensDeDescontoDeOrdensDeServicoFrotasDTO percentagens);

        [OperationContract]
        ClassificacoesDeProdutosAdquiridosDTO ConsultaClassificacoesDeProdutosAdquiridos(string sessionId, FiltroDeClassificacoesDeProdutosAdquiridosDTO filtro);

        [OperationContract]
        List<EmpenhoDTO> ListaEmpenhosVigentes(string sessionId, int idEmpresa);

        [OperationContract]
        ConhecimentoDeTransporteDTO ConsultaConhecimentoDeTransporte(string sessionId, int idConhecimento);

        /// <summary>
        /// Finds a conhecimento by an origem string plus that origin's id instead of the
        /// conhecimento id.
        /// </summary>
        [OperationContract]
        ConhecimentoDeTransporteDTO ConsultaConhecimentoDeTransporteDaOrigem(string sessionId, string origem, int idOrigem);

        /// <summary>
        /// Unlike the other Exclui operations in this contract, which return void, this one returns
        /// an IdentificadorDTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO ExcluiConhecimentoDeTransporte(string sessionId, int idConhecimento);
    }
}
