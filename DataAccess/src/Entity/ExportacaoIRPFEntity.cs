/*
 * Holds one ExportacaoIRPF row for LINQ to SQL: each column has a debugger-hidden field and a
 * mapped public property. A setter changes the field and calls SendPropertyChanged with the
 * property's name only when the new value is unequal to the stored one. Strings are compared by
 * content through object.Equals, and value types through their != operators. No Storage is
 * declared, so rows loaded by LINQ to SQL pass through these setters too. The database generates
 * Id and TimeStamp, which override base members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ExportacaoIRPF table: one export of a company's IRPF entries to an accounting system, with the file's lines.
    /// </summary>
    [Table(Name = "ExportacaoIRPF")]
    public class ExportacaoIRPFEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are kept out of debugger windows so that only the properties show
        /// there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeRealizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sistemaDeContabilidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeLancamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoUsuario;

        /// <summary>
        /// The database assigns this key on insert. Before that it reads 0, and afterwards LINQ to
        /// SQL sets it here, which raises the notification.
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
        /// The version column is refreshed from the database after each write and compared on
        /// update. A stale value makes the update fail as a conflict instead of overwriting the
        /// row.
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
                // A byte array is equal only to itself here, so any new array instance raises the
                // notification, even with identical contents.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// As a non-nullable int, this member cannot hold NULL from the database and defaults to 0.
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
        public System.DateTime DataDeRealizacao
        {
            get
            {
                return this._dataDeRealizacao;
            }
            set
            {
                // Only ticks are compared. Assigning the same moment with a different DateTimeKind
                // is ignored, and the old Kind stays.
                if (this._dataDeRealizacao != value)
                {
                    this._dataDeRealizacao = value;
                    this.SendPropertyChanged("DataDeRealizacao");
                }
            }
        }

        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }

        [Column]
        public string SistemaDeContabilidade
        {
            get
            {
                return this._sistemaDeContabilidade;
            }
            set
            {
                // Comparison is by string content with nulls handled: "X" over "X" is silent,
                // while null over "X" notifies.
                if (!object.Equals(this._sistemaDeContabilidade, value))
                {
                    this._sistemaDeContabilidade = value;
                    this.SendPropertyChanged("SistemaDeContabilidade");
                }
            }
        }

        [Column]
        public int NumeroDeLancamentos
        {
            get
            {
                return this._numeroDeLancamentos;
            }
            set
            {
                // A repeated count is ignored, so assigning 0 to a fresh instance raises nothing.
                if (this._numeroDeLancamentos != value)
                {
                    this._numeroDeLancamentos = value;
                    this.SendPropertyChanged("NumeroDeLancamentos");
                }
            }
        }

        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                // Decimals compare by value regardless of scale. 5.50m replacing 5.5m is ignored,
                // and the field keeps the scale 5.5.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        [Column]
        public string Arquivo
        {
            get
            {
                return this._arquivo;
            }
            set
            {
                // Arquivo is compared by content, as the other string members are.
                if (!object.Equals(this._arquivo, value))
                {
                    this._arquivo = value;
                    this.SendPropertyChanged("Arquivo");
                }
            }
        }

        [Column]
        public string NomeDoUsuario
        {
            get
            {
                return this._nomeDoUsuario;
            }
            set
            {
                // NomeDoUsuario is compared the same null-tolerant way. An unchanged name causes
                // no notification.
                if (!object.Equals(this._nomeDoUsuario, value))
                {
                    this._nomeDoUsuario = value;
                    this.SendPropertyChanged("NomeDoUsuario");
                }
            }
        }
    }
}
