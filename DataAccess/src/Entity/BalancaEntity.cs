/*
 * Gives LINQ to SQL a typed row for a weighing scale, binding the class and its properties to the
 * Balanca table's columns through mapping attributes, each value kept in a private field hidden
 * from the debugger. Id and TimeStamp override BasicEntity members so base-type code reaches the
 * key and row version. The serial-line settings, the network address and the reading pattern are
 * held as strings or nullable numbers and are not checked or parsed here, so whatever opens the
 * connection has to interpret them. The lock holder and lock time are two separate nullable
 * columns.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Balanca table: a weighing scale of a company, how it is reached (serial port or network) and read, and who holds it locked. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Balanca")]
    public class BalancaEntity : BasicEntity
    {
        /// <summary>
        /// Never hides the backing field from the debugger's variable windows, so only the property
        /// is shown when inspecting an instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prefixo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _porta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _taxaDeTransmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bitsDeDados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _paridade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bitsDeParada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _controleDeFluxo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _comunicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoIP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDaPorta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _padraoDeLeitura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioBloqueador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDoBloqueio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idBalancaAuxiliar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _coeficienteDeCorrecao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _layoutTicket;

        /// <summary>
        /// Generated by the database on insert and copied back after SubmitChanges; reads 0 on a
        /// new instance.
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
                    // The literal must equal the property name; renaming the property without
                    // changing it would report a name that matches no property.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Row version: LINQ to SQL compares it on update and delete and refreshes it after each
        /// write, so a save made with a stale value ends in a change conflict instead of
        /// overwriting the newer row.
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
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// No Name is given, so the column is the one named like the property; renaming the
        /// property retargets the mapping.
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
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String != compares content, so reassigning equal text raises nothing; null and
                // "" count as different.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Prefixo
        {
            get
            {
                return this._prefixo;
            }
            set
            {
                if (this._prefixo != value)
                {
                    this._prefixo = value;
                    this.SendPropertyChanged("Prefixo");
                }
            }
        }

        /// <summary>
        /// false in a new instance, so a scale inserted without setting it is stored with Ativa
        /// false.
        /// </summary>
        [Column]
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }

        /// <summary>
        /// Like the other serial settings this is a string: a TaxaDeTransmissao of "9600" is stored
        /// as that text, with no conversion to a number or check of the value in this class.
        /// </summary>
        [Column]
        public string Porta
        {
            get
            {
                return this._porta;
            }
            set
            {
                if (this._porta != value)
                {
                    this._porta = value;
                    this.SendPropertyChanged("Porta");
                }
            }
        }

        [Column]
        public string TaxaDeTransmissao
        {
            get
            {
                return this._taxaDeTransmissao;
            }
            set
            {
                if (this._taxaDeTransmissao != value)
                {
                    this._taxaDeTransmissao = value;
                    this.SendPropertyChanged("TaxaDeTransmissao");
                }
            }
        }

        [Column]
        public string BitsDeDados
        {
            get
            {
                return this._bitsDeDados;
            }
            set
            {
                if (this._bitsDeDados != value)
                {
                    this._bitsDeDados = value;
                    this.SendPropertyChanged("BitsDeDados");
                }
            }
        }

        [Column]
        public string Paridade
        {
            get
            {
                return this._paridade;
            }
            set
            {
                if (this._paridade != value)
                {
                    this._paridade = value;
                    this.SendPropertyChanged("Paridade");
                }
            }
        }

        [Column]
        public string BitsDeParada
        {
            get
            {
                return this._bitsDeParada;
            }
            set
            {
                if (this._bitsDeParada != value)
                {
                    this._bitsDeParada = value;
                    this.SendPropertyChanged("BitsDeParada");
                }
            }
        }

        [Column]
        public string ControleDeFluxo
        {
            get
            {
                return this._controleDeFluxo;
            }
            set
            {
                if (this._controleDeFluxo != value)
                {
                    this._controleDeFluxo = value;
                    this.SendPropertyChanged("ControleDeFluxo");
                }
            }
        }

        /// <summary>
        /// Free string; nothing here ties a given value to which of the serial fields, or
        /// EnderecoIP and NumeroDaPorta, must be filled.
        /// </summary>
        [Column]
        public string Comunicacao
        {
            get
            {
                return this._comunicacao;
            }
            set
            {
                if (this._comunicacao != value)
                {
                    this._comunicacao = value;
                    this.SendPropertyChanged("Comunicacao");
                }
            }
        }

        /// <summary>
        /// Stored as a plain string; no address format is checked here.
        /// </summary>
        [Column]
        public string EnderecoIP
        {
            get
            {
                return this._enderecoIP;
            }
            set
            {
                if (this._enderecoIP != value)
                {
                    this._enderecoIP = value;
                    this.SendPropertyChanged("EnderecoIP");
                }
            }
        }

        /// <summary>
        /// Nullable, so a scale can be saved with no network port; the setter sees null and any
        /// number as different, and null and null as equal.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroDaPorta
        {
            get
            {
                return this._numeroDaPorta;
            }
            set
            {
                if (this._numeroDaPorta != value)
                {
                    this._numeroDaPorta = value;
                    this.SendPropertyChanged("NumeroDaPorta");
                }
            }
        }

        /// <summary>
        /// Kept as text; this class neither parses nor validates the pattern.
        /// </summary>
        [Column]
        public string PadraoDeLeitura
        {
            get
            {
                return this._padraoDeLeitura;
            }
            set
            {
                if (this._padraoDeLeitura != value)
                {
                    this._padraoDeLeitura = value;
                    this.SendPropertyChanged("PadraoDeLeitura");
                }
            }
        }

        /// <summary>
        /// Set independently of DataEHoraDoBloqueio; clearing one leaves the other as it was, so
        /// releasing a lock through this class means setting both to null.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUsuarioBloqueador
        {
            get
            {
                return this._idUsuarioBloqueador;
            }
            set
            {
                if (this._idUsuarioBloqueador != value)
                {
                    this._idUsuarioBloqueador = value;
                    this.SendPropertyChanged("IdUsuarioBloqueador");
                }
            }
        }

        /// <summary>
        /// Lifted != on Nullable&lt;DateTime&gt;: null to a time, or a time back to null, raises
        /// the change; null to null does not.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataEHoraDoBloqueio
        {
            get
            {
                return this._dataEHoraDoBloqueio;
            }
            set
            {
                if (this._dataEHoraDoBloqueio != value)
                {
                    this._dataEHoraDoBloqueio = value;
                    this.SendPropertyChanged("DataEHoraDoBloqueio");
                }
            }
        }

        /// <summary>
        /// May be null; when set it is a bare int, not looked up or checked against other rows by
        /// this class.
        /// </summary>
        [Column]
        public System.Nullable<int> IdBalancaAuxiliar
        {
            get
            {
                return this._idBalancaAuxiliar;
            }
            set
            {
                if (this._idBalancaAuxiliar != value)
                {
                    this._idBalancaAuxiliar = value;
                    this.SendPropertyChanged("IdBalancaAuxiliar");
                }
            }
        }

        /// <summary>
        /// An int, so a fractional correction cannot be held here; a new instance starts at 0.
        /// </summary>
        [Column]
        public int CoeficienteDeCorrecao
        {
            get
            {
                return this._coeficienteDeCorrecao;
            }
            set
            {
                if (this._coeficienteDeCorrecao != value)
                {
                    this._coeficienteDeCorrecao = value;
                    this.SendPropertyChanged("CoeficienteDeCorrecao");
                }
            }
        }

        /// <summary>
        /// Free text stored as given; no layout parsing happens in this class.
        /// </summary>
        [Column]
        public string LayoutTicket
        {
            get
            {
                return this._layoutTicket;
            }
            set
            {
                if (this._layoutTicket != value)
                {
                    this._layoutTicket = value;
                    this.SendPropertyChanged("LayoutTicket");
                }
            }
        }
    }
}
