/*
 * Maps one MDFe row to a LINQ to SQL entity with the same pattern as the other entities: a private
 * backing field per Column property, and a setter that compares, stores and reports through
 * SendPropertyChanged. Besides Id and TimeStamp, the columns hold nine non-nullable ints, one
 * DateTime, one bool and two nullable ints, and the rest are strings. Coded values stay as raw
 * ints or strings with no enum or validation in this class. The meaning and format of each value
 * rest with the code that assigns them. The whole row is written back on SubmitChanges, with
 * TimeStamp guarding against concurrent edits.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MDFe table (electronic cargo manifests). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MDFe")]
    public class MDFeEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden in the debugger. Assigning them directly skips
        /// SendPropertyChanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        /// <summary>
        /// IdInscricaoEstadual is an int id. LocalDeArmazenagemEntity instead keeps
        /// InscricaoEstadual as text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInscricaoEstadual;
        /// <summary>
        /// The string-typed codes below are compared ordinally. A value that differs only in case
        /// or padding counts as a change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ambiente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroReciboSefaz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroProtocoloAutorizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaUFDoEmitente;
        /// <summary>
        /// The int-typed codes default to 0 on a new instance until they are assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDoEmitente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDoTransportador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _modeloDoManifesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieDoManifesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoManifesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoManifesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _digitoVerificadorDoManifesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _modal;
        /// <summary>
        /// Non-nullable, so DataDeEmissao holds DateTime.MinValue until it is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _processoDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _versaoDoProcessoDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _versaoModal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isTransportadorTerceirizado;
        /// <summary>
        /// Ciot and the CPF/CNPJ fields are independent strings. Nothing here requires exactly one
        /// of each CPF/CNPJ pair to be filled.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ciot;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpfResponsavelCiot;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjResponsavelCiot;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpfContratante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjContratante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoAgendamentoPorto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglasDasUFsDoPercurso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _infoAdicionaisFisco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _infoComplementaresContribuinte;
        /// <summary>
        /// ArquivoXml holds the full XML text in a single string column.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivoXml;
        /// <summary>
        /// The only nullable ids in this class. Either may stay null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMunicipioDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMunicipioDeDestino;

        /// <summary>
        /// The database generates this key, and LINQ to SQL copies it back after the INSERT. It is
        /// 0 on an unsaved instance.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column: LINQ to SQL puts it in the WHERE clause of updates and deletes and
        /// refreshes it after each write. A concurrent change makes the update match no row.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals compares array references, so a new array with the same bytes
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so every manifest row carries an IdEmpresa, and 0 on a new instance until
        /// assigned.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        /// <summary>
        /// Non-nullable foreign id, so a row can't be saved with a NULL here.
        /// </summary>
        [Column]
        public int IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                if (this._idInscricaoEstadual != value)
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        /// <summary>
        /// Ambiente is a string with no set of allowed values enforced. Any text, null included, is
        /// stored as given.
        /// </summary>
        [Column]
        public string Ambiente
        {
            get
            {
                return this._ambiente;
            }
            set
            {
                if (this._ambiente != value)
                {
                    this._ambiente = value;
                    this.SendPropertyChanged("Ambiente");
                }
            }
        }

        /// <summary>
        /// SituacaoMDFe is a string, unlike the int Situacao in LoteDeRPSEntity. Comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        [Column]
        public string SituacaoMDFe
        {
            get
            {
                return this._situacaoMDFe;
            }
            set
            {
                if (this._situacaoMDFe != value)
                {
                    this._situacaoMDFe = value;
                    this.SendPropertyChanged("SituacaoMDFe");
                }
            }
        }

        /// <summary>
        /// Starts null on a new instance, and assigning null again raises nothing.
        /// </summary>
        [Column]
        public string NumeroReciboSefaz
        {
            get
            {
                return this._numeroReciboSefaz;
            }
            set
            {
                if (this._numeroReciboSefaz != value)
                {
                    this._numeroReciboSefaz = value;
                    this.SendPropertyChanged("NumeroReciboSefaz");
                }
            }
        }

        /// <summary>
        /// Kept as a string, so leading zeros in ChaveDeAcesso are preserved exactly as assigned.
        /// </summary>
        [Column]
        public string ChaveDeAcesso
        {
            get
            {
                return this._chaveDeAcesso;
            }
            set
            {
                if (this._chaveDeAcesso != value)
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        [Column]
        public string NumeroProtocoloAutorizacao
        {
            get
            {
                return this._numeroProtocoloAutorizacao;
            }
            set
            {
                // Ordinal comparison, so repeating the same NumeroProtocoloAutorizacao reports
                // nothing.
                if (this._numeroProtocoloAutorizacao != value)
                {
                    this._numeroProtocoloAutorizacao = value;
                    this.SendPropertyChanged("NumeroProtocoloAutorizacao");
                }
            }
        }

        /// <summary>
        /// A string rather than an int, so the stored text keeps any leading zeros.
        /// </summary>
        [Column]
        public string CodigoDaUFDoEmitente
        {
            get
            {
                return this._codigoDaUFDoEmitente;
            }
            set
            {
                if (this._codigoDaUFDoEmitente != value)
                {
                    this._codigoDaUFDoEmitente = value;
                    this.SendPropertyChanged("CodigoDaUFDoEmitente");
                }
            }
        }

        /// <summary>
        /// Raw int code, with no enum mapping applied by this property.
        /// </summary>
        [Column]
        public int TipoDoEmitente
        {
            get
            {
                return this._tipoDoEmitente;
            }
            set
            {
                if (this._tipoDoEmitente != value)
                {
                    this._tipoDoEmitente = value;
                    this.SendPropertyChanged("TipoDoEmitente");
                }
            }
        }

        /// <summary>
        /// Like TipoDoEmitente, TipoDoTransportador is a raw int and any value is accepted.
        /// </summary>
        [Column]
        public int TipoDoTransportador
        {
            get
            {
                return this._tipoDoTransportador;
            }
            set
            {
                if (this._tipoDoTransportador != value)
                {
                    this._tipoDoTransportador = value;
                    this.SendPropertyChanged("TipoDoTransportador");
                }
            }
        }

        /// <summary>
        /// ModeloDoManifesto is an int, while SerieDoManifesto and NumeroDoManifesto below are
        /// strings. Numeric padding is preserved only in the string fields.
        /// </summary>
        [Column]
        public int ModeloDoManifesto
        {
            get
            {
                return this._modeloDoManifesto;
            }
            set
            {
                if (this._modeloDoManifesto != value)
                {
                    this._modeloDoManifesto = value;
                    this.SendPropertyChanged("ModeloDoManifesto");
                }
            }
        }

        [Column]
        public string SerieDoManifesto
        {
            get
            {
                return this._serieDoManifesto;
            }
            set
            {
                if (this._serieDoManifesto != value)
                {
                    this._serieDoManifesto = value;
                    this.SendPropertyChanged("SerieDoManifesto");
                }
            }
        }

        /// <summary>
        /// Ordinal string comparison: "1" and "001" count as different values.
        /// </summary>
        [Column]
        public string NumeroDoManifesto
        {
            get
            {
                return this._numeroDoManifesto;
            }
            set
            {
                if (this._numeroDoManifesto != value)
                {
                    this._numeroDoManifesto = value;
                    this.SendPropertyChanged("NumeroDoManifesto");
                }
            }
        }

        [Column]
        public string CodigoDoManifesto
        {
            get
            {
                return this._codigoDoManifesto;
            }
            set
            {
                if (this._codigoDoManifesto != value)
                {
                    this._codigoDoManifesto = value;
                    this.SendPropertyChanged("CodigoDoManifesto");
                }
            }
        }

        /// <summary>
        /// Stored separately from CodigoDoManifesto. Setting one does not recompute the other.
        /// </summary>
        [Column]
        public string DigitoVerificadorDoManifesto
        {
            get
            {
                return this._digitoVerificadorDoManifesto;
            }
            set
            {
                if (this._digitoVerificadorDoManifesto != value)
                {
                    this._digitoVerificadorDoManifesto = value;
                    this.SendPropertyChanged("DigitoVerificadorDoManifesto");
                }
            }
        }

        /// <summary>
        /// Modal is an int code, and VersaoModal is a separate string. Changing one leaves the
        /// other untouched.
        /// </summary>
        [Column]
        public int Modal
        {
            get
            {
                return this._modal;
            }
            set
            {
                if (this._modal != value)
                {
                    this._modal = value;
                    this.SendPropertyChanged("Modal");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value differing only in Kind is
                // not reported.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// TipoDeEmissao and ProcessoDeEmissao are raw ints defaulting to 0.
        /// </summary>
        [Column]
        public int TipoDeEmissao
        {
            get
            {
                return this._tipoDeEmissao;
            }
            set
            {
                if (this._tipoDeEmissao != value)
                {
                    this._tipoDeEmissao = value;
                    this.SendPropertyChanged("TipoDeEmissao");
                }
            }
        }

        [Column]
        public int ProcessoDeEmissao
        {
            get
            {
                return this._processoDeEmissao;
            }
            set
            {
                if (this._processoDeEmissao != value)
                {
                    this._processoDeEmissao = value;
                    this.SendPropertyChanged("ProcessoDeEmissao");
                }
            }
        }

        /// <summary>
        /// VersaoDoProcessoDeEmissao is free text, compared ordinally.
        /// </summary>
        [Column]
        public string VersaoDoProcessoDeEmissao
        {
            get
            {
                return this._versaoDoProcessoDeEmissao;
            }
            set
            {
                if (this._versaoDoProcessoDeEmissao != value)
                {
                    this._versaoDoProcessoDeEmissao = value;
                    this.SendPropertyChanged("VersaoDoProcessoDeEmissao");
                }
            }
        }

        [Column]
        public string VersaoModal
        {
            get
            {
                return this._versaoModal;
            }
            set
            {
                if (this._versaoModal != value)
                {
                    this._versaoModal = value;
                    this.SendPropertyChanged("VersaoModal");
                }
            }
        }

        /// <summary>
        /// Plain bool, so IsTransportadorTerceirizado is false on a new instance until set.
        /// </summary>
        [Column]
        public bool IsTransportadorTerceirizado
        {
            get
            {
                return this._isTransportadorTerceirizado;
            }
            set
            {
                if (this._isTransportadorTerceirizado != value)
                {
                    this._isTransportadorTerceirizado = value;
                    this.SendPropertyChanged("IsTransportadorTerceirizado");
                }
            }
        }

        /// <summary>
        /// String compared ordinally. Null and an empty string are distinct values.
        /// </summary>
        [Column]
        public string Ciot
        {
            get
            {
                return this._ciot;
            }
            set
            {
                if (this._ciot != value)
                {
                    this._ciot = value;
                    this.SendPropertyChanged("Ciot");
                }
            }
        }

        [Column]
        public string CpfResponsavelCiot
        {
            get
            {
                return this._cpfResponsavelCiot;
            }
            set
            {
                if (this._cpfResponsavelCiot != value)
                {
                    this._cpfResponsavelCiot = value;
                    this.SendPropertyChanged("CpfResponsavelCiot");
                }
            }
        }

        /// <summary>
        /// CpfResponsavelCiot and CnpjResponsavelCiot are separate columns, and each setter reports
        /// only its own property.
        /// </summary>
        [Column]
        public string CnpjResponsavelCiot
        {
            get
            {
                return this._cnpjResponsavelCiot;
            }
            set
            {
                if (this._cnpjResponsavelCiot != value)
                {
                    this._cnpjResponsavelCiot = value;
                    this.SendPropertyChanged("CnpjResponsavelCiot");
                }
            }
        }

        [Column]
        public string CpfContratante
        {
            get
            {
                return this._cpfContratante;
            }
            set
            {
                if (this._cpfContratante != value)
                {
                    this._cpfContratante = value;
                    this.SendPropertyChanged("CpfContratante");
                }
            }
        }

        /// <summary>
        /// CpfContratante and CnpjContratante are kept as text, so any formatting characters in
        /// them are stored and compared as given.
        /// </summary>
        [Column]
        public string CnpjContratante
        {
            get
            {
                return this._cnpjContratante;
            }
            set
            {
                if (this._cnpjContratante != value)
                {
                    this._cnpjContratante = value;
                    this.SendPropertyChanged("CnpjContratante");
                }
            }
        }

        /// <summary>
        /// Optional text. Nothing here requires it to be filled.
        /// </summary>
        [Column]
        public string CodigoAgendamentoPorto
        {
            get
            {
                return this._codigoAgendamentoPorto;
            }
            set
            {
                if (this._codigoAgendamentoPorto != value)
                {
                    this._codigoAgendamentoPorto = value;
                    this.SendPropertyChanged("CodigoAgendamentoPorto");
                }
            }
        }

        /// <summary>
        /// Held as a single string with no list structure in this class. How several values are
        /// separated inside it is up to the code that builds it.
        /// </summary>
        [Column]
        public string SiglasDasUFsDoPercurso
        {
            get
            {
                return this._siglasDasUFsDoPercurso;
            }
            set
            {
                if (this._siglasDasUFsDoPercurso != value)
                {
                    this._siglasDasUFsDoPercurso = value;
                    this.SendPropertyChanged("SiglasDasUFsDoPercurso");
                }
            }
        }

        [Column]
        public string InfoAdicionaisFisco
        {
            get
            {
                return this._infoAdicionaisFisco;
            }
            set
            {
                // Ordinal comparison over the whole text decides whether InfoAdicionaisFisco
                // changed.
                if (this._infoAdicionaisFisco != value)
                {
                    this._infoAdicionaisFisco = value;
                    this.SendPropertyChanged("InfoAdicionaisFisco");
                }
            }
        }

        [Column]
        public string InfoComplementaresContribuinte
        {
            get
            {
                return this._infoComplementaresContribuinte;
            }
            set
            {
                // Same as InfoAdicionaisFisco: the whole string is compared on each assignment.
                if (this._infoComplementaresContribuinte != value)
                {
                    this._infoComplementaresContribuinte = value;
                    this.SendPropertyChanged("InfoComplementaresContribuinte");
                }
            }
        }

        [Column]
        public string ArquivoXml
        {
            get
            {
                return this._arquivoXml;
            }
            set
            {
                // Comparing two XML strings of equal length scans their characters, so assigning
                // the same large document again costs a full comparison but raises nothing.
                if (this._arquivoXml != value)
                {
                    this._arquivoXml = value;
                    this.SendPropertyChanged("ArquivoXml");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMunicipioDeOrigem
        {
            get
            {
                return this._idMunicipioDeOrigem;
            }
            set
            {
                // Lifted comparison on int?: null to null and equal values raise nothing, while a
                // switch between null and an id is reported.
                if (this._idMunicipioDeOrigem != value)
                {
                    this._idMunicipioDeOrigem = value;
                    this.SendPropertyChanged("IdMunicipioDeOrigem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMunicipioDeDestino
        {
            get
            {
                return this._idMunicipioDeDestino;
            }
            set
            {
                // Same rule as IdMunicipioDeOrigem. IdMunicipioDeDestino may stay null, and the
                // column then holds NULL.
                if (this._idMunicipioDeDestino != value)
                {
                    this._idMunicipioDeDestino = value;
                    this.SendPropertyChanged("IdMunicipioDeDestino");
                }
            }
        }
    }
}
