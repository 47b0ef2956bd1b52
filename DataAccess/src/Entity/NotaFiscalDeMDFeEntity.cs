/*
 * Holds one NotaFiscalDeMDFe row as a LINQ to SQL entity. The Table and Column attributes let a
 * DataContext read and write each public property as a column of the same name, with Id filled by
 * the database on insert and TimeStamp used as the row version for concurrency checks. Every
 * property pairs a hidden backing field with a getter that returns it and a setter that compares
 * the values, stores the new one, and then calls the inherited SendPropertyChanged with its own
 * property name. No Column sets Storage, so LINQ to SQL also fills the entity through these
 * setters when it loads rows, and the comparisons run then too.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaFiscalDeMDFe table (invoices carried by a cargo manifest). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaFiscalDeMDFe")]
    public class NotaFiscalDeMDFeEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides every backing field from debugger variable windows, so a
        /// watch on the entity shows the mapped properties instead. Within this class, each field
        /// is written only by its own property setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Holds the row-version bytes as last loaded or assigned; the setter keeps the array
        /// reference it is given instead of copying it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Non-nullable, so it reads 0 until assigned, and a new entity that never sets it is
        /// written with 0 in IdMDFe.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMDFe;
        /// <summary>
        /// Both invoice references are nullable and independent: nothing here requires that exactly
        /// one, or either, be set, and null is written as a database NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaFiscalDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaFiscalDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoMunicipioDescarga;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMunicipioDescarga;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscal;
        /// <summary>
        /// Defaults to DateTime.MinValue until assigned, because the field is not nullable.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        /// <summary>
        /// Quantidade and Valor, like the other decimal fields, start at 0 and get no sign or range
        /// check here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoProdutoPredominante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeProdutoPredominante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gtinProdutoPredominante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ncmProdutoPredominante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepCarregamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDescarregamento;

        /// <summary>
        /// Database-generated primary key: LINQ to SQL leaves it out of the INSERT and, after
        /// SubmitChanges, writes the generated value back through this setter, which raises "Id" at
        /// that point. It also keys the WHERE clause of updates and deletes. The override replaces
        /// the Id declared on BasicEntity.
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
                // Assigning the current value, for example 5 over 5, returns without touching the
                // field or calling anything.
                if (this._id != value)
                {
                    this._id = value;
                    // The field is stored before the call, so a handler that reads Id back sees
                    // the new value.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column: LINQ to SQL adds the loaded value to the WHERE clause of each UPDATE and
        /// DELETE and refreshes it afterwards. If another context changes the row in between,
        /// SubmitChanges fails with a ChangeConflictException.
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
                // object.Equals on two arrays compares references, not bytes. A fresh array with
                // the same contents still counts as a change and raises "TimeStamp", while null
                // over null does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMDFe
        {
            get
            {
                return this._idMDFe;
            }
            set
            {
                // Plain int comparison; setting 0 on a new entity raises nothing because 0 is
                // already the default.
                if (this._idMDFe != value)
                {
                    this._idMDFe = value;
                    this.SendPropertyChanged("IdMDFe");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdNotaFiscalDeSaida
        {
            get
            {
                return this._idNotaFiscalDeSaida;
            }
            set
            {
                // Lifted nullable comparison: null over null and 7 over 7 are equal and skipped,
                // while 7 to null or null to 7 counts as a change.
                if (this._idNotaFiscalDeSaida != value)
                {
                    this._idNotaFiscalDeSaida = value;
                    this.SendPropertyChanged("IdNotaFiscalDeSaida");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdNotaFiscalDeEntrada
        {
            get
            {
                return this._idNotaFiscalDeEntrada;
            }
            set
            {
                if (this._idNotaFiscalDeEntrada != value)
                {
                    this._idNotaFiscalDeEntrada = value;
                    this.SendPropertyChanged("IdNotaFiscalDeEntrada");
                }
            }
        }

        [Column]
        public string CodigoDoMunicipioDescarga
        {
            get
            {
                return this._codigoDoMunicipioDescarga;
            }
            set
            {
                // String != compares content ordinally and case-sensitively: "abc" over "abc" is
                // skipped, "abc" to "ABC" raises, and null and "" count as different.
                if (this._codigoDoMunicipioDescarga != value)
                {
                    this._codigoDoMunicipioDescarga = value;
                    this.SendPropertyChanged("CodigoDoMunicipioDescarga");
                }
            }
        }

        [Column]
        public string NomeDoMunicipioDescarga
        {
            get
            {
                return this._nomeDoMunicipioDescarga;
            }
            set
            {
                if (this._nomeDoMunicipioDescarga != value)
                {
                    this._nomeDoMunicipioDescarga = value;
                    this.SendPropertyChanged("NomeDoMunicipioDescarga");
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
        public string NumeroNotaFiscal
        {
            get
            {
                return this._numeroNotaFiscal;
            }
            set
            {
                if (this._numeroNotaFiscal != value)
                {
                    this._numeroNotaFiscal = value;
                    this.SendPropertyChanged("NumeroNotaFiscal");
                }
            }
        }

        [Column]
        public string SerieNotaFiscal
        {
            get
            {
                return this._serieNotaFiscal;
            }
            set
            {
                if (this._serieNotaFiscal != value)
                {
                    this._serieNotaFiscal = value;
                    this.SendPropertyChanged("SerieNotaFiscal");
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
                // DateTime != compares ticks only and ignores Kind. A value with equal ticks but a
                // different Kind raises nothing, and the old Kind is kept.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal != compares numeric value, not scale: assigning 10.00 over a stored 10.0
                // is skipped, so the field keeps 10.0.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public string DescricaoProdutoPredominante
        {
            get
            {
                return this._descricaoProdutoPredominante;
            }
            set
            {
                if (this._descricaoProdutoPredominante != value)
                {
                    this._descricaoProdutoPredominante = value;
                    this.SendPropertyChanged("DescricaoProdutoPredominante");
                }
            }
        }

        [Column]
        public decimal QuantidadeProdutoPredominante
        {
            get
            {
                return this._quantidadeProdutoPredominante;
            }
            set
            {
                // Same decimal rule as Quantidade; a value of 0 here cannot be told apart from one
                // that was never set.
                if (this._quantidadeProdutoPredominante != value)
                {
                    this._quantidadeProdutoPredominante = value;
                    this.SendPropertyChanged("QuantidadeProdutoPredominante");
                }
            }
        }

        [Column]
        public string GtinProdutoPredominante
        {
            get
            {
                return this._gtinProdutoPredominante;
            }
            set
            {
                if (this._gtinProdutoPredominante != value)
                {
                    this._gtinProdutoPredominante = value;
                    this.SendPropertyChanged("GtinProdutoPredominante");
                }
            }
        }

        [Column]
        public string NcmProdutoPredominante
        {
            get
            {
                return this._ncmProdutoPredominante;
            }
            set
            {
                if (this._ncmProdutoPredominante != value)
                {
                    this._ncmProdutoPredominante = value;
                    this.SendPropertyChanged("NcmProdutoPredominante");
                }
            }
        }

        [Column]
        public string CepCarregamento
        {
            get
            {
                return this._cepCarregamento;
            }
            set
            {
                if (this._cepCarregamento != value)
                {
                    this._cepCarregamento = value;
                    this.SendPropertyChanged("CepCarregamento");
                }
            }
        }

        [Column]
        public string CepDescarregamento
        {
            get
            {
                return this._cepDescarregamento;
            }
            set
            {
                if (this._cepDescarregamento != value)
                {
                    this._cepDescarregamento = value;
                    // Last mapped column. As with CepCarregamento, changing null to "" raises a
                    // change, and the two Cep properties are never compared with each other.
                    this.SendPropertyChanged("CepDescarregamento");
                }
            }
        }
    }
}
