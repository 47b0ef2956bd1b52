namespace Domain.Vendas
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Business Object da Conhecimento de Transporte Eletrônico 
    /// </summary>
    public partial class CTeBO : BasicBO
    {
        #region Atributos de Identificação

        private int idInscricaoEstadual = 0;

        private InscricaoEstadualBO inscricaoEstadual;

        #endregion

        #region Campos

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private IdentificacaoBO identificacao;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int tipoDeTomador;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int? idTomador;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int idRemetente;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int? idExpedidor;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int? idRecebedor;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int idDestinatario;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int idMunicipioInicio;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int idMunicipioFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorTotalPrestacaoServico;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorAReceber;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string cstIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorBcIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal percReducaoBcIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorBcIcmsStRetido;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaIcmsStRetido;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorIcmsStRetido;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorCreditoIcms;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal percReducaoBcIcmsOutraUF;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorBcIcmsOutraUF;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaIcmsOutraUF;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorIcmsOutraUF;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorTotalTributos;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorBcUFFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaFcpUFFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaIcmsUFFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal aliquotaIcmsInter;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorFcpUFFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorIcmsUFFim;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private decimal valorIcmsUFIni;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int indicadorSimplesNacional;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string situacaoCTe;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string numeroReciboSefaz;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string chaveDeAcesso;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string numeroProtocoloAutorizacao;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string infoAdicionaisFisco;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string infoComplementaresContribuinte;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string arquivoXml;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private CargaBO carga;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private DocumentosBO documentos;

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private CobrancaBO cobranca;

        #endregion

        #region Propriedades

        /// <summary>
        /// Informações de Identificação do CT-e.
        /// </summary>
        public IdentificacaoBO Identificacao
        {
            get { return identificacao; }
            set
            {
                // Equals on IdentificacaoBO compares references unless BasicBO overrides it, so
                // assigning a new instance always notifies.
                if (Equals(identificacao, value))
                    return;
                identificacao = value;
                // IsAmbienteProducao depends on Identificacao, so bindings to it are told to
                // re-read.
                OnPropertyChanged("IsAmbienteProducao");
                OnPropertyChanged("Identificacao");
            }
        }

        /// <summary>
        /// Código da Empresa.
        /// </summary>
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                OnPropertyChanged("IdEmpresa");
            }
        }

        /// <summary>
        /// Código da Inscrição Estadual.
        /// </summary>
        public int IdInscricaoEstadual
        {
            get { return this.idInscricaoEstadual; }
            set
            {
                if (this.idInscricaoEstadual == value)
                    return;
                this.idInscricaoEstadual = value;
                // Observers are told InscricaoEstadual changed, and the cached instance is cleared
                // so that the next read loads the new id.
                this.inscricaoEstadual = null;
                this.OnPropertyChanged("InscricaoEstadual");
                this.OnPropertyChanged("IdInscricaoEstadual");
            }
        }

        /// <summary>
        /// Tipo do Tomador.
        /// </summary>
        public int TipoDeTomador
        {
            get { return tipoDeTomador; }
            set
            {
                if (tipoDeTomador == value)
                    return;
                tipoDeTomador = value;
                // Each party setter raises "IdCliente" because IdCliente is derived from
                // TipoDeTomador and the party ids.
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("TipoDeTomador");
            }
        }

        /// <summary>
        /// Código do Tomador (quando for Outros).
        /// </summary>
        public int? IdTomador
        {
            get { return idTomador; }
            set
            {
                if (Nullable.Equals(idTomador, value))
                    return;
                idTomador = value;
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("IdTomador");
            }
        }

        /// <summary>
        /// Código do Remetente.
        /// </summary>
        public int IdRemetente
        {
            get { return idRemetente; }
            set
            {
                if (idRemetente == value)
                    return;
                idRemetente = value;
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("IdRemetente");
            }
        }

        /// <summary>
        /// Código do Expedidor.
        /// </summary>
        public int? IdExpedidor
        {
            get { return idExpedidor; }
            set
            {
                if (Nullable.Equals(idExpedidor, value))
                    return;
                idExpedidor = value;
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("IdExpedidor");
            }
        }

        /// <summary>
        /// Código do Recebedor.
        /// </summary>
        public int? IdRecebedor
        {
            get { return idRecebedor; }
            set
            {
                if (Nullable.Equals(idRecebedor, value))
                    return;
                idRecebedor = value;
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("IdRecebedor");
            }
        }

        /// <summary>
        /// Código do Destinatário.
        /// </summary>
        public int IdDestinatario
        {
            get { return idDestinatario; }
            set
            {
                if (idDestinatario == value)
                    return;
                idDestinatario = value;
                OnPropertyChanged("IdCliente");
                OnPropertyChanged("IdDestinatario");
            }
        }

        /// <summary>
        /// Código do Município de Início da Prestação.
        /// </summary>
        public int IdMunicipioInicio
        {
            get { return idMunicipioInicio; }
            set
            {
                if (idMunicipioInicio == value)
                    return;
                idMunicipioInicio = value;
                OnPropertyChanged("IdMunicipioInicio");
            }
        }

        /// <summary>
        /// Código do Município de Término da Prestação.
        /// </summary>
        public int IdMunicipioFim
        {
            get { return idMunicipioFim; }
            set
            {
                if (idMunicipioFim == value)
                    return;
                idMunicipioFim = value;
                OnPropertyChanged("IdMunicipioFim");
            }
        }

        /// <summary>
        /// Valor total da Prestação de Serviço.
        /// </summary>
        public decimal ValorTotalPrestacaoServico
        {
            get { return valorTotalPrestacaoServico; }
            set
            {
                if (decimal.Equals(valorTotalPrestacaoServico, value))
                    return;
                valorTotalPrestacaoServico = value;
                OnPropertyChanged("ValorTotalPrestacaoServico");
            }
        }
        
        /// <summary>
        /// Valor a Receber.
        /// </summary>
        public decimal ValorAReceber
        {
            get { return valorAReceber; }
            set
            {
                if (decimal.Equals(valorAReceber, value))
                    return;
                valorAReceber = value;
                OnPropertyChanged("ValorAReceber");
            }
        }

        /// <summary>
        /// CST do ICMS.
        /// </summary>
        public string CstIcms
        {
            get { return cstIcms; }
            set
            {
                if (string.Equals(cstIcms, value, StringComparison.Ordinal))
                    return;
                cstIcms = value;
                OnPropertyChanged("CstIcms");
            }
        }

        /// <summary>
        /// Base de cálculo do ICMS.
        /// </summary>
        public decimal ValorBcIcms
        {
            get { return valorBcIcms; }
            set
            {
                if (decimal.Equals(valorBcIcms, value))
                    return;
                valorBcIcms = value;
                OnPropertyChanged("ValorBcIcms");
            }
        }

        /// <summary>
        /// Alíquota do ICMS.
        /// </summary>
        public decimal AliquotaIcms
        {
            get { return aliquotaIcms; }
            set
            {
                if (decimal.Equals(aliquotaIcms, value))
                    return;
                aliquotaIcms = value;
                OnPropertyChanged("AliquotaIcms");
            }
        }

        /// <summary>
        /// Valor do ICMS.
        /// </summary>
        public decimal ValorIcms
        {
            get { return valorIcms; }
            set
            {
                if (decimal.Equals(valorIcms, value))
                    return;
                valorIcms = value;
                OnPropertyChanged("ValorIcms");
            }
        }

        /// <summary>
        /// Percentual de redução da BC do ICMS.
        /// </summary>
        public decimal PercReducaoBcIcms
        {
            get { return percReducaoBcIcms; }
            set
            {
                if (decimal.Equals(percReducaoBcIcms, value))
                    return;
                percReducaoBcIcms = value;
                OnPropertyChanged("PercReducaoBcIcms");
            }
        }

        /// <summary>
        /// Valor da Base de Cálculo do ICMS ST Retido.
        /// </summary>
        public decimal ValorBcIcmsStRetido
        {
            get { return valorBcIcmsStRetido; }
            set
            {
                if (decimal.Equals(valorBcIcmsStRetido, value))
                    return;
                valorBcIcmsStRetido = value;
                OnPropertyChanged("ValorBcIcmsStRetido");
            }
        }

        /// <summary>
        /// Alíquota do ICMS ST Retido.
        /// </summary>
        public decimal AliquotaIcmsStRetido
        {
            get { return aliquotaIcmsStRetido; }
            set
            {
                if (decimal.Equals(aliquotaIcmsStRetido, value))
                    return;
                aliquotaIcmsStRetido = value;
                OnPropertyChanged("AliquotaIcmsStRetido");
            }
        }

        /// <summary>
        /// Valor do ICMS ST Retido.
        /// </summary>
        public decimal ValorIcmsStRetido
        {
            get { return valorIcmsStRetido; }
            set
            {
                if (decimal.Equals(valorIcmsStRetido, value))
                    return;
                valorIcmsStRetido = value;
                OnPropertyChanged("ValorIcmsStRetido");
            }
        }

        /// <summary>
        /// Valor do crédito presumido de ICMS do tomador.
        /// </summary>
        public decimal ValorCreditoIcms
        {
            get { return valorCreditoIcms; }
            set
            {
                if (decimal.Equals(valorCreditoIcms, value))
                    return;
                valorCreditoIcms = value;
                OnPropertyChanged("ValorCreditoIcms");
            }
        }

        /// <summary>
        /// Percentual de redução da BC do ICMS devido na UF de término.
        /// </summary>
        public decimal PercReducaoBcIcmsOutraUF
        {
            get { return percReducaoBcIcmsOutraUF; }
            set
            {
                if (decimal.Equals(percReducaoBcIcmsOutraUF, value))
                    return;
                percReducaoBcIcmsOutraUF = value;
                OnPropertyChanged("PercReducaoBcIcmsOutraUF");
            }
        }

        /// <summary>
        /// Valor da BC do ICMS da UF de término do serviço.
        /// </summary>
        public decimal ValorBcIcmsOutraUF
        {
            get { return valorBcIcmsOutraUF; }
            set
            {
                if (decimal.Equals(valorBcIcmsOutraUF, value))
                    return;
                valorBcIcmsOutraUF = value;
                OnPropertyChanged("ValorBcIcmsOutraUF");
            }
        }

        /// <summary>
        /// Alíquota do ICMS da UF de término do serviço.
        /// </summary>
        public decimal AliquotaIcmsOutraUF
        {
            get { return aliquotaIcmsOutraUF; }
            set
            {
                if (decimal.Equals(aliquotaIcmsOutraUF, value))
                    return;
                aliquotaIcmsOutraUF = value;
                OnPropertyChanged("AliquotaIcmsOutraUF");
            }
        }

        /// <summary>
        /// Valor do ICMS da UF de término do serviço.
        /// </summary>
        public decimal ValorIcmsOutraUF
        {
            get { return valorIcmsOutraUF; }
            set
            {
                if (decimal.Equals(valorIcmsOutraUF, value))
                    return;
                valorIcmsOutraUF = value;
                OnPropertyChanged("ValorIcmsOutraUF");
            }
        }

        /// <summary>
        /// Valor Aproximado de Tributos do CT-e.
        /// </summary>
        public decimal ValorTotalTributos
        {
            get { return valorTotalTributos; }
            set
            {
                if (decimal.Equals(valorTotalTributos, value))
                    return;
                valorTotalTributos = value;
                OnPropertyChanged("ValorTotalTributos");
            }
        }

        /// <summary>
        /// Valor da BC do ICMS Partilha na UF de término do serviço de transporte.
        /// </summary>
        public decimal ValorBcUFFim
        {
            get { return valorBcUFFim; }
            set
            {
                if (decimal.Equals(valorBcUFFim, value))
                    return;
                valorBcUFFim = value;
                OnPropertyChanged("ValorBcUFFim");
            }
        }
 
        /// <summary>
        /// Percentual do ICMS relativo ao Fundo de Combate à Pobreza (FCP) na UF de término do serviço de transporte.
        /// </summary>
        public decimal AliquotaFcpUFFim
        {
            get { return aliquotaFcpUFFim; }
            set
            {
                if (decimal.Equals(aliquotaFcpUFFim, value))
                    return;
                aliquotaFcpUFFim = value;
                OnPropertyChanged("AliquotaFcpUFFim");
            }
        }

        /// <summary>
        /// Alíquota interna da UF de término do serviço de transporte.
        /// </summary>
        public decimal AliquotaIcmsUFFim
        {
            get { return aliquotaIcmsUFFim; }
            set
            {
                if (decimal.Equals(aliquotaIcmsUFFim, value))
                    return;
                aliquotaIcmsUFFim = value;
                OnPropertyChanged("AliquotaIcmsUFFim");
            }
        }

        /// <summary>
        /// Alíquota interestadual das UF envolvidas.
        /// </summary>
        public decimal AliquotaIcmsInter
        {
            get { return aliquotaIcmsInter; }
            set
            {
                if (decimal.Equals(aliquotaIcmsInter, value))
                    return;
                aliquotaIcmsInter = value;
                OnPropertyChanged("AliquotaIcmsInter");
            }
        }

        /// <summary>
        /// Valor do ICMS relativo ao Fundo de Combate à Pobreza (FCP) da UF de término do serviço de transporte.
        /// </summary>
        public decimal ValorFcpUFFim
        {
            get { return valorFcpUFFim; }
            set
            {
                if (decimal.Equals(valorFcpUFFim, value))
                    return;
                valorFcpUFFim = value;
                OnPropertyChanged("ValorFcpUFFim");
            }
        }

        /// <summary>
        /// Valor do ICMS de partilha para a UF de término do serviço de transporte.
        /// </summary>
        public decimal ValorIcmsUFFim
        {
            get { return valorIcmsUFFim; }
            set
            {
                if (decimal.Equals(valorIcmsUFFim, value))
                    return;
                valorIcmsUFFim = value;
                OnPropertyChanged("ValorIcmsUFFim");
            }
        }

        /// <summary>
        /// Valor do ICMS de partilha para a UF de início do serviço de transporte.
        /// </summary>
        public decimal ValorIcmsUFIni
        {
            get { return valorIcmsUFIni; }
            set
            {
                if (decimal.Equals(valorIcmsUFIni, value))
                    return;
                valorIcmsUFIni = value;
                OnPropertyChanged("ValorIcmsUFIni");
            }
        }

        /// <summary>
        /// Indicador de que a Empresa é Optante pelo Simples Nacional.
        /// </summary>
        public int IndicadorSimplesNacional
        {
            get { return indicadorSimplesNacional; }
            set
            {
                if (indicadorSimplesNacional == value)
                    return;
                indicadorSimplesNacional = value;
                OnPropertyChanged("IndicadorSimplesNacional");
            }
        }

        /// <summary>
        /// Situação do CT-e na Sefaz.
        /// </summary>
        public string SituacaoCTe
        {
            get { return situacaoCTe; }
            set
            {
                if (string.Equals(situacaoCTe, value, StringComparison.Ordinal))
                    return;
                situacaoCTe = value;
                this.OnPropertyChanged("IsAutorizado");
                this.OnPropertyChanged("IsEncerrado");
                this.OnPropertyChanged("IsCancelado");
                OnPropertyChanged("SituacaoCTe");
            }
        }

        /// <summary>
        /// Número do Recibo da Sefaz.
        /// </summary>
        public string NumeroReciboSefaz
        {
            get { return numeroReciboSefaz; }
            set
            {
                if (string.Equals(numeroReciboSefaz, value, StringComparison.Ordinal))
                    return;
                numeroReciboSefaz = value;
                OnPropertyChanged("NumeroReciboSefaz");
            }
        }

        /// <summary>
        /// Chave de Acesso do CT-e.
        /// </summary>
        public string ChaveDeAcesso
        {
            get { return chaveDeAcesso; }
            set
            {
                if (string.Equals(chaveDeAcesso, value, StringComparison.Ordinal))
                    return;
                chaveDeAcesso = value;
                OnPropertyChanged("ChaveDeAcesso");
            }
        }

        /// <summary>
        /// Número do Protocolo de Autorização do CT-e.
        /// </summary>
        public string NumeroProtocoloAutorizacao
        {
            get { return numeroProtocoloAutorizacao; }
            set
            {
                if (string.Equals(numeroProtocoloAutorizacao, value, StringComparison.Ordinal))
                    return;
                numeroProtocoloAutorizacao = value;
                OnPropertyChanged("NumeroProtocoloAutorizacao");
            }
        }

        /// <summary>
        /// Informações Adicionais de Interesse do Fisco.
        /// </summary>
        public string InfoAdicionaisFisco
        {
            get { return infoAdicionaisFisco; }
            set
            {
                if (string.Equals(infoAdicionaisFisco, value, StringComparison.Ordinal))
                    return;
                infoAdicionaisFisco = value;
                OnPropertyChanged("InfoAdicionaisFisco");
            }
        }

        /// <summary>
        /// Informações Complementares de Interesse do Contribuinte.
        /// </summary>
        public string InfoComplementaresContribuinte
        {
            get { return infoComplementaresContribuinte; }
            set
            {
                if (string.Equals(infoComplementaresContribuinte, value, StringComparison.Ordinal))
                    return;
                infoComplementaresContribuinte = value;
                OnPropertyChanged("InfoComplementaresContribuinte");
            }
        }

        /// <summary>
        /// O nome do arquivo xml correspondente a este CT-e.
        /// </summary>
        public string ArquivoXml
        {
            get { return arquivoXml; }
            set
            {
                if (string.Equals(arquivoXml, value, StringComparison.Ordinal))
                    return;
                arquivoXml = value;
                OnPropertyChanged("ArquivoXml");
            }
        }

        /// <summary>
        /// Informações sobre a Carga.
        /// </summary>
        public CargaBO Carga
        {
            get { return carga; }
            set
            {
                if (Equals(carga, value))
                    return;
                carga = value;
                OnPropertyChanged("Carga");
            }
        }

        /// <summary>
        /// Informações dos Documentos Transportados Pelo CT-e.
        /// </summary>
        public DocumentosBO Documentos
        {
            get { return documentos; }
            set
            {
                if (Equals(documentos, value))
                    return;
                documentos = value;
                OnPropertyChanged("Documentos");
            }
        }

        /// <summary>
        /// Informações sobre a Cobrança do Transporte.
        /// </summary>
        public CobrancaBO Cobranca
        {
            get { return cobranca; }
            set
            {
                if (Equals(cobranca, value))
                    return;
                cobranca = value;
                OnPropertyChanged("Cobranca");
            }
        }

        /// <summary>
        /// Identifica se é o ambiente de Produção.
        /// </summary>
        public bool IsAmbienteProducao
        {
            // This compares the exact, accented text "Produção". It throws NullReferenceException
            // while Identificacao is null.
            get { return this.Identificacao.Ambiente == "Produção"; }
        }

        /// <summary>
        /// Identifica se o CT-e está Autorizado.
        /// </summary>
        public bool IsAutorizado
        {
            // The status checks use ordinal string equality, so the wording and case must match
            // the strings set by the Registra methods.
            get { return this.SituacaoCTe == "Autorizado"; }
        }

        /// <summary>
        /// Identifica se o CT-e está Encerrado.
        /// </summary>
        public bool IsEncerrado
        {
            get { return this.SituacaoCTe == "Encerrado"; }
        }

        /// <summary>
        /// Identifica se o CT-e está Cancelado.
        /// </summary>
        public bool IsCancelado
        {
            get { return this.SituacaoCTe == "Cancelado"; }
        }

        /// <summary>
        /// Código do Tomador.
        /// </summary>
        public int IdCliente
        {
            // TipoDeTomador picks the payer: 0 is the sender, 1 the shipper, 2 the receiver, 3 the
            // consignee, and any other value is IdTomador.
            get
            {
                switch (this.TipoDeTomador)
                {
                    case 0:
                        return IdRemetente;
                    case 1:
                        // Requires IdExpedidor to have a value when TipoDeTomador is 1; otherwise
                        // Nullable.Value throws InvalidOperationException.
                        return IdExpedidor.Value;
                    case 2:
                        // Requires IdRecebedor to have a value when TipoDeTomador is 2.
                        return IdRecebedor.Value;
                    case 3:
                        return IdDestinatario;
                    default:
                        // Every value outside 0–3 falls here, so IdTomador must have a value, or
                        // InvalidOperationException is thrown.
                        return IdTomador.Value;
                }
            }
        }

        /// <summary>
        /// Informações sobre a Inscrição Estadual.
        /// </summary>
        public InscricaoEstadualBO InscricaoEstadual
        {
            get
            {
                // An id of 0 means no state registration, and null is returned without touching
                // the repository.
                if (this.idInscricaoEstadual == 0)
                    return null;
                if (this.inscricaoEstadual != null)
                    return this.inscricaoEstadual;
                // The result is cached lazily until IdInscricaoEstadual changes. This needs the
                // repository to be set.
                this.inscricaoEstadual = this.repositorio.InscricoesEstaduais.Consulta(this.idInscricaoEstadual);
                // An unknown id throws instead of returning null, so null from this property means
                // only that the id is 0.
                if (this.inscricaoEstadual == null)
                    throw new Exception("Inscrição estadual não encontrada!");
                // A repository already set on the loaded object is kept; only a missing one takes
                // this object's.
                this.inscricaoEstadual.Repositorio = this.inscricaoEstadual.Repositorio ?? this.repositorio;
                return this.inscricaoEstadual;
            }
        }

        #endregion

        #region Propriedades de Componentes Do Valor

        /// <summary>
        /// Informações dos Componentes do Valor da Prestação do Serviço.
        /// </summary>
        public List<ComponenteDeValorBO> ComponentesDoValor { get; } = new List<ComponenteDeValorBO>();

        /// <summary>
        /// Adiciona um ComponenteDeValorBO por vez e alimenta Repositorio e PropertyChanged do objeto.
        /// </summary>
        /// <param name="componente">ComponenteDeValorBO a ser adicionado.</param>
        public void AdicionaComponenteDoValor(ComponenteDeValorBO componente)
        {
            // The item is appended even when it is already in the list. Adding it twice also
            // subscribes its handler twice.
            this.ComponentesDoValor.Add(componente);
            componente.Repositorio = this.repositorio;
            // The subscription keeps IdCTe and Repositorio in step with this CTe. The item stays
            // reachable from this CTe until it is removed.
            this.PropertyChanged += componente.CTeChanged;
        }

        /// <summary>
        /// Adiciona uma lista de ComponenteDeValorBO e alimenta Repositorio e PropertyChanged dos objetos.
        /// </summary>
        /// <param name="componentes">List&lt;ComponenteDeValorBO&gt; a ser adicionado.</param>
        public void AdicionaComponentesDoValor(IEnumerable<ComponenteDeValorBO> componentes)
        {
            foreach (var componente in componentes)
                AdicionaComponenteDoValor(componente);
        }

        /// <summary>
        /// Remove um ComponenteDeValorBO por vez da lista.
        /// </summary>
        /// <param name="componente">ComponenteDeValorBO a ser removido.</param>
        public void RemoveComponenteDoValor(ComponenteDeValorBO componente)
        {
            // The handler is unsubscribed before removal, so the removed item stops receiving "Id"
            // and "Repositorio" updates.
            this.PropertyChanged -= componente.CTeChanged;
            this.ComponentesDoValor.Remove(componente);
        }

        /// <summary>
        /// Remove todos os itens da Lista de ComponenteDeValorBO.
        /// </summary>
        public void RemoveComponentesDoValor()
        {
            // A snapshot is taken because RemoveComponenteDoValor changes the list during the
            // loop, which would otherwise throw InvalidOperationException.
            var removee = this.ComponentesDoValor.ToList();
            foreach (var componente in removee)
                RemoveComponenteDoValor(componente);
        }

        #endregion

        #region Métodos de Carga

        /// <summary>
        /// Adiciona um QuantidadeDeCargaBO por vez e alimenta Repositorio e PropertyChanged do objeto.
        /// </summary>
        /// <param name="quantidade">QuantidadeDeCargaBO a ser adicionado.</param>
        public void AdicionaQuantidade(QuantidadeDeCargaBO quantidade)
        {
            // Carga must be set before items are added, or NullReferenceException is thrown.
            this.Carga.Quantidades.Add(quantidade);
            quantidade.Repositorio = this.repositorio;
            this.PropertyChanged += quantidade.CTeChanged;
        }

        /// <summary>
        /// Adiciona uma lista de QuantidadeDeCargaBO e alimenta Repositorio e PropertyChanged dos objetos.
        /// </summary>
        /// <param name="quantidades">List&lt;QuantidadeDeCargaBO&gt; a ser adicionado.</param>
        public void AdicionaQuantidades(IEnumerable<QuantidadeDeCargaBO> quantidades)
        {
            foreach (var quantidade in quantidades)
                AdicionaQuantidade(quantidade);
        }

        /// <summary>
        /// Remove um QuantidadeDeCargaBO por vez da lista.
        /// </summary>
        /// <param name="quantidade">QuantidadeDeCargaBO a ser removido.</param>
        public void RemoveQuantidade(QuantidadeDeCargaBO quantidade)
        {
            this.PropertyChanged -= quantidade.CTeChanged;
            this.Carga.Quantidades.Remove(quantidade);
        }

        /// <summary>
        /// Remove todos os itens da Lista de QuantidadeDeCargaBO.
        /// </summary>
        public void RemoveQuantidades()
        {
            // A snapshot is taken for the same reason: removing items changes Carga.Quantidades.
            var removee = this.Carga.Quantidades.ToList();
            foreach (var quantidade in removee)
                RemoveQuantidade(quantidade);
        }

        #endregion
        
        #region Métodos de NFBO

        /// <summary>
        /// Adiciona um NFBO por vez e alimenta Repositorio e PropertyChanged do objeto.
        /// </summary>
        /// <param name="nf">NFBO a ser adicionado.</param>
        public void AdicionaNF(NFBO nf)
        {
            // Documentos must be set before NFs are added.
            this.Documentos.NFs.Add(nf);
            nf.Repositorio = this.repositorio;
            this.PropertyChanged += nf.CTeChanged;
        }

        /// <summary>
        /// Adiciona uma lista de NFBO e alimenta Repositorio e PropertyChanged dos objetos.
        /// </summary>
        /// <param name="nfs">List&lt;NFBO&gt; a ser adicionado.</param>
        public void AdicionaNFs(IEnumerable<NFBO> nfs)
        {
            foreach (var nf in nfs)
                AdicionaNF(nf);
        }

        /// <summary>
        /// Remove um NFBO por vez da lista.
        /// </summary>
        /// <param name="nf">NFBO a ser removido.</param>
        public void RemoveNF(NFBO nf)
        {
            this.PropertyChanged -= nf.CTeChanged;
            this.Documentos.NFs.Remove(nf);
        }

        /// <summary>
        /// Remove todos os itens da Lista de NFBO.
        /// </summary>
        public void RemoveNFs()
        {
            var removee = this.Documentos.NFs.ToList();
            foreach (var nf in removee)
                RemoveNF(nf);
        }

        #endregion

        #region Métodos de NFeBO
        
        /// <summary>
        /// Adiciona um NFeBO por vez e alimenta Repositorio e PropertyChanged do objeto.
        /// </summary>
        /// <param name="nfe">NFeBO a ser adicionado.</param>
        public void AdicionaNFe(NFeBO nfe)
        {
            this.Documentos.NFes.Add(nfe);
            nfe.Repositorio = this.repositorio;
            this.PropertyChanged += nfe.CTeChanged;
        }

        /// <summary>
        /// Adiciona uma lista de NFeBO e alimenta Repositorio e PropertyChanged dos objetos.
        /// </summary>
        /// <param name="nfes">List&lt;NFeBO&gt; a ser adicionado.</param>
        public void AdicionaNFes(IEnumerable<NFeBO> nfes)
        {
            foreach (var nfe in nfes)
                AdicionaNFe(nfe);
        }

        /// <summary>
        /// Remove um NFeBO por vez da lista.
        /// </summary>
        /// <param name="nfe">NFeBO a ser removido.</param>
        public void RemoveNFe(NFeBO nfe)
        {
            this.PropertyChanged -= nfe.CTeChanged;
            this.Documentos.NFes.Remove(nfe);
        }

        /// <summary>
        /// Remove todos os itens da Lista de NFeBO.
        /// </summary>
        public void RemoveNFes()
        {
            var removee = this.Documentos.NFes.ToList();
            foreach (var nfe in removee)
                RemoveNFe(nfe);
        }

        #endregion

        #region Métodos de Cobrança

        /// <summary>
        /// Adiciona um DuplicataBO por vez e alimenta Repositorio e PropertyChanged do objeto.
        /// </summary>
        /// <param name="duplicata">DuplicataBO a ser adicionado.</param>
        public void AdicionaDuplicata(DuplicataBO duplicata)
        {
            // Cobranca and its Duplicatas list must both be set. CobrancaBO does not create the
            // list itself.
            this.Cobranca.Duplicatas.Add(duplicata);
            duplicata.Repositorio = this.repositorio;
            this.PropertyChanged += duplicata.CTeChanged;
        }

        /// <summary>
        /// Adiciona uma lista de DuplicataBO e alimenta Repositorio e PropertyChanged dos objetos.
        /// </summary>
        /// <param name="duplicatas">List&lt;DuplicataBO&gt; a ser adicionado.</param>
        public void AdicionaDuplicatas(IEnumerable<DuplicataBO> duplicatas)
        {
            foreach (var duplicata in duplicatas)
                AdicionaDuplicata(duplicata);
        }

        /// <summary>
        /// Remove um DuplicataBO por vez da lista.
        /// </summary>
        /// <param name="duplicata">DuplicataBO a ser removido.</param>
        public void RemoveDuplicata(DuplicataBO duplicata)
        {
            this.PropertyChanged -= duplicata.CTeChanged;
            this.Cobranca.Duplicatas.Remove(duplicata);
        }

        /// <summary>
        /// Remove todos os itens da Lista de DuplicataBO.
        /// </summary>
        public void RemoveDuplicatas()
        {
            // A snapshot is taken so that removing items does not change the collection being
            // enumerated.
            var removee = this.Cobranca.Duplicatas.ToList();
            foreach (var duplicata in removee)
                RemoveDuplicata(duplicata);
        }

        #endregion

        #region Métodos CTeDTO
        
        /// <summary>
        /// Recebe e atualiza um CTeDTO no CTeBO.
        /// </summary>
        /// <param name="cteDTO">CTeDTO cheio atualizado, provavelmente consultado.</param>
        public void Atualiza(DataTransfer.DTO.CTeDTO cteDTO)
        {
            #region Identificação

            this.Identificacao = new IdentificacaoBO
            {
                Ambiente = cteDTO.Identificacao.Ambiente,
                CodigoDoCTe = cteDTO.Identificacao.CodigoDoCTe,
                CodigoDaUFEmitente = cteDTO.Identificacao.CodigoDaUFEmitente,
                CodigoDoMunicipioEnvio = cteDTO.Identificacao.CodigoDoMunicipioEnvio,
                DataDeEmissao = cteDTO.Identificacao.DataDeEmissao,
                DetalhesRetirada = cteDTO.Identificacao.DetalhesRetirada,
                DigitoVerificadorDoCTe = cteDTO.Identificacao.DigitoVerificadorDoCTe,
                FormaDeEmissao = cteDTO.Identificacao.FormaDeEmissao,
                FormatoDeImpressao = cteDTO.Identificacao.FormatoDeImpressao,
                IdCfop = cteDTO.Identificacao.IdCfop,
                IdNaturezaOperacao = cteDTO.Identificacao.IdNaturezaOperacao,
                IndicadorIcmsTomador = cteDTO.Identificacao.IndicadorIcmsTomador,
                InfoSubstituicao = cteDTO.Identificacao.InfoSubstituicao != null ? new InfoSubstituicaoBO
                {
                    ChaveDeAcessoDoCTeSubstituido = cteDTO.Identificacao.InfoSubstituicao.ChaveDeAcessoDoCTeSubstituido,
                    IsAlteracaoDeTomador = cteDTO.Identificacao.InfoSubstituicao.IsAlteracaoDeTomador,
                } : null,
                IsGlobalizado = cteDTO.Identificacao.IsGlobalizado,
                IsRetira = cteDTO.Identificacao.IsRetira,
                Modal = cteDTO.Identificacao.Modal,
                ModeloDoDocumento = cteDTO.Identificacao.ModeloDoDocumento,
                NomeDoMunicipioEnvio = cteDTO.Identificacao.NomeDoMunicipioEnvio,
                NumeroDoCTe = cteDTO.Identificacao.NumeroDoCTe,
                Repositorio = this.Repositorio,
                SerieDoCTe = cteDTO.Identificacao.SerieDoCTe,
                SiglaDaUFEnvio = cteDTO.Identificacao.SiglaDaUFEnvio,
                TipoDeCTe = cteDTO.Identificacao.TipoDeCTe,
                TipoDeServico = cteDTO.Identificacao.TipoDeServico,
                VersaoDoProcessoDeEmissao = cteDTO.Identificacao.VersaoDoProcessoDeEmissao
			};

			// Subscribing lets the new identification follow later changes of the parent's
			// Repositorio. This handler only reacts to "Repositorio".
			this.PropertyChanged += Identificacao.CTeChanged;

            #endregion

            #region CTe

            // The scalar values are copied through the property setters. Each unchanged value is
            // skipped by its equality check, so only real changes raise PropertyChanged.
            this.AliquotaFcpUFFim = cteDTO.AliquotaFcpUFFim;
            this.AliquotaIcms = cteDTO.Icms.AliquotaIcms;
            this.AliquotaIcmsInter = cteDTO.AliquotaIcmsInter;
            this.AliquotaIcmsOutraUF = cteDTO.Icms.AliquotaIcmsOutraUF;
            this.AliquotaIcmsStRetido = cteDTO.Icms.AliquotaIcmsStRetido;
            this.AliquotaIcmsUFFim = cteDTO.AliquotaIcmsUFFim;
            this.ArquivoXml = cteDTO.ArquivoXml;
            this.ChaveDeAcesso = cteDTO.ChaveDeAcesso;
            this.CstIcms = cteDTO.Icms.Cst;
            // Destinatario, Remetente, MunicipioInicio and MunicipioFim are read without a null
            // check, so the DTO must carry them.
            this.IdDestinatario = cteDTO.Destinatario.Id;
            this.IdEmpresa = cteDTO.IdEmpresa;
            // Expedidor, Recebedor and Tomador are optional in the DTO. A missing one becomes null
            // here, which IdCliente then cannot read for the matching TipoDeTomador.
            this.IdExpedidor = cteDTO.Expedidor?.Id;
            // Setting a new IdInscricaoEstadual clears the cached InscricaoEstadual, so the next
            // read queries the repository again.
            this.IdInscricaoEstadual = cteDTO.IdInscricaoEstadual;
            this.IdMunicipioInicio = cteDTO.MunicipioInicio.Id;
            this.IdMunicipioFim = cteDTO.MunicipioFim.Id;
            this.IdRecebedor = cteDTO.Recebedor?.Id;
            this.IdRemetente = cteDTO.Remetente.Id;
            this.IdTomador = cteDTO.Tomador?.Id;
            this.IndicadorSimplesNacional = cteDTO.Icms.IndicadorSimplesNacional;
            this.InfoAdicionaisFisco = cteDTO.InfoAdicionaisFisco;
            this.InfoComplementaresContribuinte = cteDTO.InfoComplementaresContribuinte;
            this.NumeroProtocoloAutorizacao = cteDTO.NumeroProtocoloAutorizacao;
            this.NumeroReciboSefaz = cteDTO.NumeroReciboSefaz;
            this.PercReducaoBcIcms = cteDTO.Icms.PercReducaoBcIcms;
            this.PercReducaoBcIcmsOutraUF = cteDTO.Icms.PercReducaoBcIcmsOutraUF;
            // SituacaoCTe also raises change notices for IsAutorizado, IsEncerrado and
            // IsCancelado.
            this.SituacaoCTe = cteDTO.SituacaoCTe;
            // TipoDeTomador is set after the party ids. Either order raises "IdCliente", because
            // every one of these setters notifies it.
            this.TipoDeTomador = cteDTO.TipoDeTomador;
            this.TimeStamp = cteDTO.TimeStamp;
            this.ValorAReceber = cteDTO.ValoresDaPrestacaoDeServico.ValorAReceber;
            this.ValorBcIcms = cteDTO.Icms.ValorBcIcms;
            this.ValorBcIcmsOutraUF = cteDTO.Icms.ValorBcIcmsOutraUF;
            this.ValorBcIcmsStRetido = cteDTO.Icms.ValorBcIcmsStRetido;
            this.ValorBcUFFim = cteDTO.ValorBcUFFim;
            this.ValorCreditoIcms = cteDTO.Icms.ValorCreditoIcms;
            this.ValorFcpUFFim = cteDTO.ValorFcpUFFim;
            this.ValorIcms = cteDTO.Icms.ValorIcms;
            this.ValorIcmsOutraUF = cteDTO.Icms.ValorIcmsOutraUF;
            this.ValorIcmsStRetido = cteDTO.Icms.ValorIcmsStRetido;
            this.ValorIcmsUFFim = cteDTO.ValorIcmsUFFim;
            this.ValorIcmsUFIni = cteDTO.ValorIcmsUFIni;
            this.ValorTotalPrestacaoServico = cteDTO.ValoresDaPrestacaoDeServico.ValorTotalPrestacaoServico;
            this.ValorTotalTributos = cteDTO.ValorTotalTributos;

            #endregion

            #region Carga

            // Carga must already be set on this object. Only its values are copied here; the
            // CargaBO instance itself is kept.
            this.Carga.OutrasCaracteristicas = cteDTO.Carga.OutrasCaracteristicas;
            this.Carga.ProdutoPredominante = cteDTO.Carga.ProdutoPredominante;
            this.Carga.ValorTotal = cteDTO.Carga.ValorTotal;
            this.Carga.ValorTotalAverbacao = cteDTO.Carga.ValorTotalAverbacao;

            // ToDictionary throws ArgumentException if two current quantities share an Id, for
            // example several new items that still have Id 0.
            var dicionarioQuantidade = this.Carga.Quantidades.ToDictionary(c => c.Id);
            // The current items are detached and then re-added in the DTO's order. Items found by
            // Id are reused, so any listener bound to those instances stays valid.
            this.RemoveQuantidades();
            foreach (var quantidade in cteDTO.Carga.Quantidades)
            {
                QuantidadeDeCargaBO quantidadeBO;
                // When nothing matches, TryGetValue leaves quantidadeBO null and a new instance is
                // created below.
                dicionarioQuantidade.TryGetValue(quantidade.Id, out quantidadeBO);

                if (quantidadeBO == null)
                    quantidadeBO = new QuantidadeDeCargaBO();

                // Id is copied onto the quantity BO, so a newly created instance carries the
                // DTO's Id.
                quantidadeBO.Id = quantidade.Id;
                quantidadeBO.IdCTe = quantidade.IdCTe;
                quantidadeBO.CodigoDaUnidadeDeMedida = quantidade.CodigoDaUnidadeDeMedida;
                quantidadeBO.Quantidade = quantidade.Quantidade;
                quantidadeBO.TipoDaMedida = quantidade.TipoDaMedida;
                quantidadeBO.ValorAverbado = quantidade.ValorAverbado;

                // Adding sets the item's Repositorio and subscribes it again to this CTe's
                // PropertyChanged.
                this.AdicionaQuantidade(quantidadeBO);
            }

            #endregion

            #region ComponentesDeValor
            
            // This uses the same Id-matching rebuild as the cargo quantities, and a duplicate Id
            // in the current list throws here too.
            var dicionarioComponente = this.ComponentesDoValor.ToDictionary(c => c.Id);
            this.RemoveComponentesDoValor();
            foreach (var quantidade in cteDTO.ValoresDaPrestacaoDeServico.Componentes)
            {
                ComponenteDeValorBO componenteBO;
                dicionarioComponente.TryGetValue(quantidade.Id, out componenteBO);

                if (componenteBO == null)
                    componenteBO = new ComponenteDeValorBO();

                componenteBO.Id = quantidade.Id;
                componenteBO.IdCTe = quantidade.IdCTe;
                componenteBO.Nome = quantidade.Nome;
                componenteBO.Valor = quantidade.Valor;

                this.AdicionaComponenteDoValor(componenteBO);
            }

            #endregion

            #region NFe

            // NF-es are matched by Id so that existing instances and their transport units are
            // reused.
            var dicionarioNFe = this.Documentos.NFes.ToDictionary(c => c.Id);
            this.RemoveNFes();
            foreach (var nfe in cteDTO.Documentos.NFes)
            {
                NFeBO nfeBO;
                dicionarioNFe.TryGetValue(nfe.Id, out nfeBO);

                if (nfeBO == null)
                    nfeBO = new NFeBO();

                nfeBO.ChaveDeAcesso = nfe.ChaveDeAcesso;
                nfeBO.DataPrevistaDeEntrega = nfe.DataPrevistaDeEntrega;
                // The Id is copied before AdicionaNFe, so a new NFeBO carries the DTO's Id before
                // its transport units read it.
                nfeBO.Id = nfe.Id;
                nfeBO.IdCTe = nfe.IdCTe;
                nfeBO.PinSuframa = nfe.PinSuframa;

                // The NF-e is added to the list before its units are rebuilt.
                // AdicionaUnidadeDeTransporte copies nfeBO.Id and nfeBO's Repositorio, both of
                // which are already set at this point.
                this.AdicionaNFe(nfeBO);

                #region UnidadesDeNFe
                // Units are matched by Id only within this NF-e. A unit that moved to another NF-e
                // is created again rather than reused.
                var dicionarioUnidadeDeNFe = nfeBO.UnidadesDeTransporte.ToDictionary(c => c.Id);
                nfeBO.RemoveUnidadeDeTransporte();
                foreach (var unidadeDeTransporteDeNFe in nfe.UnidadesDeTransporte)
                {
                    UnidadeDeTransporteDeNFeBO unidadeDeTransporteDeNFeBO;
                    dicionarioUnidadeDeNFe.TryGetValue(unidadeDeTransporteDeNFe.Id, out unidadeDeTransporteDeNFeBO);

                    if (unidadeDeTransporteDeNFeBO == null)
                        unidadeDeTransporteDeNFeBO = new UnidadeDeTransporteDeNFeBO();

                    unidadeDeTransporteDeNFeBO.Id = unidadeDeTransporteDeNFe.Id;
                    unidadeDeTransporteDeNFeBO.IdNFeDeCTe = unidadeDeTransporteDeNFe.IdNFeDeCTe;
                    unidadeDeTransporteDeNFeBO.Identificacao = unidadeDeTransporteDeNFe.Identificacao;
                    unidadeDeTransporteDeNFeBO.NumerosDosLacres = unidadeDeTransporteDeNFe.NumerosDosLacres;
                    unidadeDeTransporteDeNFeBO.Tipo = unidadeDeTransporteDeNFe.Tipo;

                    nfeBO.AdicionaUnidadeDeTransporte(unidadeDeTransporteDeNFeBO);
                }
                #endregion
            }
            #endregion

            #region NF

            // NFs are rebuilt the same way as NF-es: match by Id, detach all, then re-add in the
            // DTO's order.
            var dicionarioNF = this.Documentos.NFs.ToDictionary(c => c.Id);
            this.RemoveNFs();
            foreach (var nf in cteDTO.Documentos.NFs)
            {
                NFBO nfBO;
                dicionarioNF.TryGetValue(nf.Id, out nfBO);

                if (nfBO == null)
                    nfBO = new NFBO();

                nfBO.CfopPredominante = nf.CfopPredominante;
                nfBO.DataDeEmissao = nf.DataDeEmissao;
                nfBO.DataPrevistaDeEntrega = nf.DataPrevistaDeEntrega;
                // As with NF-es, Id is set first so that the units added below receive it as
                // IdNFDeCTe.
                nfBO.Id = nf.Id;
                nfBO.IdCTe = nf.IdCTe;
                nfBO.ModeloDaNF = nf.ModeloDaNF;
                nfBO.Numero = nf.Numero;
                nfBO.NumeroDoPedido = nf.NumeroDoPedido;
                nfBO.NumeroDoRomaneio = nf.NumeroDoRomaneio;
                nfBO.PesoTotalEmKg = nf.PesoTotalEmKg;
                nfBO.PinSuframa = nf.PinSuframa;
                nfBO.Serie = nf.Serie;
                nfBO.ValorBcIcms = nf.ValorBcIcms;
                nfBO.ValorBcIcmsSt = nf.ValorBcIcmsSt;
                nfBO.ValorIcms = nf.ValorIcms;
                nfBO.ValorIcmsSt = nf.ValorIcmsSt;
                nfBO.ValorTotalDaNota = nf.ValorTotalDaNota;
                nfBO.ValorTotalDosProdutos = nf.ValorTotalDosProdutos;

                this.AdicionaNF(nfBO);

                #region UnidadesDeNF
                // Only units already under this same nfBO can be reused. A newly created NFBO
                // starts with an empty list.
                var dicionarioUnidadeDeNF = nfBO.UnidadesDeTransporte.ToDictionary(c => c.Id);
                nfBO.RemoveUnidadeDeTransporte();
                foreach (var unidadeDeTransporteDeNF in nf.UnidadesDeTransporte)
                {
                    UnidadeDeTransporteDeNFBO unidadeDeTransporteDeNFBO;
                    dicionarioUnidadeDeNF.TryGetValue(unidadeDeTransporteDeNF.Id, out unidadeDeTransporteDeNFBO);

                    if (unidadeDeTransporteDeNFBO == null)
                        unidadeDeTransporteDeNFBO = new UnidadeDeTransporteDeNFBO();

                    unidadeDeTransporteDeNFBO.Id = unidadeDeTransporteDeNF.Id;
                    unidadeDeTransporteDeNFBO.IdNFDeCTe = unidadeDeTransporteDeNF.IdNFDeCTe;
                    unidadeDeTransporteDeNFBO.Identificacao = unidadeDeTransporteDeNF.Identificacao;
                    unidadeDeTransporteDeNFBO.NumerosDosLacres = unidadeDeTransporteDeNF.NumerosDosLacres;
                    unidadeDeTransporteDeNFBO.Tipo = unidadeDeTransporteDeNF.Tipo;

                    nfBO.AdicionaUnidadeDeTransporte(unidadeDeTransporteDeNFBO);
                }
                #endregion
            }
            #endregion

            #region Cobrança

            // Cobranca and its Fatura must already exist. Only the three values are copied onto
            // the existing FaturaBO.
            this.Cobranca.Fatura.ValorOriginal = cteDTO.Cobranca.Fatura.ValorOriginal;
            this.Cobranca.Fatura.ValorDoDesconto = cteDTO.Cobranca.Fatura.ValorDoDesconto;
            this.Cobranca.Fatura.ValorLiquido = cteDTO.Cobranca.Fatura.ValorLiquido;

            // Duplicatas are not matched by Id. Every call replaces them with new instances, so
            // references held elsewhere to the old ones become detached.
            this.RemoveDuplicatas();
            foreach (var duplicataAtualizar in cteDTO.Cobranca.Duplicatas)
            {
                // NumeroDoDocumento and IdCTe are not taken from the DTO. They are filled only
                // when this CTe later raises "Id".
                var duplicataBO = new DuplicataBO()
                {
                    DataDeVencimento = duplicataAtualizar.DataDeVencimento,
                    IdContaAReceber = duplicataAtualizar.IdContaAReceber,
                    NumeroDaParcela = duplicataAtualizar.NumeroDaParcela,
                    Valor = duplicataAtualizar.Valor
                };

                this.AdicionaDuplicata(duplicataBO);
            }

            #endregion
        }

        #endregion
        
        #region Methodos de mudança de Status

        /// <summary>
        /// Atualiza a situação do CTe para Transmitido no BO.
        /// </summary>
        /// <param name="chaveDeAcesso">Chave de Acesso de acordo com a resposta do webservice.</param>
        public void RegistraTransmissao(string chaveDeAcesso)
        {
            // Transmission changes only the status and the access key. The receipt number and
            // protocol keep their previous values.
            this.SituacaoCTe = "Transmitido";
            this.ChaveDeAcesso = chaveDeAcesso;
        }

        /// <summary>
        /// Atualiza a situação do CTe para Rejeitada no BO.
        /// </summary>
        /// <param name="chaveDeAcesso">Chave de Acesso de acordo com a resposta do webservice.</param>
        /// <param name="arquivoXml">O nome do arquivo xml correspondente a este CT-e.</param>
        public void RegistraRejeicao(string chaveDeAcesso, string arquivoXml)
        {
            // A rejection overwrites ArquivoXml even when the given name is null or empty.
            this.SituacaoCTe = "Rejeitado";
            this.ChaveDeAcesso = chaveDeAcesso;
            this.ArquivoXml = arquivoXml;
        }

        /// <summary>
        /// Atualiza a situação do CTe para Autorizado no BO.
        /// </summary>
        /// <param name="numeroProtocoloAutorizacao">Número de protocolo de autorização de acordo com a resposta do webservice.</param>
        /// <param name="chaveDeAcesso">Chave de Acesso de acordo com a resposta do webservice.</param>
        /// <param name="arquivoXml">O nome do arquivo xml correspondente a este CT-e.</param>
        public void RegistraAutorizacaoDeUso(string numeroProtocoloAutorizacao, string chaveDeAcesso, string arquivoXml)
        {
            this.SituacaoCTe = "Autorizado";
            this.ChaveDeAcesso = chaveDeAcesso;
            this.NumeroProtocoloAutorizacao = numeroProtocoloAutorizacao;
            // A null or blank arquivoXml keeps the current file name, so an authorisation without
            // a file does not erase the one recorded before.
            this.ArquivoXml = string.IsNullOrWhiteSpace(arquivoXml) ? this.ArquivoXml : arquivoXml;
        }

        /// <summary>
        /// Atualiza a situação do CTe para Cancelado no BO.
        /// </summary>
        public void RegistraCancelamento()
        {
            // Cancelling changes only SituacaoCTe. The key, protocol and file name stay as they
            // were.
            this.SituacaoCTe = "Cancelado";
        }

        /// <summary>
        /// Atualiza a situação do CTe para Encerrado no BO.
        /// </summary>
        public void RegistraEncerramento()
        {
            this.SituacaoCTe = "Encerrado";
        }

        #endregion
    }
}
