/*
 * Holds the data of one MDFe as a bindable object graph: header fields plus nested item types for
 * invoices, CTes, transport units, drivers, vehicles, owners, insurance and the predominant
 * product. Each municipality reference carries its federative unit. Read-only computed properties
 * derive values from the stored fields: the origin and destination state abbreviations, which of
 * CPF or CNPJ to use, status flags from the SituacaoMDFe text, and emitter-type flags from the
 * codes in Constants.VO. Every emission-date setter normalizes the incoming DateTime before
 * storing it.
 */
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The PropertyChanged (Fody) weaver adds INotifyPropertyChanged at build time, so setting any
    /// auto-property raises change notification without handwritten code. Nested types that carry
    /// the attribute behave the same way.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class MDFeDTO
    {
        /// <summary>
        /// Backing field for DataDeEmissao, so the setter can relabel the value before it is
        /// stored.
        /// </summary>
        private DateTime dataDeEmissao;
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int IdEmpresa { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public string Ambiente { get; set; }
        /// <summary>
        /// The Is* status properties below compare this text with fixed literals. The comparison is
        /// exact and case-sensitive, and a null value makes every status flag false.
        /// </summary>
        public string SituacaoMDFe { get; set; }
        public string NumeroReciboSefaz { get; set; }
        public string ChaveDeAcesso { get; set; }
        public string NumeroProtocoloAutorizacao { get; set; }
        public string CodigoDaUFDoEmitente { get; set; }
        public int TipoDoEmitente { get; set; }
        public int TipoDoTransportador { get; set; }
        public int ModeloDoManifesto { get; set; }
        public string SerieDoManifesto { get; set; }
        public string NumeroDoManifesto { get; set; }
        public string CodigoDoManifesto { get; set; }
        public string DigitoVerificadorDoManifesto { get; set; }
        public int Modal { get; set; }
        public DateTime DataDeEmissao
        {
            get => this.dataDeEmissao;
            // SpecifyKind only changes the Kind tag and leaves the clock value alone. A local
            // 10:00 is stored as 10:00 UTC, not shifted by the offset.
            set => this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
        public int TipoDeEmissao { get; set; }
        public int ProcessoDeEmissao { get; set; }
        public string VersaoDoProcessoDeEmissao { get; set; }
        public string VersaoModal { get; set; }
        public bool IsTransportadorTerceirizado { get; set; }
        public string Ciot { get; set; }
        public string CpfResponsavelCiot { get; set; }
        public string CnpjResponsavelCiot { get; set; }
        public string CpfContratante { get; set; }
        public string CnpjContratante { get; set; }
        public string CodigoAgendamentoPorto { get; set; }
        public string SiglasDasUFsDoPercurso { get; set; }
        public string InfoAdicionaisFisco { get; set; }
        public string InfoComplementaresContribuinte { get; set; }
        public string ArquivoXml { get; set; }
        public MunicipioDTO MunicipioDeOrigem { get; set; }
        public MunicipioDTO MunicipioDeDestino { get; set; }
        public Seguro InfoSeguro { get; set; }
        public ProdutoPredominante InfoProdutoPredominante { get; set; }
        public List<NotaFiscal> NotasFiscais { get; set; }
        public List<CTe> CTes { get; set; }
        public List<Condutor> Condutores { get; set; }
        public List<Veiculo> Veiculos { get; set; }
        /// <summary>
        /// Dereferences both links without checks, so a null MunicipioDeOrigem or
        /// UnidadeDaFederacao throws NullReferenceException.
        /// </summary>
        public string SiglaDaUfDeOrigem =>
            MunicipioDeOrigem.UnidadeDaFederacao.Sigla;
        public string SiglaDaUfDeDestino
        {
            get
            {
                // Invoices take precedence over CTes, and only the first element is read. With two
                // invoices and one CTe, the first invoice's unloading state is returned even if
                // the others differ. If both lists are null or empty the result is null. A first
                // item without MunicipioDeDescarga or its UnidadeDaFederacao throws.
                if (this.NotasFiscais != null
                    && this.NotasFiscais.Any())
                    return this.NotasFiscais.First().MunicipioDeDescarga.UnidadeDaFederacao.Sigla;
                else if (this.CTes != null
                    && this.CTes.Any())
                    return this.CTes.First().MunicipioDeDescarga.UnidadeDaFederacao.Sigla;
                return null;
            }
        }
        public bool IsResponsavelCiotPessoaFisica =>
            !string.IsNullOrWhiteSpace(CpfResponsavelCiot);
        public bool IsResponsavelCiotPessoaJuridica =>
            !string.IsNullOrWhiteSpace(CnpjResponsavelCiot);
        /// <summary>
        /// CPF wins when both CPF and CNPJ are filled. When neither is filled, this returns
        /// CnpjResponsavelCiot as is, which may be null or blank, so check the two Is* flags first.
        /// </summary>
        public string CnpjCpfResponsavelCiot =>
            IsResponsavelCiotPessoaFisica ? CpfResponsavelCiot : CnpjResponsavelCiot;
        public bool IsContratantePessoaFisica =>
            !string.IsNullOrWhiteSpace(CpfContratante);
        public bool IsContratantePessoaJuridica =>
            !string.IsNullOrWhiteSpace(CnpjContratante);
        /// <summary>
        /// Same precedence as CnpjCpfResponsavelCiot: CPF first, otherwise the CNPJ value
        /// unchecked.
        /// </summary>
        public string CnpjCpfContratante =>
            IsContratantePessoaFisica
                ? CpfContratante
                : CnpjContratante;
        public bool IsTransmitido =>
            this.SituacaoMDFe ==
                "Transmitido";
        public bool IsRejeitado =>
            this.SituacaoMDFe ==
                "Rejeitado";
        public bool IsCancelado =>
            this.SituacaoMDFe ==
                "Cancelado";
        public bool IsAutorizado =>
            this.SituacaoMDFe ==
                "Autorizado";
        public bool IsEncerrado =>
            this.SituacaoMDFe ==
                "Encerrado";
        /// <summary>
        /// Compares the stored integer with the VO's Codigo. Any code other than the three named
        /// here makes IsCargaPropria and IsCargaDeTerceiros both false.
        /// </summary>
        public bool IsCargaPropria =>
            this.TipoDoEmitente ==
                TipoDeEmitenteDeMDFeVO.CargaPropria.Codigo;
        /// <summary>
        /// Two different emitter codes both count as third-party cargo.
        /// </summary>
        public bool IsCargaDeTerceiros =>
            this.TipoDoEmitente ==
                TipoDeEmitenteDeMDFeVO.PrestadorDeServico.Codigo
            || this.TipoDoEmitente == 
                TipoDeEmitenteDeMDFeVO.PrestadorDeServicoCTeGlobalizado.Codigo;
        /// <summary>
        /// One invoice listed on the manifest. Both nullable invoice ids may be set or empty
        /// independently, and only ChaveDeAcesso and the other fields identify it otherwise.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class NotaFiscal
        {
            private DateTime dataDeEmissao;
            public int Id { get; set; }
            public int IdMDFe { get; set; }
            public int? IdNotaFiscalDeSaida { get; set; }
            public int? IdNotaFiscalDeEntrada { get; set; }
            public string ChaveDeAcesso { get; set; }
            public string NumeroNotaFiscal { get; set; }
            public string SerieNotaFiscal { get; set; }
            public DateTime DataDeEmissao
            {
                get => this.dataDeEmissao;
                // Same Kind-only relabeling as the manifest's DataDeEmissao.
                set => this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
            public decimal Quantidade { get; set; }
            public decimal Valor { get; set; }
            public string DescricaoProdutoPredominante { get; set; }
            public decimal QuantidadeProdutoPredominante { get; set; }
            public string GtinProdutoPredominante { get; set; }
            public string NcmProdutoPredominante { get; set; }
            public string CepCarregamento { get; set; }
            public string CepDescarregamento { get; set; }
            public MunicipioDTO MunicipioDeDescarga { get; set; }
            /// <summary>
            /// Transport units carried for this invoice. Each unit also stores IdNotaFiscal and
            /// IdMdfe to point back to its invoice and manifest.
            /// </summary>
            public List<UnidadeDeTransporte> UnidadesDeTransporte { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class CTe
        {
            public int IdCTe { get; set; }
            public int? IdMDFe { get; set; }
            public DateTime dataDeEmissao;
            public DateTime DataDeEmissao
            {
                get => this.dataDeEmissao;
                // Unlike the other date setters, this one passes the value through the ToUtc
                // extension from Infra.TypeExtension instead of SpecifyKind.
                set => this.dataDeEmissao = value.ToUtc();
            }
            public string Numero { get; set; }
            public string ChaveDeAcesso { get; set; }
            public MunicipioDTO MunicipioDeDescarga { get; set; }
            public decimal QuantidadeDeCarga { get; set; }
            /// <summary>
            /// MunicipioDeDescarga of the first CTe feeds SiglaDaUfDeDestino when the manifest has
            /// no invoices.
            /// </summary>
            public decimal ValorDaCarga { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class UnidadeDeTransporte
        {
            public int Id { get; set; }
            public int IdMdfe { get; set; }
            public int IdNotaFiscal { get; set; }
            public int TipoDeUnidade { get; set; }
            public string IdentificacaoDaUnidade { get; set; }
            public decimal QuantidadeRateada { get; set; }
            /// <summary>
            /// Matches the unit's integer code against the road traction code from
            /// TipoDeUnidadeDeTransporteVO. IsReboque does the same with the trailer code, so a
            /// unit with any other code is neither.
            /// </summary>
            public bool IsTracao =>
                this.TipoDeUnidade ==
                    TipoDeUnidadeDeTransporteVO.RodoviarioTracao.Codigo;
            public bool IsReboque =>
                this.TipoDeUnidade ==
                    TipoDeUnidadeDeTransporteVO.RodoviarioReboque.Codigo;
        }
        [AddINotifyPropertyChangedInterface]
        public class Condutor
        {
            public int Id { get; set; }
            public int IdMDFe { get; set; }
            public int IdCondutor { get; set; }
            public string Cpf { get; set; }
            public string Nome { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class Veiculo
        {
            public int Id { get; set; }
            public int IdMDFe { get; set; }
            public int IdVeiculo { get; set; }
            public int? IdProprietario { get; set; }
            public int IdUnidadeDaFederacao { get; set; }
            /// <summary>
            /// A stored flag, independent of the unit-type codes used by UnidadeDeTransporte.
            /// </summary>
            public bool IsVeiculoDeTracao { get; set; }
            public string Placa { get; set; }
            /// <summary>
            /// Removes hyphens only, so "ABC-1234" becomes "ABC1234" while spaces or dots stay. A
            /// null Placa throws.
            /// </summary>
            public string PlacaSemFormatacao =>
                Placa.Replace("-", "");
            public string Renavam { get; set; }
            public int Tara { get; set; }
            public int? CapacidadeKg { get; set; }
            public int? CapacidadeM3 { get; set; }
            public string TipoDeRodado { get; set; }
            public string TipoDeCarroceria { get; set; }
            public string NomeDoProprietario { get; set; }
            public string SiglaDaUF { get; set; }
            /// <summary>
            /// Owner details nested in the vehicle, alongside the flat IdProprietario and
            /// NomeDoProprietario fields above.
            /// </summary>
            public Proprietario Proprietario { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class Proprietario
        {
            public int IdUnidadeDaFederacao { get; set; }
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string Rntrc { get; set; }
            public string Nome { get; set; }
            public string InscricaoEstadual { get; set; }
            public string TipoDeProprietario { get; set; }
            public string SiglaDaUF { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class Seguro
        {
            public ResponsavelSeguro InfoResponsavel { get; set; }
            public Seguradora InfoSeguradora { get; set; }
            public string NumeroDaApolice { get; set; }
            public string Averbacoes { get; set; }

            /// <summary>
            /// Splits on '\n' alone and builds a new list on each read. Input "A\r\nB" keeps the
            /// '\r' in "A\r", and "A\n\nB" yields three entries including an empty one. Blank or
            /// null text gives an empty list.
            /// </summary>
            public List<string> AverbacoesAsList =>
                string.IsNullOrWhiteSpace(Averbacoes)
                    ? new List<string>()
                    : Averbacoes.Split('\n').ToList();
        }
        [AddINotifyPropertyChangedInterface]
        public class ResponsavelSeguro
        {
            /// <summary>
            /// Kept as a raw integer; whether Cnpj or Cpf is filled is not tied to it by any code
            /// here.
            /// </summary>
            public int TipoDeResponsavel { get; set; }
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class Seguradora
        {
            public int? IdSeguradora { get; set; }
            public string Cnpj { get; set; }
            public string Nome { get; set; }
        }
        [AddINotifyPropertyChangedInterface]
        public class ProdutoPredominante
        {
            public int IdMDFe { get; set; }
            public int TipoDeCarga { get; set; }
            public string Descricao { get; set; }
            public string Gtin { get; set; }
            public string Ncm { get; set; }
            public string CepCarregamento { get; set; }
            public string CepDescarregamento { get; set; }
        }
        /// <summary>
        /// Has no AddINotifyPropertyChangedInterface attribute, so changing its properties raises
        /// no change notification.
        /// </summary>
        public class UnidadeDaFederacaoDTO
        {
            public int Id { get; set; }
            public string Sigla { get; set; }
            public string CodigoIbge { get; set; }
        }
        /// <summary>
        /// Shared by the manifest's origin and destination and by each invoice and CTe unloading
        /// place. The derived state abbreviations read Sigla through UnidadeDaFederacao.
        /// </summary>
        public class MunicipioDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public string CodigoIbge { get; set; }
            public UnidadeDaFederacaoDTO UnidadeDaFederacao { get; set; }
        }
    }
}
