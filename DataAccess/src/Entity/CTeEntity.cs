/*
 * Holds one row of the CTe table for LINQ to SQL, with one mapped property and one private backing
 * field per column. Each setter compares the incoming value with the stored one and, only if they
 * differ, stores it and calls SendPropertyChanged from BasicEntity with the property's name, so
 * assigning the same value twice raises nothing. Id and TimeStamp override BasicEntity members and
 * carry the key and version mappings. The Id columns are plain integers with no association mapped
 * in this class, and the four nullable ones are the only references that can hold NULL.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CTe table (electronic transport bills issued by the companies). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "CTe")]
    public class CTeEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so only the mapped
        /// properties appear there. Nothing in this class writes them except the matching setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        /// <summary>
        /// Nullable so the column can hold NULL; the field starts as null, while the non-nullable
        /// int fields start at 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeTomador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTomador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRemetente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idExpedidor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRecebedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idDestinatario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipioInicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipioFim;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNaturezaOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCfop;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieDoCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _digitoVerificadorDoCTe;
        /// <summary>
        /// Starts at DateTime.MinValue until a value is assigned, since DateTime is a non-nullable
        /// struct.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ambiente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _modal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _produtoPredominante;
        /// <summary>
        /// The three monetary totals are stored independently, and no field here is derived from
        /// another.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDaCarga;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalPrestacaoServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAReceber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroReciboSefaz;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroProtocoloAutorizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _infoAdicionaisFisco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _infoComplementaresContribuinte;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivoXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEncerrado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCancelado;

        /// <summary>
        /// LINQ to SQL lets the database generate this key on insert and reads it back afterwards,
        /// so a new entity holds 0 until it is submitted.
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
                    // The field is written before SendPropertyChanged runs, so anything that call
                    // triggers and that reads Id already sees the new value; the same order holds
                    // in every setter below.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals compares arrays by reference: a new array holding the same bytes
                // counts as different and raises the change, while null over null does not. LINQ
                // to SQL uses this version column to detect concurrent edits on update.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an entity whose company was never assigned is saved with 0 rather than
        /// NULL.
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

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMDFe
        {
            get
            {
                return this._idMDFe;
            }
            set
            {
                // The lifted != treats null and 0 as different: changing null to 0 stores 0 and
                // raises the change, while null over null raises nothing.
                if (this._idMDFe != value)
                {
                    this._idMDFe = value;
                    this.SendPropertyChanged("IdMDFe");
                }
            }
        }

        /// <summary>
        /// Only the number is kept. This class does not check it against IdTomador, so the two can
        /// be set independently, for example a type with IdTomador left null.
        /// </summary>
        [Column]
        public int TipoDeTomador
        {
            get
            {
                return this._tipoDeTomador;
            }
            set
            {
                if (this._tipoDeTomador != value)
                {
                    this._tipoDeTomador = value;
                    this.SendPropertyChanged("TipoDeTomador");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTomador
        {
            get
            {
                return this._idTomador;
            }
            set
            {
                if (this._idTomador != value)
                {
                    this._idTomador = value;
                    this.SendPropertyChanged("IdTomador");
                }
            }
        }

        [Column]
        public int IdRemetente
        {
            get
            {
                return this._idRemetente;
            }
            set
            {
                if (this._idRemetente != value)
                {
                    this._idRemetente = value;
                    this.SendPropertyChanged("IdRemetente");
                }
            }
        }

        /// <summary>
        /// Unlike IdRemetente and IdDestinatario, which are plain ints, this and IdRecebedor may be
        /// null.
        /// </summary>
        [Column]
        public System.Nullable<int> IdExpedidor
        {
            get
            {
                return this._idExpedidor;
            }
            set
            {
                if (this._idExpedidor != value)
                {
                    this._idExpedidor = value;
                    this.SendPropertyChanged("IdExpedidor");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdRecebedor
        {
            get
            {
                return this._idRecebedor;
            }
            set
            {
                if (this._idRecebedor != value)
                {
                    this._idRecebedor = value;
                    this.SendPropertyChanged("IdRecebedor");
                }
            }
        }

        [Column]
        public int IdDestinatario
        {
            get
            {
                return this._idDestinatario;
            }
            set
            {
                if (this._idDestinatario != value)
                {
                    this._idDestinatario = value;
                    this.SendPropertyChanged("IdDestinatario");
                }
            }
        }

        [Column]
        public int IdMunicipioInicio
        {
            get
            {
                return this._idMunicipioInicio;
            }
            set
            {
                if (this._idMunicipioInicio != value)
                {
                    this._idMunicipioInicio = value;
                    this.SendPropertyChanged("IdMunicipioInicio");
                }
            }
        }

        /// <summary>
        /// Nothing here requires the start and end municipalities to differ, so the same id may go
        /// in both.
        /// </summary>
        [Column]
        public int IdMunicipioFim
        {
            get
            {
                return this._idMunicipioFim;
            }
            set
            {
                if (this._idMunicipioFim != value)
                {
                    this._idMunicipioFim = value;
                    this.SendPropertyChanged("IdMunicipioFim");
                }
            }
        }

        [Column]
        public int IdNaturezaOperacao
        {
            get
            {
                return this._idNaturezaOperacao;
            }
            set
            {
                if (this._idNaturezaOperacao != value)
                {
                    this._idNaturezaOperacao = value;
                    this.SendPropertyChanged("IdNaturezaOperacao");
                }
            }
        }

        [Column]
        public int IdCfop
        {
            get
            {
                return this._idCfop;
            }
            set
            {
                if (this._idCfop != value)
                {
                    this._idCfop = value;
                    this.SendPropertyChanged("IdCfop");
                }
            }
        }

        [Column]
        public string SerieDoCTe
        {
            get
            {
                return this._serieDoCTe;
            }
            set
            {
                // String != compares contents, so an equal string from another instance raises
                // nothing. Null and an empty string count as different, so replacing null with ""
                // raises the change.
                if (this._serieDoCTe != value)
                {
                    this._serieDoCTe = value;
                    this.SendPropertyChanged("SerieDoCTe");
                }
            }
        }

        /// <summary>
        /// Kept as a string, so comparison is textual: "001" and "1" differ, and assigning "1" over
        /// "001" raises the change.
        /// </summary>
        [Column]
        public string NumeroDoCTe
        {
            get
            {
                return this._numeroDoCTe;
            }
            set
            {
                if (this._numeroDoCTe != value)
                {
                    this._numeroDoCTe = value;
                    this.SendPropertyChanged("NumeroDoCTe");
                }
            }
        }

        [Column]
        public string CodigoDoCTe
        {
            get
            {
                return this._codigoDoCTe;
            }
            set
            {
                if (this._codigoDoCTe != value)
                {
                    this._codigoDoCTe = value;
                    this.SendPropertyChanged("CodigoDoCTe");
                }
            }
        }

        /// <summary>
        /// Stored as given; this class neither computes nor checks it against the other key fields.
        /// </summary>
        [Column]
        public string DigitoVerificadorDoCTe
        {
            get
            {
                return this._digitoVerificadorDoCTe;
            }
            set
            {
                if (this._digitoVerificadorDoCTe != value)
                {
                    this._digitoVerificadorDoCTe = value;
                    this.SendPropertyChanged("DigitoVerificadorDoCTe");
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
                // DateTime != compares ticks only, so a value that differs from the stored one
                // only in Kind is neither stored nor raised.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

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
        /// Any int is accepted; this class enforces no range of codes for this property,
        /// TipoDeServico or Modal.
        /// </summary>
        [Column]
        public int TipoDeCTe
        {
            get
            {
                return this._tipoDeCTe;
            }
            set
            {
                if (this._tipoDeCTe != value)
                {
                    this._tipoDeCTe = value;
                    this.SendPropertyChanged("TipoDeCTe");
                }
            }
        }

        [Column]
        public int TipoDeServico
        {
            get
            {
                return this._tipoDeServico;
            }
            set
            {
                if (this._tipoDeServico != value)
                {
                    this._tipoDeServico = value;
                    this.SendPropertyChanged("TipoDeServico");
                }
            }
        }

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
        public string ProdutoPredominante
        {
            get
            {
                return this._produtoPredominante;
            }
            set
            {
                if (this._produtoPredominante != value)
                {
                    this._produtoPredominante = value;
                    this.SendPropertyChanged("ProdutoPredominante");
                }
            }
        }

        [Column]
        public decimal ValorTotalDaCarga
        {
            get
            {
                return this._valorTotalDaCarga;
            }
            set
            {
                // Decimal != compares numeric value, not scale. Assigning 100.00m over 100m counts
                // as equal, so the stored value keeps its old scale and nothing is raised.
                if (this._valorTotalDaCarga != value)
                {
                    this._valorTotalDaCarga = value;
                    this.SendPropertyChanged("ValorTotalDaCarga");
                }
            }
        }

        [Column]
        public decimal ValorTotalPrestacaoServico
        {
            get
            {
                return this._valorTotalPrestacaoServico;
            }
            set
            {
                if (this._valorTotalPrestacaoServico != value)
                {
                    this._valorTotalPrestacaoServico = value;
                    this.SendPropertyChanged("ValorTotalPrestacaoServico");
                }
            }
        }

        /// <summary>
        /// Stored as given; it is not computed from ValorTotalPrestacaoServico or ValorTotalDaCarga
        /// here.
        /// </summary>
        [Column]
        public decimal ValorAReceber
        {
            get
            {
                return this._valorAReceber;
            }
            set
            {
                if (this._valorAReceber != value)
                {
                    this._valorAReceber = value;
                    this.SendPropertyChanged("ValorAReceber");
                }
            }
        }

        [Column]
        public string CstIcms
        {
            get
            {
                return this._cstIcms;
            }
            set
            {
                if (this._cstIcms != value)
                {
                    this._cstIcms = value;
                    this.SendPropertyChanged("CstIcms");
                }
            }
        }

        /// <summary>
        /// Base, rate and tax amount are three independent columns. With ValorBcIcms 1000 and
        /// AliquotaIcms 12, ValorIcms keeps whatever was last assigned, since nothing here
        /// multiplies them.
        /// </summary>
        [Column]
        public decimal ValorBcIcms
        {
            get
            {
                return this._valorBcIcms;
            }
            set
            {
                if (this._valorBcIcms != value)
                {
                    this._valorBcIcms = value;
                    this.SendPropertyChanged("ValorBcIcms");
                }
            }
        }

        [Column]
        public decimal AliquotaIcms
        {
            get
            {
                return this._aliquotaIcms;
            }
            set
            {
                if (this._aliquotaIcms != value)
                {
                    this._aliquotaIcms = value;
                    this.SendPropertyChanged("AliquotaIcms");
                }
            }
        }

        [Column]
        public decimal ValorIcms
        {
            get
            {
                return this._valorIcms;
            }
            set
            {
                if (this._valorIcms != value)
                {
                    this._valorIcms = value;
                    this.SendPropertyChanged("ValorIcms");
                }
            }
        }

        /// <summary>
        /// The status text is independent of IsEncerrado and IsCancelado, and nothing in this class
        /// keeps them consistent.
        /// </summary>
        [Column]
        public string SituacaoCTe
        {
            get
            {
                return this._situacaoCTe;
            }
            set
            {
                if (this._situacaoCTe != value)
                {
                    this._situacaoCTe = value;
                    this.SendPropertyChanged("SituacaoCTe");
                }
            }
        }

        /// <summary>
        /// NumeroReciboSefaz, ChaveDeAcesso and NumeroProtocoloAutorizacao may each be null;
        /// nothing here requires one before another.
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
                if (this._numeroProtocoloAutorizacao != value)
                {
                    this._numeroProtocoloAutorizacao = value;
                    this.SendPropertyChanged("NumeroProtocoloAutorizacao");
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
                if (this._infoComplementaresContribuinte != value)
                {
                    this._infoComplementaresContribuinte = value;
                    this.SendPropertyChanged("InfoComplementaresContribuinte");
                }
            }
        }

        /// <summary>
        /// Holds the XML as a single string, and each assignment compares the whole text with the
        /// stored one before deciding whether to raise the change.
        /// </summary>
        [Column]
        public string ArquivoXml
        {
            get
            {
                return this._arquivoXml;
            }
            set
            {
                if (this._arquivoXml != value)
                {
                    this._arquivoXml = value;
                    this.SendPropertyChanged("ArquivoXml");
                }
            }
        }

        /// <summary>
        /// Both flags start false and are independent; setting IsEncerrado does not touch
        /// IsCancelado.
        /// </summary>
        [Column]
        public bool IsEncerrado
        {
            get
            {
                return this._isEncerrado;
            }
            set
            {
                if (this._isEncerrado != value)
                {
                    this._isEncerrado = value;
                    this.SendPropertyChanged("IsEncerrado");
                }
            }
        }

        [Column]
        public bool IsCancelado
        {
            get
            {
                return this._isCancelado;
            }
            set
            {
                if (this._isCancelado != value)
                {
                    this._isCancelado = value;
                    this.SendPropertyChanged("IsCancelado");
                }
            }
        }
    }
}
