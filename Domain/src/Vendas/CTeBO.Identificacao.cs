/*
 * Holds the identification data of a CT-e as change-notifying properties and lazily resolves the
 * agricultural year that matches its issue date. Every setter compares the incoming value with the
 * stored one and returns early when they match; otherwise it stores the value and raises
 * OnPropertyChanged with the property's name. Changing DataDeEmissao drops the cached year, so the
 * next read of AnoAgricola queries the repository again. The repository used for that lookup
 * arrives through CTeChanged, which copies it from the parent CTeBO when that object reports a
 * "Repositorio" change. That handler must therefore have run before AnoAgricola is first read.
 */
namespace Domain.Vendas
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.ComponentModel;
    using System.Diagnostics;

    public partial class CTeBO
    {
		/// <summary>
        /// Informações de Identificação do CT-e.
        /// </summary>
        public class IdentificacaoBO : BasicBO
        {
            #region Campos

            /// <summary>
            /// Unlike the other fields, this one and anoAgricola carry no DebuggerBrowsable
            /// attribute, so debugger variable windows list them next to their properties.
            /// </summary>
            private DateTime dataDeEmissao;

            /// <summary>
            /// Cache behind AnoAgricola. Null means no year has been loaded for the current
            /// DataDeEmissao, and the DataDeEmissao setter resets it to null whenever the date
            /// really changes.
            /// </summary>
            private Domain.ContabilidadeGerencial.AnoAgricolaBO anoAgricola;

            /// <summary>
            /// DebuggerBrowsableState.Never hides this backing field in debugger windows, so the
            /// value appears once, through the CodigoDaUFEmitente property, and not twice; the same
            /// holds for every field marked this way below.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int codigoDaUFEmitente;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string codigoDoCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idNaturezaOperacao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nomeDaNaturezaDaOperacao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCfop;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nomeDoCfop;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int modeloDoDocumento;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string serieDoCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numeroDoCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int formatoDeImpressao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int formaDeEmissao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string digitoVerificadorDoCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string ambiente;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int tipoDeCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string versaoDoProcessoDeEmissao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private bool isGlobalizado;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string codigoDoMunicipioEnvio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nomeDoMunicipioEnvio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string siglaDaUFEnvio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int modal;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int tipoDeServico;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string codigoDoMunicipioInicio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nomeDoMunicipioInicio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string siglaDaUFInicio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string codigoDoMunicipioFim;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nomeDoMunicipioFim;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string siglaDaUFFim;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private bool isRetira;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string detalhesRetirada;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int indicadorIcmsTomador;

            /// <summary>
            /// Unlike the value-typed and string fields, this is compared in its setter with
            /// object.Equals, so what counts as a change depends on InfoSubstituicaoBO's own
            /// equality.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private InfoSubstituicaoBO infoSubstituicao;

            #endregion

            #region Propriedades

            /// <summary>
            /// Código de identificação da UF emitente do CT-e.
            /// </summary>
            public int CodigoDaUFEmitente
            {
                get { return codigoDaUFEmitente; }
                set
                {
                    // Integer backing fields start at 0, so assigning 0 to a fresh object returns
                    // here and raises no event; only a different number is stored and announced.
                    if (codigoDaUFEmitente == value)
                        return;
                    codigoDaUFEmitente = value;
                    // The string passed here must spell the property name exactly. Listeners such
                    // as CTeChanged switch on e.PropertyName, so a misspelt or stale name would
                    // leave them unaware of the change without any error.
                    OnPropertyChanged("CodigoDaUFEmitente");
                }
            }

            /// <summary>
            /// Código do CT-e.
            /// </summary>
            public string CodigoDoCTe
            {
                get { return codigoDoCTe; }
                set
                {
                    // Ordinal comparison checks raw characters with no culture or case folding.
                    // For example, "abc" to "ABC" counts as a change and notifies, null to null
                    // returns early, and null to "" is a change.
                    if (string.Equals(codigoDoCTe, value, StringComparison.Ordinal))
                        return;
                    // Any string is accepted, including null and empty; this class does no format
                    // or length check on the code.
                    codigoDoCTe = value;
                    OnPropertyChanged("CodigoDoCTe");
                }
            }

            /// <summary>
            /// Código da Natureza da Operação.
            /// </summary>
            public int IdNaturezaOperacao
            {
                get { return idNaturezaOperacao; }
                set
                {
                    if (idNaturezaOperacao == value)
                        return;
                    // Only the id is stored. NomeDaNaturezaDaOperacao is a separate property and
                    // is not updated here, so callers that change the nature must set both to keep
                    // them matching.
                    idNaturezaOperacao = value;
                    OnPropertyChanged("IdNaturezaOperacao");
                }
            }

            /// <summary>
            /// Nome da Natureza da Operação.
            /// </summary>
            public string NomeDaNaturezaDaOperacao
            {
                get { return nomeDaNaturezaDaOperacao; }
                set
                {
                    if (string.Equals(nomeDaNaturezaDaOperacao, value, StringComparison.Ordinal))
                        return;
                    nomeDaNaturezaDaOperacao = value;
                    OnPropertyChanged("NomeDaNaturezaDaOperacao");
                }
            }

            /// <summary>
            /// Código do CFOP.
            /// </summary>
            public int IdCfop
            {
                get { return idCfop; }
                set
                {
                    if (idCfop == value)
                        return;
                    // As with the nature of operation, the CFOP id and NomeDoCfop are independent;
                    // setting one leaves the other and raises only its own notification.
                    idCfop = value;
                    OnPropertyChanged("IdCfop");
                }
            }

            /// <summary>
            /// Nome do CFOP
            /// </summary>
            public string NomeDoCfop
            {
                get { return nomeDoCfop; }
                set
                {
                    if (string.Equals(nomeDoCfop, value, StringComparison.Ordinal))
                        return;
                    nomeDoCfop = value;
                    OnPropertyChanged("NomeDoCfop");
                }
            }

            /// <summary>
            /// Código do Modelo do Documento.
            /// </summary>
            public int ModeloDoDocumento
            {
                get { return modeloDoDocumento; }
                set
                {
                    if (modeloDoDocumento == value)
                        return;
                    // Stored as an int with no check against the series or number fields below.
                    modeloDoDocumento = value;
                    OnPropertyChanged("ModeloDoDocumento");
                }
            }

            /// <summary>
            /// Série do CT-e.
            /// </summary>
            public string SerieDoCTe
            {
                get { return serieDoCTe; }
                set
                {
                    if (string.Equals(serieDoCTe, value, StringComparison.Ordinal))
                        return;
                    serieDoCTe = value;
                    OnPropertyChanged("SerieDoCTe");
                }
            }

            /// <summary>
            /// Número do CT-e para a série correspondente.
            /// </summary>
            public string NumeroDoCTe
            {
                get { return numeroDoCTe; }
                set
                {
                    // Series and number are kept as strings, so "000123" and "123" are different
                    // values here and switching between them stores the new text and notifies.
                    if (string.Equals(numeroDoCTe, value, StringComparison.Ordinal))
                        return;
                    numeroDoCTe = value;
                    OnPropertyChanged("NumeroDoCTe");
                }
            }

            /// <summary>
            /// Data e hora da emissão do CT-e.
            /// </summary>
            public DateTime DataDeEmissao
            {
                get { return this.dataDeEmissao; }
                set
                {
                    // DateTime.Equals compares ticks only and ignores Kind. The same clock time
                    // given again with a different Kind returns here, so neither the stored Kind
                    // nor the cached year changes.
                    if (DateTime.Equals(this.dataDeEmissao, value))
                        return;
                    // The new date is stored before the cache is cleared and before any
                    // notification, so a listener that reads AnoAgricola in response already
                    // triggers a lookup for the new date.
                    this.dataDeEmissao = value;
                    // AnoAgricola depends on the issue date, so its cached value is cleared and it
                    // is notified.
                    this.anoAgricola = null;
                    // AnoAgricola is announced before DataDeEmissao, and by then both the new date
                    // and the cleared cache are in place, so a listener for either name sees a
                    // consistent state.
                    this.OnPropertyChanged("AnoAgricola");
                    this.OnPropertyChanged("DataDeEmissao");
                }
            }

            /// <summary>
            /// Formato de impressão do DACTE.
            /// </summary>
            public int FormatoDeImpressao
            {
                get { return formatoDeImpressao; }
                set
                {
                    if (formatoDeImpressao == value)
                        return;
                    formatoDeImpressao = value;
                    OnPropertyChanged("FormatoDeImpressao");
                }
            }

            /// <summary>
            /// Forma de Emissão do CT-e.
            /// </summary>
            public int FormaDeEmissao
            {
                get { return formaDeEmissao; }
                set
                {
                    if (formaDeEmissao == value)
                        return;
                    formaDeEmissao = value;
                    OnPropertyChanged("FormaDeEmissao");
                }
            }

            /// <summary>
            /// Digito Verificador Da Chave de Acesso.
            /// </summary>
            public string DigitoVerificadorDoCTe
            {
                get { return digitoVerificadorDoCTe; }
                set
                {
                    // Stored exactly as given. Nothing in this class recomputes it when
                    // CodigoDoCTe, SerieDoCTe or NumeroDoCTe change, so the caller must keep it in
                    // step with them.
                    if (string.Equals(digitoVerificadorDoCTe, value, StringComparison.Ordinal))
                        return;
                    digitoVerificadorDoCTe = value;
                    OnPropertyChanged("DigitoVerificadorDoCTe");
                }
            }

            /// <summary>
            /// Identificação do ambiente.
            /// </summary>
            public string Ambiente
            {
                get { return ambiente; }
                set
                {
                    // Ordinal comparison means values that differ only by spaces or case, such as
                    // " 1" and "1", count as different and raise a notification.
                    if (string.Equals(ambiente, value, StringComparison.Ordinal))
                        return;
                    ambiente = value;
                    OnPropertyChanged("Ambiente");
                }
            }

            /// <summary>
            /// Tipo do CT-e.
            /// </summary>
            public int TipoDeCTe
            {
                get { return tipoDeCTe; }
                set
                {
                    if (tipoDeCTe == value)
                        return;
                    tipoDeCTe = value;
                    OnPropertyChanged("TipoDeCTe");
                }
            }

            /// <summary>
            /// Versão do Processo de Emissão.
            /// </summary>
            public string VersaoDoProcessoDeEmissao
            {
                get { return versaoDoProcessoDeEmissao; }
                set
                {
                    if (string.Equals(versaoDoProcessoDeEmissao, value, StringComparison.Ordinal))
                        return;
                    versaoDoProcessoDeEmissao = value;
                    OnPropertyChanged("VersaoDoProcessoDeEmissao");
                }
            }

            /// <summary>
            /// Indicador se o CT-e está globalizado.
            /// </summary>
            public bool IsGlobalizado
            {
                get { return isGlobalizado; }
                set
                {
                    // Boolean fields start false, so setting false on a fresh object raises
                    // nothing; only a real flip is stored and announced.
                    if (isGlobalizado == value)
                        return;
                    isGlobalizado = value;
                    OnPropertyChanged("IsGlobalizado");
                }
            }

            /// <summary>
            /// Código do Município de Envio do CT-e.
            /// </summary>
            public string CodigoDoMunicipioEnvio
            {
                get { return codigoDoMunicipioEnvio; }
                set
                {
                    if (string.Equals(codigoDoMunicipioEnvio, value, StringComparison.Ordinal))
                        return;
                    // Code, name and UF of the sending municipality are three independent
                    // properties. Changing the municipality fully takes three assignments and
                    // raises up to three separate notifications, one per value that actually
                    // differs.
                    codigoDoMunicipioEnvio = value;
                    OnPropertyChanged("CodigoDoMunicipioEnvio");
                }
            }

            /// <summary>
            /// Nome do Município de Envio do CT-e
            /// </summary>
            public string NomeDoMunicipioEnvio
            {
                get { return nomeDoMunicipioEnvio; }
                set
                {
                    if (string.Equals(nomeDoMunicipioEnvio, value, StringComparison.Ordinal))
                        return;
                    nomeDoMunicipioEnvio = value;
                    OnPropertyChanged("NomeDoMunicipioEnvio");
                }
            }

            /// <summary>
            /// Sigla da UF de Envio do CT-e.
            /// </summary>
            public string SiglaDaUFEnvio
            {
                get { return siglaDaUFEnvio; }
                set
                {
                    if (string.Equals(siglaDaUFEnvio, value, StringComparison.Ordinal))
                        return;
                    siglaDaUFEnvio = value;
                    OnPropertyChanged("SiglaDaUFEnvio");
                }
            }

            /// <summary>
            /// Modal do CT-e.
            /// </summary>
            public int Modal
            {
                get { return modal; }
                set
                {
                    if (modal == value)
                        return;
                    // Any int is accepted; no check ties Modal to TipoDeServico or to any other
                    // field here.
                    modal = value;
                    OnPropertyChanged("Modal");
                }
            }

            /// <summary>
            /// Tipo do Serviço de Transporte.
            /// </summary>
            public int TipoDeServico
            {
                get { return tipoDeServico; }
                set
                {
                    if (tipoDeServico == value)
                        return;
                    tipoDeServico = value;
                    OnPropertyChanged("TipoDeServico");
                }
            }

            /// <summary>
            /// Código do Município de Início da Prestação.
            /// </summary>
            public string CodigoDoMunicipioInicio
            {
                get { return codigoDoMunicipioInicio; }
                set
                {
                    if (string.Equals(codigoDoMunicipioInicio, value, StringComparison.Ordinal))
                        return;
                    // Like the sending municipality, the start of service is split into code, name
                    // and UF that are stored and announced separately.
                    codigoDoMunicipioInicio = value;
                    OnPropertyChanged("CodigoDoMunicipioInicio");
                }
            }

            /// <summary>
            /// Nome do Município de Início da Prestação.
            /// </summary>
            public string NomeDoMunicipioInicio
            {
                get { return nomeDoMunicipioInicio; }
                set
                {
                    if (string.Equals(nomeDoMunicipioInicio, value, StringComparison.Ordinal))
                        return;
                    nomeDoMunicipioInicio = value;
                    OnPropertyChanged("NomeDoMunicipioInicio");
                }
            }

            /// <summary>
            /// Sigla da UF de Início da Prestação.
            /// </summary>
            public string SiglaDaUFInicio
            {
                get { return siglaDaUFInicio; }
                set
                {
                    if (string.Equals(siglaDaUFInicio, value, StringComparison.Ordinal))
                        return;
                    siglaDaUFInicio = value;
                    OnPropertyChanged("SiglaDaUFInicio");
                }
            }

            /// <summary>
            /// Código do Município de Término da Prestação.
            /// </summary>
            public string CodigoDoMunicipioFim
            {
                get { return codigoDoMunicipioFim; }
                set
                {
                    if (string.Equals(codigoDoMunicipioFim, value, StringComparison.Ordinal))
                        return;
                    // Same split for the end of service. Nothing in this class compares the start
                    // and end municipalities or requires them to differ.
                    codigoDoMunicipioFim = value;
                    OnPropertyChanged("CodigoDoMunicipioFim");
                }
            }

            /// <summary>
            /// Nome do Município de Término da Prestação.
            /// </summary>
            public string NomeDoMunicipioFim
            {
                get { return nomeDoMunicipioFim; }
                set
                {
                    if (string.Equals(nomeDoMunicipioFim, value, StringComparison.Ordinal))
                        return;
                    nomeDoMunicipioFim = value;
                    OnPropertyChanged("NomeDoMunicipioFim");
                }
            }

            /// <summary>
            /// Sigla da UF de Término da Prestação.
            /// </summary>
            public string SiglaDaUFFim
            {
                get { return siglaDaUFFim; }
                set
                {
                    if (string.Equals(siglaDaUFFim, value, StringComparison.Ordinal))
                        return;
                    siglaDaUFFim = value;
                    OnPropertyChanged("SiglaDaUFFim");
                }
            }

            /// <summary>
            /// Possibilidade de retirada do produto junto ao Terminal da empresa Fornecedora.
            /// </summary>
            public bool IsRetira
            {
                get { return isRetira; }
                set
                {
                    if (isRetira == value)
                        return;
                    // Clearing IsRetira does not clear DetalhesRetirada; the two are stored and
                    // notified independently.
                    isRetira = value;
                    OnPropertyChanged("IsRetira");
                }
            }

            /// <summary>
            /// Detalhes de retirada.
            /// </summary>
            public string DetalhesRetirada
            {
                get { return detalhesRetirada; }
                set
                {
                    if (string.Equals(detalhesRetirada, value, StringComparison.Ordinal))
                        return;
                    detalhesRetirada = value;
                    OnPropertyChanged("DetalhesRetirada");
                }
            }

            /// <summary>
            /// Código Indicador da Consideração do Responsável pelo ICMS.
            /// </summary>
            public int IndicadorIcmsTomador
            {
                get { return indicadorIcmsTomador; }
                set
                {
                    // No range check is made; any int is stored and announced.
                    if (indicadorIcmsTomador == value)
                        return;
                    indicadorIcmsTomador = value;
                    OnPropertyChanged("IndicadorIcmsTomador");
                }
            }

            /// <summary>
            /// Informações de Substituição do CT-e.
            /// </summary>
            public InfoSubstituicaoBO InfoSubstituicao
            {
                get { return infoSubstituicao; }
                set
                {
                    // The static object.Equals returns true when both references are null or are
                    // the same object. Otherwise it calls InfoSubstituicaoBO's Equals, so a
                    // distinct but equivalent instance notifies unless that type overrides
                    // equality to match it.
                    if (Equals(infoSubstituicao, value))
                        return;
                    infoSubstituicao = value;
                    OnPropertyChanged("InfoSubstituicao");
                }
            }

            #endregion

            #region Propriedades de Precarregamento

            /// <summary>
            /// Ano Agrícola associado à data da Emissão.
            /// </summary>
            public Domain.ContabilidadeGerencial.AnoAgricolaBO AnoAgricola
            {
                get
                {
                    // A cached year is returned without touching the repository, so while lookups
                    // succeed the repository is queried at most once per issue date.
                    if (this.anoAgricola != null)
                        return this.anoAgricola;
                    // This loads the agricultural year for DataDeEmissao once and caches it until
                    // the date changes. It needs the repository to be set.
                    this.anoAgricola = this.repositorio.AnosAgricolas.ConsultaAno(this.DataDeEmissao);
                    // A null result from ConsultaAno would throw here. A repository already set on
                    // the loaded year is kept.
                    this.anoAgricola.Repositorio = this.anoAgricola.Repositorio ?? this.repositorio;
                    // Repeated reads return the same cached instance, so a change made to that
                    // object is seen by every later reader until DataDeEmissao changes.
                    return this.anoAgricola;
                }
            }
            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza o Repositorio do Objeto.
            /// </summary>
            /// <param name="sender">CTeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void CTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only "Repositorio" is handled. The identification has no IdCTe to keep in step
                // with the parent.
                switch (e.PropertyName)
                {
                    // The label must match the parent's notification text exactly. Any other name,
                    // including names raised by unrelated senders, falls through with no effect.
                    case "Repositorio":
                        // The sender must be a CTeBO; with any other type, the as-cast yields null
                        // and the property access throws.
                        this.repositorio = (sender as CTeBO).Repositorio;
                        // Only the repository reference is replaced. A year already cached in
                        // anoAgricola is not reloaded and keeps the repository it was given until
                        // DataDeEmissao changes.
                        break;
                }
            }

            #endregion
        }
    }
}
