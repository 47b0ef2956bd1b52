/*
 * Maps one ItemDeImobilizado row for LINQ to SQL: a database-generated Id, a TimeStamp row
 * version, and a long run of plain columns for codes, descriptions, dates, amounts, the
 * Depreciacao settings, and the NotaFiscal numbers and series for entry and exit. Every property
 * has the same shape. The setter compares the incoming value with its backing field using that
 * type's own equality, assigns it, then calls SendPropertyChanged with the property's name. No
 * Column names a Storage field, so LINQ to SQL reads and writes through these properties and
 * loading a row runs the setters. Nothing here validates values, derives one from another or
 * cross-checks them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeImobilizado table (fixed assets: machines, vehicles, buildings and their components). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeImobilizado")]
    public class ItemDeImobilizadoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows. LINQ to SQL and callers reach them only
        /// through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCategoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDeFrota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _marca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modelo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDeSerie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chassi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _anoDeFabricacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeAquisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDaReforma;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _localizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDeAquisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAtual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _consomeCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDeTrabalho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeUso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _potencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _capacidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _renavam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _adquirido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpfCnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorDeMercado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _frequenciaDeDepreciacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _vidaUtil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _taxaDeValorResidual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabilDepreciacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCustoDepreciacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _relacaoDePosse;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroParcelasCiap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _funcao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeNotaFiscalDeFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoDetalhada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _codigoNuntec;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeContratacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idProprietario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroNotaFiscalDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscalDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroNotaFiscalDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscalDeSaida;

        /// <summary>
        /// The database assigns this key on insert. LINQ to SQL omits it from the insert statement
        /// and writes the generated value back through this setter, so a new entity reads 0 until
        /// then unless it is set.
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
        /// As the row version, this value is compared in the WHERE clause of updates and deletes
        /// and refreshed after each. If the row was edited elsewhere after loading, the submit
        /// fails with a change conflict instead of overwriting that edit.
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
                // object.Equals on arrays compares references. The fresh array LINQ to SQL loads
                // after a submit therefore raises the change even when its bytes match the old
                // ones.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This is nullable, so an item can exist without a value here. Nothing in this class
        /// compares it with Id or checks that a row with that id exists.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemPrincipal
        {
            get
            {
                return this._idItemPrincipal;
            }
            set
            {
                // The comparison is lifted: moving from null to 12 or from 12 to null is a change,
                // and null to null is not.
                if (this._idItemPrincipal != value)
                {
                    this._idItemPrincipal = value;
                    this.SendPropertyChanged("IdItemPrincipal");
                }
            }
        }

        /// <summary>
        /// This is non-nullable. A new entity holds 0 here until it is set, and 0 is what gets
        /// written if it is never assigned.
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
        /// Like IdEmpresa, this is a plain integer with no declared association, so the related row
        /// is reached only by queries that join on this value.
        /// </summary>
        [Column]
        public int IdCategoria
        {
            get
            {
                return this._idCategoria;
            }
            set
            {
                if (this._idCategoria != value)
                {
                    this._idCategoria = value;
                    this.SendPropertyChanged("IdCategoria");
                }
            }
        }

        /// <summary>
        /// Codigo and CodigoDeFrota are separate columns. Setting one never changes the other, and
        /// no uniqueness is checked in this class.
        /// </summary>
        [Column]
        public string Codigo
        {
            get
            {
                return this._codigo;
            }
            set
            {
                // String inequality is ordinal: "A1" to "a1" is a change, another instance with
                // the same text is not, and null differs from an empty string.
                if (this._codigo != value)
                {
                    this._codigo = value;
                    this.SendPropertyChanged("Codigo");
                }
            }
        }

        [Column]
        public string CodigoDeFrota
        {
            get
            {
                return this._codigoDeFrota;
            }
            set
            {
                if (this._codigoDeFrota != value)
                {
                    this._codigoDeFrota = value;
                    this.SendPropertyChanged("CodigoDeFrota");
                }
            }
        }

        /// <summary>
        /// Descricao and DescricaoDetalhada are independent, and neither is filled from the other.
        /// </summary>
        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Marca, Modelo, NumeroDeSerie and Chassi are free text to this class. They are stored
        /// without trimming or format checks, so " X" and "X" are different values and each raises
        /// a change.
        /// </summary>
        [Column]
        public string Marca
        {
            get
            {
                return this._marca;
            }
            set
            {
                if (this._marca != value)
                {
                    this._marca = value;
                    this.SendPropertyChanged("Marca");
                }
            }
        }

        [Column]
        public string Modelo
        {
            get
            {
                return this._modelo;
            }
            set
            {
                if (this._modelo != value)
                {
                    this._modelo = value;
                    this.SendPropertyChanged("Modelo");
                }
            }
        }

        [Column]
        public string NumeroDeSerie
        {
            get
            {
                return this._numeroDeSerie;
            }
            set
            {
                if (this._numeroDeSerie != value)
                {
                    this._numeroDeSerie = value;
                    this.SendPropertyChanged("NumeroDeSerie");
                }
            }
        }

        [Column]
        public string Chassi
        {
            get
            {
                return this._chassi;
            }
            set
            {
                if (this._chassi != value)
                {
                    this._chassi = value;
                    this.SendPropertyChanged("Chassi");
                }
            }
        }

        /// <summary>
        /// This is an int with no range check. A new entity writes 0 unless a value is set.
        /// </summary>
        [Column]
        public int AnoDeFabricacao
        {
            get
            {
                return this._anoDeFabricacao;
            }
            set
            {
                if (this._anoDeFabricacao != value)
                {
                    this._anoDeFabricacao = value;
                    this.SendPropertyChanged("AnoDeFabricacao");
                }
            }
        }

        /// <summary>
        /// This is a non-nullable DateTime, so a new entity holds DateTime.MinValue here until it
        /// is assigned, and that value is what gets written if it is never set.
        /// </summary>
        [Column]
        public System.DateTime DataDeAquisicao
        {
            get
            {
                return this._dataDeAquisicao;
            }
            set
            {
                // DateTime equality compares ticks only. A value that differs just in Kind is not
                // stored, while the same date at another time of day is a change.
                if (this._dataDeAquisicao != value)
                {
                    this._dataDeAquisicao = value;
                    this.SendPropertyChanged("DataDeAquisicao");
                }
            }
        }

        /// <summary>
        /// This is a nullable date. Null means no value and is written as NULL; the comparison is
        /// lifted, so going from null to any date is a change.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDaReforma
        {
            get
            {
                return this._dataDaReforma;
            }
            set
            {
                if (this._dataDaReforma != value)
                {
                    this._dataDaReforma = value;
                    this.SendPropertyChanged("DataDaReforma");
                }
            }
        }

        /// <summary>
        /// The type requires this value, unlike IdContaContabilDepreciacao, which may be null. The
        /// two are set independently, and neither is copied from the other.
        /// </summary>
        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        /// <summary>
        /// IdUnidadeDeMedida is a required int and Quantidade is a decimal. The unit is not applied
        /// to the quantity here; both are stored as given.
        /// </summary>
        [Column]
        public int IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale. With 1.5 stored, assigning 1.50 compares equal, so the
        /// field keeps 1.5 and nothing is raised.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// Localizacao is free text and separate from the IdUnidadeDeNegocio and IdFazenda ids
        /// below. Nothing here keeps them consistent with each other.
        /// </summary>
        [Column]
        public string Localizacao
        {
            get
            {
                return this._localizacao;
            }
            set
            {
                if (this._localizacao != value)
                {
                    this._localizacao = value;
                    this.SendPropertyChanged("Localizacao");
                }
            }
        }

        /// <summary>
        /// This and IdFazenda are both nullable, so an item may have either one, both or neither.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }

        /// <summary>
        /// ValorDeAquisicao and ValorAtual are independent columns. Setting one leaves the other as
        /// it was, and no depreciation is computed in this class.
        /// </summary>
        [Column]
        public decimal ValorDeAquisicao
        {
            get
            {
                return this._valorDeAquisicao;
            }
            set
            {
                if (this._valorDeAquisicao != value)
                {
                    this._valorDeAquisicao = value;
                    this.SendPropertyChanged("ValorDeAquisicao");
                }
            }
        }

        /// <summary>
        /// This class keeps no history: once a new ValorAtual is assigned, the previous amount is
        /// replaced.
        /// </summary>
        [Column]
        public decimal ValorAtual
        {
            get
            {
                return this._valorAtual;
            }
            set
            {
                if (this._valorAtual != value)
                {
                    this._valorAtual = value;
                    this.SendPropertyChanged("ValorAtual");
                }
            }
        }

        /// <summary>
        /// A new entity has Ativo false until it is set, and false is what gets written if it is
        /// never assigned.
        /// </summary>
        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        /// <summary>
        /// As far as this class goes, Observacoes may be null or text of any length; the class sets
        /// no length limit.
        /// </summary>
        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        /// <summary>
        /// This has the same default as Ativo: false on a new entity unless it is set.
        /// </summary>
        [Column]
        public bool ConsomeCombustivel
        {
            get
            {
                return this._consomeCombustivel;
            }
            set
            {
                if (this._consomeCombustivel != value)
                {
                    this._consomeCombustivel = value;
                    this.SendPropertyChanged("ConsomeCombustivel");
                }
            }
        }

        /// <summary>
        /// UnidadeDeTrabalho and TipoDeUso are strings, so any text is accepted. No set of allowed
        /// values is enforced here.
        /// </summary>
        [Column]
        public string UnidadeDeTrabalho
        {
            get
            {
                return this._unidadeDeTrabalho;
            }
            set
            {
                if (this._unidadeDeTrabalho != value)
                {
                    this._unidadeDeTrabalho = value;
                    this.SendPropertyChanged("UnidadeDeTrabalho");
                }
            }
        }

        [Column]
        public string TipoDeUso
        {
            get
            {
                return this._tipoDeUso;
            }
            set
            {
                if (this._tipoDeUso != value)
                {
                    this._tipoDeUso = value;
                    this.SendPropertyChanged("TipoDeUso");
                }
            }
        }

        /// <summary>
        /// This is a nullable int, so fractional values cannot be held, and null is distinct from 0
        /// both in the setter and in the column.
        /// </summary>
        [Column]
        public System.Nullable<int> Potencia
        {
            get
            {
                return this._potencia;
            }
            set
            {
                if (this._potencia != value)
                {
                    this._potencia = value;
                    this.SendPropertyChanged("Potencia");
                }
            }
        }

        /// <summary>
        /// Capacidade is text rather than a number, so it is compared and stored as written,
        /// whatever characters it contains.
        /// </summary>
        [Column]
        public string Capacidade
        {
            get
            {
                return this._capacidade;
            }
            set
            {
                if (this._capacidade != value)
                {
                    this._capacidade = value;
                    this.SendPropertyChanged("Capacidade");
                }
            }
        }

        /// <summary>
        /// Cor is free text. The setter raises a change for any difference in characters, including
        /// case alone.
        /// </summary>
        [Column]
        public string Cor
        {
            get
            {
                return this._cor;
            }
            set
            {
                if (this._cor != value)
                {
                    this._cor = value;
                    this.SendPropertyChanged("Cor");
                }
            }
        }

        /// <summary>
        /// Placa, Renavam and CpfCnpj are stored exactly as given, with no format or check-digit
        /// validation in this class.
        /// </summary>
        [Column]
        public string Placa
        {
            get
            {
                return this._placa;
            }
            set
            {
                if (this._placa != value)
                {
                    this._placa = value;
                    this.SendPropertyChanged("Placa");
                }
            }
        }

        [Column]
        public string Renavam
        {
            get
            {
                return this._renavam;
            }
            set
            {
                if (this._renavam != value)
                {
                    this._renavam = value;
                    this.SendPropertyChanged("Renavam");
                }
            }
        }

        /// <summary>
        /// Adquirido is a string, not a flag, so any text is accepted.
        /// </summary>
        [Column]
        public string Adquirido
        {
            get
            {
                return this._adquirido;
            }
            set
            {
                if (this._adquirido != value)
                {
                    this._adquirido = value;
                    this.SendPropertyChanged("Adquirido");
                }
            }
        }

        [Column]
        public string CpfCnpj
        {
            get
            {
                return this._cpfCnpj;
            }
            set
            {
                if (this._cpfCnpj != value)
                {
                    this._cpfCnpj = value;
                    this.SendPropertyChanged("CpfCnpj");
                }
            }
        }

        /// <summary>
        /// This is a nullable decimal. Going from null to 0 is a change, while equal values of
        /// different scale, such as 100 and 100.00, are not.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorDeMercado
        {
            get
            {
                return this._valorDeMercado;
            }
            set
            {
                if (this._valorDeMercado != value)
                {
                    this._valorDeMercado = value;
                    this.SendPropertyChanged("ValorDeMercado");
                }
            }
        }

        /// <summary>
        /// FrequenciaDeDepreciacao, VidaUtil and TaxaDeValorResidual are stored separately and are
        /// not checked against one another here.
        /// </summary>
        [Column]
        public string FrequenciaDeDepreciacao
        {
            get
            {
                return this._frequenciaDeDepreciacao;
            }
            set
            {
                if (this._frequenciaDeDepreciacao != value)
                {
                    this._frequenciaDeDepreciacao = value;
                    this.SendPropertyChanged("FrequenciaDeDepreciacao");
                }
            }
        }

        /// <summary>
        /// This is nullable with no range check, so a negative or zero value is stored as given,
        /// and null stays distinct from 0.
        /// </summary>
        [Column]
        public System.Nullable<int> VidaUtil
        {
            get
            {
                return this._vidaUtil;
            }
            set
            {
                if (this._vidaUtil != value)
                {
                    this._vidaUtil = value;
                    this.SendPropertyChanged("VidaUtil");
                }
            }
        }

        /// <summary>
        /// This is a nullable decimal with no range check; nothing here limits it to any interval.
        /// </summary>
        [Column]
        public System.Nullable<decimal> TaxaDeValorResidual
        {
            get
            {
                return this._taxaDeValorResidual;
            }
            set
            {
                if (this._taxaDeValorResidual != value)
                {
                    this._taxaDeValorResidual = value;
                    this.SendPropertyChanged("TaxaDeValorResidual");
                }
            }
        }

        /// <summary>
        /// This and IdCentroDeCustoDepreciacao are nullable ids with no declared association. A
        /// null is written as NULL, not 0.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaContabilDepreciacao
        {
            get
            {
                return this._idContaContabilDepreciacao;
            }
            set
            {
                if (this._idContaContabilDepreciacao != value)
                {
                    this._idContaContabilDepreciacao = value;
                    this.SendPropertyChanged("IdContaContabilDepreciacao");
                }
            }
        }

        /// <summary>
        /// This is paired with IdContaContabilDepreciacao but set separately, so one may be null
        /// while the other holds a value.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCentroDeCustoDepreciacao
        {
            get
            {
                return this._idCentroDeCustoDepreciacao;
            }
            set
            {
                if (this._idCentroDeCustoDepreciacao != value)
                {
                    this._idCentroDeCustoDepreciacao = value;
                    this.SendPropertyChanged("IdCentroDeCustoDepreciacao");
                }
            }
        }

        /// <summary>
        /// RelacaoDePosse is a plain string, and no allowed values are enforced in this class.
        /// </summary>
        [Column]
        public string RelacaoDePosse
        {
            get
            {
                return this._relacaoDePosse;
            }
            set
            {
                if (this._relacaoDePosse != value)
                {
                    this._relacaoDePosse = value;
                    this.SendPropertyChanged("RelacaoDePosse");
                }
            }
        }

        /// <summary>
        /// This is a nullable count with no range check. Null and 0 are different values to both
        /// the setter and the column.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroParcelasCiap
        {
            get
            {
                return this._numeroParcelasCiap;
            }
            set
            {
                if (this._numeroParcelasCiap != value)
                {
                    this._numeroParcelasCiap = value;
                    this.SendPropertyChanged("NumeroParcelasCiap");
                }
            }
        }

        /// <summary>
        /// This is a nullable id with no declared association. Assigning the same id again raises
        /// nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> IdInscricaoEstadual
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
        /// Funcao is free text compared ordinally, so a difference in case alone counts as a
        /// change.
        /// </summary>
        [Column]
        public string Funcao
        {
            get
            {
                return this._funcao;
            }
            set
            {
                if (this._funcao != value)
                {
                    this._funcao = value;
                    this.SendPropertyChanged("Funcao");
                }
            }
        }

        /// <summary>
        /// This is a nullable link with no declared association. Nothing here checks that the
        /// referenced row exists or that no other item uses it.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeNotaFiscalDeFornecedor
        {
            get
            {
                return this._idItemDeNotaFiscalDeFornecedor;
            }
            set
            {
                if (this._idItemDeNotaFiscalDeFornecedor != value)
                {
                    this._idItemDeNotaFiscalDeFornecedor = value;
                    this.SendPropertyChanged("IdItemDeNotaFiscalDeFornecedor");
                }
            }
        }

        /// <summary>
        /// DescricaoDetalhada is set independently of Descricao, so one may be empty or null while
        /// the other is filled.
        /// </summary>
        [Column]
        public string DescricaoDetalhada
        {
            get
            {
                return this._descricaoDetalhada;
            }
            set
            {
                if (this._descricaoDetalhada != value)
                {
                    this._descricaoDetalhada = value;
                    this.SendPropertyChanged("DescricaoDetalhada");
                }
            }
        }

        /// <summary>
        /// This is a nullable int, so leading zeros are not kept, letters cannot be held, and null
        /// is distinct from 0.
        /// </summary>
        [Column]
        public System.Nullable<int> CodigoNuntec
        {
            get
            {
                return this._codigoNuntec;
            }
            set
            {
                if (this._codigoNuntec != value)
                {
                    this._codigoNuntec = value;
                    this.SendPropertyChanged("CodigoNuntec");
                }
            }
        }

        /// <summary>
        /// TipoDeContratacao is an open string, so no list of accepted values is enforced.
        /// </summary>
        [Column]
        public string TipoDeContratacao
        {
            get
            {
                return this._tipoDeContratacao;
            }
            set
            {
                if (this._tipoDeContratacao != value)
                {
                    this._tipoDeContratacao = value;
                    this.SendPropertyChanged("TipoDeContratacao");
                }
            }
        }

        /// <summary>
        /// IdProprietario is optional, and a null here is written as NULL. The class does not tie
        /// it to CpfCnpj or to any other column.
        /// </summary>
        [Column]
        public System.Nullable<int> IdProprietario
        {
            get
            {
                return this._idProprietario;
            }
            set
            {
                if (this._idProprietario != value)
                {
                    this._idProprietario = value;
                    this.SendPropertyChanged("IdProprietario");
                }
            }
        }

        /// <summary>
        /// DataDeEntrada and DataDeSaida are independent nullable dates. Nothing here orders them,
        /// so a DataDeSaida earlier than DataDeEntrada is accepted.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDeEntrada
        {
            get
            {
                return this._dataDeEntrada;
            }
            set
            {
                // The comparison on DateTime? is lifted: null to a date is a change, but two dates
                // with equal ticks and a different Kind are not.
                if (this._dataDeEntrada != value)
                {
                    this._dataDeEntrada = value;
                    this.SendPropertyChanged("DataDeEntrada");
                }
            }
        }

        /// <summary>
        /// The number is an int, so leading zeros are not kept, while the series beside it is a
        /// string stored as written. Setting one leaves the other unchanged.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroNotaFiscalDeEntrada
        {
            get
            {
                return this._numeroNotaFiscalDeEntrada;
            }
            set
            {
                if (this._numeroNotaFiscalDeEntrada != value)
                {
                    this._numeroNotaFiscalDeEntrada = value;
                    this.SendPropertyChanged("NumeroNotaFiscalDeEntrada");
                }
            }
        }

        /// <summary>
        /// The series is stored as written, with no padding or trimming, so "1" and "001" are
        /// different series.
        /// </summary>
        [Column]
        public string SerieNotaFiscalDeEntrada
        {
            get
            {
                return this._serieNotaFiscalDeEntrada;
            }
            set
            {
                if (this._serieNotaFiscalDeEntrada != value)
                {
                    this._serieNotaFiscalDeEntrada = value;
                    this.SendPropertyChanged("SerieNotaFiscalDeEntrada");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeSaida
        {
            get
            {
                return this._dataDeSaida;
            }
            set
            {
                // The same rules apply as for DataDeEntrada: ticks are compared, Kind is ignored,
                // and null is distinct from any date.
                if (this._dataDeSaida != value)
                {
                    this._dataDeSaida = value;
                    this.SendPropertyChanged("DataDeSaida");
                }
            }
        }

        /// <summary>
        /// As with the entry pair, the number and SerieNotaFiscalDeSaida are separate columns, so a
        /// null number with a series set, or the reverse, is accepted.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroNotaFiscalDeSaida
        {
            get
            {
                return this._numeroNotaFiscalDeSaida;
            }
            set
            {
                if (this._numeroNotaFiscalDeSaida != value)
                {
                    this._numeroNotaFiscalDeSaida = value;
                    this.SendPropertyChanged("NumeroNotaFiscalDeSaida");
                }
            }
        }

        [Column]
        public string SerieNotaFiscalDeSaida
        {
            get
            {
                return this._serieNotaFiscalDeSaida;
            }
            set
            {
                // The string comparison is ordinal, so "1" and " 1" are different; a stray space
                // is stored and raised as a change.
                if (this._serieNotaFiscalDeSaida != value)
                {
                    // The field is assigned before SendPropertyChanged, so reading the property
                    // from within that call returns the new value.
                    this._serieNotaFiscalDeSaida = value;
                    // The name passed is a plain string. Renaming the property without changing it
                    // leaves the two out of step.
                    this.SendPropertyChanged("SerieNotaFiscalDeSaida");
                }
            }
        }
    }
}
