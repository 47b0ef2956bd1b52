/*
 * Maps one row of the NotaFiscalDeCompra table for LINQ to SQL. It pairs a generated key and row
 * version with the invoice's links, dates, number and series, amounts, descriptive text and
 * optional file links. Every setter stores the value and calls the inherited SendPropertyChanged
 * only on a real difference, using != for non-nullable value types and object.Equals for nullable
 * values and strings. Both styles give the same results for these types, so assigning the current
 * value never raises anything. No column has a Storage field, so LINQ to SQL loads rows and writes
 * back generated values through these setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaFiscalDeCompra table: a supplier invoice. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaFiscalDeCompra")]
    public class NotaFiscalDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger. Nullable ones start as null, and
        /// non-nullable ones start at 0 or DateTime.MinValue until assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idNotaDeDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime? _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _informacoesComplementares;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosProdutos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _naturezaDaOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglaDoEstadoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglaDoEstadoDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorImpostosARecuperar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tag1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDasRetencoesPersistidas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoPdf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoRSE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDocumentoFiscalIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _modalidadeFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idRemetente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime? _dataDoPrimeiroVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idNotaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _situacaoDeCompraSemOrdem;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back through this
        /// setter, raising the change for Id.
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
        /// LINQ to SQL uses this row version to detect that another writer changed the row, failing
        /// an update or delete with a change conflict. It refreshes the value after insert and
        /// update.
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
        /// A null value leaves the link unset and is stored as NULL.
        /// </summary>
        [Column]
        public int? IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // object.Equals boxes both sides. Null with null is equal, 3 with 3 compares as
                // boxed ints and is equal, and null with 3 differs, which matches what != would
                // give.
                if (!object.Equals(this._idEmpresa, value))
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int? IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                if (!object.Equals(this._idInscricaoEstadual, value))
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        /// <summary>
        /// Unlike the nullable links around it, this is a required int key. It defaults to 0, and
        /// nothing here checks it.
        /// </summary>
        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        /// <summary>
        /// This optional key has no association mapping, so no related object is loaded with it.
        /// </summary>
        [Column]
        public int? IdNotaDeDebito
        {
            get
            {
                return this._idNotaDeDebito;
            }
            set
            {
                // object.Equals(null, null) is true, so clearing a link that is already empty
                // raises nothing.
                if (!object.Equals(this._idNotaDeDebito, value))
                {
                    this._idNotaDeDebito = value;
                    this.SendPropertyChanged("IdNotaDeDebito");
                }
            }
        }

        /// <summary>
        /// Assigning 7 over null raises IdUnidadeDeNegocio, and assigning 7 again raises nothing.
        /// </summary>
        [Column]
        public int? IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (!object.Equals(this._idUnidadeDeNegocio, value))
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// This optional key has no association mapping, so only the number is loaded, never a
        /// related object.
        /// </summary>
        [Column]
        public int? IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if (!object.Equals(this._idPesagem, value))
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }

        /// <summary>
        /// IdAnoAgricola and IdTipoDeEntrada are required ints compared with !=, so both start at 0
        /// until set.
        /// </summary>
        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        /// <summary>
        /// Because this is non-nullable, a new entity holds 0 here until a caller assigns a real
        /// key.
        /// </summary>
        [Column]
        public int IdTipoDeEntrada
        {
            get
            {
                return this._idTipoDeEntrada;
            }
            set
            {
                if (this._idTipoDeEntrada != value)
                {
                    this._idTipoDeEntrada = value;
                    this.SendPropertyChanged("IdTipoDeEntrada");
                }
            }
        }

        /// <summary>
        /// The entry and issue dates are independent. No setter checks their order, so an entry
        /// date before the issue date is stored as given.
        /// </summary>
        [Column]
        public System.DateTime DataDeEntrada
        {
            get
            {
                return this._dataDeEntrada;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // raises nothing and the old Kind is kept.
                if (this._dataDeEntrada != value)
                {
                    this._dataDeEntrada = value;
                    this.SendPropertyChanged("DataDeEntrada");
                }
            }
        }

        /// <summary>
        /// Unlike DataDeVencimento this date is non-nullable, so an unassigned entity carries
        /// DateTime.MinValue here.
        /// </summary>
        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// For this optional due date, null to null raises nothing, null to a date raises the
        /// change, and two dates compare by ticks.
        /// </summary>
        [Column]
        public System.DateTime? DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                if (!object.Equals(this._dataDeVencimento, value))
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        /// <summary>
        /// Unlike the text invoice numbers in the NFDeCTe entity, this number is an int, so leading
        /// zeros are not kept: an assigned 0012 is 12.
        /// </summary>
        [Column]
        public int NumeroNotaFiscal
        {
            get
            {
                return this._numeroNotaFiscal;
            }
            set
            {
                if (this._numeroNotaFiscal != value)
                {
                    // Assigning the same number again raises nothing, and any other int, including
                    // 0 or a negative, is stored.
                    this._numeroNotaFiscal = value;
                    this.SendPropertyChanged("NumeroNotaFiscal");
                }
            }
        }

        /// <summary>
        /// The series is text compared with object.Equals, which is ordinal and case-sensitive: "a"
        /// over "A" raises the change, and null differs from an empty string.
        /// </summary>
        [Column]
        public string SerieNotaFiscal
        {
            get
            {
                return this._serieNotaFiscal;
            }
            set
            {
                if (!object.Equals(this._serieNotaFiscal, value))
                {
                    this._serieNotaFiscal = value;
                    this.SendPropertyChanged("SerieNotaFiscal");
                }
            }
        }

        /// <summary>
        /// The value is stored as assigned. No setter derives it from ValorTotalDosProdutos,
        /// ValorDoDesconto or ValorImpostosARecuperar, so keeping the amounts consistent falls to
        /// the caller.
        /// </summary>
        [Column]
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                // Decimal != ignores scale: 100.0 over 100.00 raises nothing and keeps the stored
                // scale.
                if (this._valorLiquido != value)
                {
                    this._valorLiquido = value;
                    this.SendPropertyChanged("ValorLiquido");
                }
            }
        }

        /// <summary>
        /// Observacao is text compared ordinally by object.Equals. Null and an empty string differ,
        /// so changing a null note to empty raises the change.
        /// </summary>
        [Column]
        public string Observacao
        {
            get
            {
                return this._observacao;
            }
            set
            {
                if (!object.Equals(this._observacao, value))
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
                }
            }
        }

        /// <summary>
        /// This free text has no length check in the setter and uses the same string comparison as
        /// Observacao.
        /// </summary>
        [Column]
        public string InformacoesComplementares
        {
            get
            {
                return this._informacoesComplementares;
            }
            set
            {
                if (!object.Equals(this._informacoesComplementares, value))
                {
                    this._informacoesComplementares = value;
                    this.SendPropertyChanged("InformacoesComplementares");
                }
            }
        }

        /// <summary>
        /// The decimal is compared by value, so a difference in scale alone raises nothing.
        /// </summary>
        [Column]
        public decimal ValorTotalDosProdutos
        {
            get
            {
                return this._valorTotalDosProdutos;
            }
            set
            {
                if (this._valorTotalDosProdutos != value)
                {
                    this._valorTotalDosProdutos = value;
                    this.SendPropertyChanged("ValorTotalDosProdutos");
                }
            }
        }

        /// <summary>
        /// The key is held as text, so leading zeros are kept, and no length or digit check is made
        /// before storing.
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
                if (!object.Equals(this._chaveDeAcesso, value))
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        /// <summary>
        /// This is held as text rather than an int key, so any string, including null, is accepted.
        /// </summary>
        [Column]
        public string NaturezaDaOperacao
        {
            get
            {
                return this._naturezaDaOperacao;
            }
            set
            {
                if (!object.Equals(this._naturezaDaOperacao, value))
                {
                    this._naturezaDaOperacao = value;
                    this.SendPropertyChanged("NaturezaDaOperacao");
                }
            }
        }

        /// <summary>
        /// SiglaDoEstadoDeOrigem and SiglaDoEstadoDeDestino are plain strings. Nothing limits their
        /// length or case, and values that differ only in case compare as different.
        /// </summary>
        [Column]
        public string SiglaDoEstadoDeOrigem
        {
            get
            {
                return this._siglaDoEstadoDeOrigem;
            }
            set
            {
                if (!object.Equals(this._siglaDoEstadoDeOrigem, value))
                {
                    this._siglaDoEstadoDeOrigem = value;
                    this.SendPropertyChanged("SiglaDoEstadoDeOrigem");
                }
            }
        }

        [Column]
        public string SiglaDoEstadoDeDestino
        {
            get
            {
                return this._siglaDoEstadoDeDestino;
            }
            set
            {
                if (!object.Equals(this._siglaDoEstadoDeDestino, value))
                {
                    this._siglaDoEstadoDeDestino = value;
                    this.SendPropertyChanged("SiglaDoEstadoDeDestino");
                }
            }
        }

        /// <summary>
        /// This is text rather than an enum or int, so any string is stored.
        /// </summary>
        [Column]
        public string TipoDeOperacao
        {
            get
            {
                return this._tipoDeOperacao;
            }
            set
            {
                if (!object.Equals(this._tipoDeOperacao, value))
                {
                    this._tipoDeOperacao = value;
                    this.SendPropertyChanged("TipoDeOperacao");
                }
            }
        }

        /// <summary>
        /// This amount is stored separately from the other amounts, and the setter neither derives
        /// nor checks it.
        /// </summary>
        [Column]
        public decimal ValorImpostosARecuperar
        {
            get
            {
                return this._valorImpostosARecuperar;
            }
            set
            {
                if (this._valorImpostosARecuperar != value)
                {
                    this._valorImpostosARecuperar = value;
                    this.SendPropertyChanged("ValorImpostosARecuperar");
                }
            }
        }

        /// <summary>
        /// The discount is kept separately from ValorLiquido, and no setter here subtracts it.
        /// </summary>
        [Column]
        public decimal ValorDoDesconto
        {
            get
            {
                return this._valorDoDesconto;
            }
            set
            {
                if (this._valorDoDesconto != value)
                {
                    this._valorDoDesconto = value;
                    this.SendPropertyChanged("ValorDoDesconto");
                }
            }
        }

        /// <summary>
        /// In this free-form text column, the setter applies the usual ordinal object.Equals
        /// comparison and nothing else.
        /// </summary>
        [Column]
        public string Tag1
        {
            get
            {
                return this._tag1;
            }
            set
            {
                if (!object.Equals(this._tag1, value))
                {
                    this._tag1 = value;
                    this.SendPropertyChanged("Tag1");
                }
            }
        }

        /// <summary>
        /// The decimal is kept as assigned, and nothing in this class recomputes it from other
        /// values.
        /// </summary>
        [Column]
        public decimal ValorTotalDasRetencoesPersistidas
        {
            get
            {
                return this._valorTotalDasRetencoesPersistidas;
            }
            set
            {
                // Because this uses != on decimal, 0 over 0.00 raises nothing.
                if (this._valorTotalDasRetencoesPersistidas != value)
                {
                    this._valorTotalDasRetencoesPersistidas = value;
                    this.SendPropertyChanged("ValorTotalDasRetencoesPersistidas");
                }
            }
        }

        /// <summary>
        /// The three file links are independent nullable keys, so any of them may be null while the
        /// others are set.
        /// </summary>
        [Column]
        public int? IdArquivoPdf
        {
            get
            {
                return this._idArquivoPdf;
            }
            set
            {
                // If IdArquivoPdf is 4 and is set to null, object.Equals(4, null) is false, so the
                // value clears and the change is raised.
                if (!object.Equals(this._idArquivoPdf, value))
                {
                    this._idArquivoPdf = value;
                    this.SendPropertyChanged("IdArquivoPdf");
                }
            }
        }

        [Column]
        public int? IdArquivoXml
        {
            get
            {
                return this._idArquivoXml;
            }
            set
            {
                if (!object.Equals(this._idArquivoXml, value))
                {
                    this._idArquivoXml = value;
                    this.SendPropertyChanged("IdArquivoXml");
                }
            }
        }

        /// <summary>
        /// This follows the same nullable pattern as the PDF and XML links: clearing it to null is
        /// a change, and clearing it again is not.
        /// </summary>
        [Column]
        public int? IdArquivoRSE
        {
            get
            {
                return this._idArquivoRSE;
            }
            set
            {
                if (!object.Equals(this._idArquivoRSE, value))
                {
                    this._idArquivoRSE = value;
                    this.SendPropertyChanged("IdArquivoRSE");
                }
            }
        }

        /// <summary>
        /// This text code has no format check and is compared ordinally like the other strings.
        /// </summary>
        [Column]
        public string CodigoDocumentoFiscalIcms
        {
            get
            {
                return this._codigoDocumentoFiscalIcms;
            }
            set
            {
                if (!object.Equals(this._codigoDocumentoFiscalIcms, value))
                {
                    this._codigoDocumentoFiscalIcms = value;
                    this.SendPropertyChanged("CodigoDocumentoFiscalIcms");
                }
            }
        }

        /// <summary>
        /// This nullable int has no range check: null means unset, and any other integer is stored
        /// as given.
        /// </summary>
        [Column]
        public int? ModalidadeFrete
        {
            get
            {
                return this._modalidadeFrete;
            }
            set
            {
                if (!object.Equals(this._modalidadeFrete, value))
                {
                    this._modalidadeFrete = value;
                    this.SendPropertyChanged("ModalidadeFrete");
                }
            }
        }

        /// <summary>
        /// Null to null and equal boxed ints compare as equal, so only a real change raises
        /// IdRemetente.
        /// </summary>
        [Column]
        public int? IdRemetente
        {
            get
            {
                return this._idRemetente;
            }
            set
            {
                if (!object.Equals(this._idRemetente, value))
                {
                    this._idRemetente = value;
                    this.SendPropertyChanged("IdRemetente");
                }
            }
        }

        /// <summary>
        /// This optional date is stored independently of DataDeVencimento, and no setter keeps the
        /// two in step.
        /// </summary>
        [Column]
        public System.DateTime? DataDoPrimeiroVencimento
        {
            get
            {
                return this._dataDoPrimeiroVencimento;
            }
            set
            {
                if (!object.Equals(this._dataDoPrimeiroVencimento, value))
                {
                    this._dataDoPrimeiroVencimento = value;
                    this.SendPropertyChanged("DataDoPrimeiroVencimento");
                }
            }
        }

        /// <summary>
        /// This nullable key has no association mapping, and a null value leaves it unset.
        /// </summary>
        [Column]
        public int? IdNotaMae
        {
            get
            {
                return this._idNotaMae;
            }
            set
            {
                if (!object.Equals(this._idNotaMae, value))
                {
                    this._idNotaMae = value;
                    this.SendPropertyChanged("IdNotaMae");
                }
            }
        }

        /// <summary>
        /// This is a nullable int rather than an enum, so any integer or null is stored, and null
        /// over null raises nothing.
        /// </summary>
        [Column]
        public int? SituacaoDeCompraSemOrdem
        {
            get
            {
                return this._situacaoDeCompraSemOrdem;
            }
            set
            {
                if (!object.Equals(this._situacaoDeCompraSemOrdem, value))
                {
                    this._situacaoDeCompraSemOrdem = value;
                    this.SendPropertyChanged("SituacaoDeCompraSemOrdem");
                }
            }
        }
    }
}
