/*
 * Models a CTe as one aggregate whose parts are grouped into nested DTOs: identification, parties,
 * start and end cities, ICMS values, cargo, service value components, linked invoices, billing and
 * the XML text. Child rows keep the parent's key in IdCTe, and transport units keep their
 * invoice's key in IdNFeDeCTe or IdNFDeCTe, so a tree can be rebuilt from flat rows. None of the
 * lists is initialized, so they stay null until assigned. A state's country comes from
 * ClienteFornecedorDTO.PaisDTO, a type shared with another DTO.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CTeDTO
    {
        /// <summary>
        /// Holds both Cnpj and Cpf, and nothing here requires exactly one of them to be filled.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class DestinatarioDTO
        {
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string Email { get; set; }
            public EnderecoDTO Endereco { get; set; }
            public int Id { get; set; }
            public string InscricaoEstadual { get; set; }
            public string Nome { get; set; }
            public string Telefone { get; set; }
        }

        /// <summary>
        /// Matches DestinatarioDTO field for field, plus NomeFantasia. Because the two are separate
        /// types, code that copies one into the other must map each field.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class RemetenteDTO
        {
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string Email { get; set; }
            public EnderecoDTO Endereco { get; set; }
            public int Id { get; set; }
            public string InscricaoEstadual { get; set; }
            public string Nome { get; set; }
            public string NomeFantasia { get; set; }
            public string Telefone { get; set; }
        }

        /// <summary>
        /// Shared by sender and recipient. The city is a nested MunicipioDTO, so its code and state
        /// are reached through Municipio rather than held as text here.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class EnderecoDTO
        {
            public string Bairro { get; set; }
            public string Cep { get; set; }
            public string Complemento { get; set; }
            public string Logradouro { get; set; }
            public MunicipioDTO Municipio { get; set; }
            public string Numero { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class MunicipioDTO
        {
            public string CodigoIbge { get; set; }
            public int Id { get; set; }
            public UnidadeDaFederacaoDTO UnidadeDaFederacao { get; set; }
        }

        /// <summary>
        /// Holds only Pais, so the chain Endereco, Municipio, UnidadeDaFederacao, Pais reaches the
        /// country. No state code or name is kept at this level.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class UnidadeDaFederacaoDTO
        {
            public ClienteFornecedorDTO.PaisDTO Pais { get; set; }
        }

        /// <summary>
        /// Codes such as FormaDeEmissao, Modal, TipoDeCTe and TipoDeServico are plain ints, and
        /// Ambiente is a string, so this type accepts any value. NumeroDoCTe, SerieDoCTe,
        /// CodigoDoCTe and DigitoVerificadorDoCTe are strings and keep any leading zeros.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class IdentificacaoDTO
        {
            public string Ambiente { get; set; }
            public int CodigoDaUFEmitente { get; set; }
            public string CodigoDoCTe { get; set; }
            public string CodigoDoMunicipioEnvio { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public string DetalhesRetirada { get; set; }
            public string DigitoVerificadorDoCTe { get; set; }
            public int FormaDeEmissao { get; set; }
            public int FormatoDeImpressao { get; set; }
            public int IdCfop { get; set; }
            public int IdNaturezaOperacao { get; set; }
            public int IndicadorIcmsTomador { get; set; }
            /// <summary>
            /// A reference that may stay null, so readers must check it before reaching
            /// ChaveDeAcessoDoCTeSubstituido.
            /// </summary>
            public InfoSubstituicaoDTO InfoSubstituicao { get; set; }
            public bool IsGlobalizado { get; set; }
            public bool IsRetira { get; set; }
            public int Modal { get; set; }
            public int ModeloDoDocumento { get; set; }
            public string NomeDoMunicipioEnvio { get; set; }
            public string NumeroDoCTe { get; set; }
            public string SerieDoCTe { get; set; }
            public string SiglaDaUFEnvio { get; set; }
            public int TipoDeCTe { get; set; }
            public int TipoDeServico { get; set; }
            public string VersaoDoProcessoDeEmissao { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class InfoSubstituicaoDTO
        {
            public string ChaveDeAcessoDoCTeSubstituido { get; set; }
            public bool IsAlteracaoDeTomador { get; set; }
        }

        /// <summary>
        /// Holds rates and amounts side by side, with no amount derived from a rate here. Keeping
        /// ValorIcms consistent with ValorBcIcms and AliquotaIcms is up to whoever fills it.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class IcmsDTO
        {
            public decimal AliquotaIcms { get; set; }
            public decimal AliquotaIcmsOutraUF { get; set; }
            public decimal AliquotaIcmsStRetido { get; set; }
            public string Cst { get; set; }
            public int IndicadorSimplesNacional { get; set; }
            public decimal PercReducaoBcIcms { get; set; }
            public decimal PercReducaoBcIcmsOutraUF { get; set; }
            public decimal ValorBcIcms { get; set; }
            public decimal ValorBcIcmsOutraUF { get; set; }
            public decimal ValorBcIcmsStRetido { get; set; }
            public decimal ValorCreditoIcms { get; set; }
            public decimal ValorIcms { get; set; }
            public decimal ValorIcmsOutraUF { get; set; }
            public decimal ValorIcmsStRetido { get; set; }
        }

        /// <summary>
        /// ValorTotal and ValorTotalAverbacao are stored values, not sums of Quantidades, so they
        /// can differ from the items' ValorAverbado.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class CargaDTO
        {
            public string OutrasCaracteristicas { get; set; }
            public string ProdutoPredominante { get; set; }
            public List<QuantidadeDeCargaDTO> Quantidades { get; set; }
            public decimal ValorTotal { get; set; }
            public decimal ValorTotalAverbacao { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class QuantidadeDeCargaDTO
        {
            public int CodigoDaUnidadeDeMedida { get; set; }
            public int Id { get; set; }
            public int IdCTe { get; set; }
            public decimal Quantidade { get; set; }
            public string TipoDaMedida { get; set; }
            public decimal ValorAverbado { get; set; }
        }

        /// <summary>
        /// ValorTotalPrestacaoServico and ValorAReceber are set independently, and nothing here
        /// sums Componentes into them.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class ValoresDaPrestacaoDeServicoDTO
        {
            public List<ComponenteDeValorDTO> Componentes { get; set; }
            public decimal ValorAReceber { get; set; }
            public decimal ValorTotalPrestacaoServico { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class ComponenteDeValorDTO
        {
            public int Id { get; set; }
            public int IdCTe { get; set; }
            public string Nome { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Splits linked invoices by kind: NFs carry full printed-note data, while NFes are
        /// identified by access key.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class DocumentosDTO
        {
            public List<NFDTO> NFs { get; set; }
            public List<NFeDTO> NFes { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class NFeDTO
        {
            public string ChaveDeAcesso { get; set; }
            public DateTime? DataPrevistaDeEntrega { get; set; }
            public int Id { get; set; }
            public int IdCTe { get; set; }
            public string PinSuframa { get; set; }
            public List<UnidadeDeTransporteDeNFeDTO> UnidadesDeTransporte { get; set; }
        }

        /// <summary>
        /// IdNFeDeCTe points to the owning NFeDTO's Id, not to the CTe.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class UnidadeDeTransporteDeNFeDTO
        {
            public int Id { get; set; }
            public int IdNFeDeCTe { get; set; }
            public string Identificacao { get; set; }
            public string NumerosDosLacres { get; set; }
            public int Tipo { get; set; }
        }

        /// <summary>
        /// Totals such as ValorTotalDaNota are stored as given, not computed from products or tax
        /// values.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class NFDTO
        {
            public string CfopPredominante { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public DateTime? DataPrevistaDeEntrega { get; set; }
            public int Id { get; set; }
            public int IdCTe { get; set; }
            public int ModeloDaNF { get; set; }
            public string Numero { get; set; }
            public string NumeroDoPedido { get; set; }
            public string NumeroDoRomaneio { get; set; }
            public decimal PesoTotalEmKg { get; set; }
            public string PinSuframa { get; set; }
            public string Serie { get; set; }
            public List<UnidadeDeTransporteDeNFDTO> UnidadesDeTransporte { get; set; }
            public decimal ValorBcIcms { get; set; }
            public decimal ValorBcIcmsSt { get; set; }
            public decimal ValorIcms { get; set; }
            public decimal ValorIcmsSt { get; set; }
            public decimal ValorTotalDaNota { get; set; }
            public decimal ValorTotalDosProdutos { get; set; }
        }

        /// <summary>
        /// Has the same shape as UnidadeDeTransporteDeNFeDTO, but IdNFDeCTe points to an NFDTO.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class UnidadeDeTransporteDeNFDTO
        {
            public int Id { get; set; }
            public int IdNFDeCTe { get; set; }
            public string Identificacao { get; set; }
            public string NumerosDosLacres { get; set; }
            public int Tipo { get; set; }
        }

        /// <summary>
        /// Fatura carries the totals and Duplicatas the installments. Nothing here checks that the
        /// installment values add up to ValorLiquido.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class CobrancaDTO
        {
            public List<DuplicataDTO> Duplicatas { get; set; }
            public FaturaDTO Fatura { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FaturaDTO
        {
            public decimal ValorDoDesconto { get; set; }
            public decimal ValorLiquido { get; set; }
            public decimal ValorOriginal { get; set; }
        }

        /// <summary>
        /// IdContaAReceber ties each installment to a receivable, and NumeroDaParcela is held as
        /// text.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class DuplicataDTO
        {
            public DateTime DataDeVencimento { get; set; }
            public int IdContaAReceber { get; set; }
            public string NumeroDaParcela { get; set; }
            public decimal Valor { get; set; }
        }

        public decimal AliquotaFcpUFFim { get; set; }
        public decimal AliquotaIcmsInter { get; set; }
        public decimal AliquotaIcmsUFFim { get; set; }
        public string ArquivoXml { get; set; }
        public CargaDTO Carga { get; set; }
        public string ChaveDeAcesso { get; set; }
        public CobrancaDTO Cobranca { get; set; }
        public DestinatarioDTO Destinatario { get; set; }
        public DocumentosDTO Documentos { get; set; }
        /// <summary>
        /// Expedidor, Recebedor and Tomador are GenericoVO references, unlike the full party DTOs
        /// used for Remetente and Destinatario.
        /// </summary>
        public GenericoVO Expedidor { get; set; }
        public IcmsDTO Icms { get; set; }
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public IdentificacaoDTO Identificacao { get; set; }
        public string InfoAdicionaisFisco { get; set; }
        public string InfoComplementaresContribuinte { get; set; }
        public MunicipioDTO MunicipioFim { get; set; }
        public MunicipioDTO MunicipioInicio { get; set; }
        public string NumeroProtocoloAutorizacao { get; set; }
        public string NumeroReciboSefaz { get; set; }
        public GenericoVO Recebedor { get; set; }
        public RemetenteDTO Remetente { get; set; }
        public string SituacaoCTe { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// An int held apart from Tomador, and nothing here checks that the two agree.
        /// </summary>
        public int TipoDeTomador { get; set; }
        public GenericoVO Tomador { get; set; }
        /// <summary>
        /// These UFFim and UFIni amounts sit on the root object, separate from IcmsDTO.
        /// </summary>
        public decimal ValorBcUFFim { get; set; }
        public decimal ValorFcpUFFim { get; set; }
        public decimal ValorIcmsUFFim { get; set; }
        public decimal ValorIcmsUFIni { get; set; }
        public decimal ValorTotalTributos { get; set; }
        public ValoresDaPrestacaoDeServicoDTO ValoresDaPrestacaoDeServico { get; set; }
    }
}
