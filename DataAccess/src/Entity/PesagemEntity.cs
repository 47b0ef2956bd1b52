/*
 * LINQ to SQL row class for one record of the Pesagem table. It holds an IdBalanca and a
 * NumeroDoTicket, text fields for the movement type, driver and two plates, optional entry and
 * exit times and weights, a PesoLiquido, optional emission and cancellation times, optional links
 * to IdItemDeEstoque and IdLavoura, and Observacoes. Each property is independent: no property
 * here derives PesoLiquido from the two weights or relates one time to another. The object only
 * holds what callers assign and what LINQ to SQL loads.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Pesagem table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Pesagem")]
    public class PesagemEntity : BasicEntity
    {
        /// <summary>
        /// All backing fields are hidden from the debugger's variable windows. LINQ to SQL reads
        /// and writes them through the properties because no Storage is named.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBalanca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeMovimentacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMotorista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _primeiraPlaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _segundaPlaca;
        /// <summary>
        /// Nullable fields start as null, so any of these values left unassigned is inserted as
        /// NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDaSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pesoNaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pesoNaSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pesoLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDaEmissaoDoTicket;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// The database generates Id on insert, so it is not sent in the INSERT, and it is copied
        /// back after SubmitChanges.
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
        /// This is the concurrency column: LINQ to SQL matches it in UPDATE and DELETE and raises
        /// ChangeConflictException on a mismatch. A new array with equal bytes still counts as a
        /// change, because object.Equals compares references.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdBalanca is a non-nullable int, so it starts at 0 and is inserted as 0 if never set,
        /// unlike IdItemDeEstoque and IdLavoura, which can be null.
        /// </summary>
        [Column]
        public int IdBalanca
        {
            get
            {
                return this._idBalanca;
            }
            set
            {
                if (this._idBalanca != value)
                {
                    this._idBalanca = value;
                    this.SendPropertyChanged("IdBalanca");
                }
            }
        }

        /// <summary>
        /// NumeroDoTicket is an ordinary column, not generated by the database, so the value the
        /// caller assigns is the one stored. It defaults to 0, and no uniqueness check is made
        /// here.
        /// </summary>
        [Column]
        public int NumeroDoTicket
        {
            get
            {
                return this._numeroDoTicket;
            }
            set
            {
                if (this._numeroDoTicket != value)
                {
                    this._numeroDoTicket = value;
                    this.SendPropertyChanged("NumeroDoTicket");
                }
            }
        }

        [Column]
        public string TipoDeMovimentacao
        {
            get
            {
                return this._tipoDeMovimentacao;
            }
            set
            {
                // The string != compares text, not references. Setting "ABC" over an equal "ABC"
                // raises nothing, while null and "" count as different and raise a change.
                if (this._tipoDeMovimentacao != value)
                {
                    this._tipoDeMovimentacao = value;
                    this.SendPropertyChanged("TipoDeMovimentacao");
                }
            }
        }

        [Column]
        public string NomeDoMotorista
        {
            get
            {
                return this._nomeDoMotorista;
            }
            set
            {
                if (this._nomeDoMotorista != value)
                {
                    this._nomeDoMotorista = value;
                    this.SendPropertyChanged("NomeDoMotorista");
                }
            }
        }

        [Column]
        public string PrimeiraPlaca
        {
            get
            {
                return this._primeiraPlaca;
            }
            set
            {
                // Plate values are stored exactly as given, with no trimming or case change, so
                // "abc1234" and "ABC1234" count as different values.
                if (this._primeiraPlaca != value)
                {
                    this._primeiraPlaca = value;
                    this.SendPropertyChanged("PrimeiraPlaca");
                }
            }
        }

        [Column]
        public string SegundaPlaca
        {
            get
            {
                return this._segundaPlaca;
            }
            set
            {
                if (this._segundaPlaca != value)
                {
                    this._segundaPlaca = value;
                    this.SendPropertyChanged("SegundaPlaca");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDaEntrada
        {
            get
            {
                return this._dataEHoraDaEntrada;
            }
            set
            {
                // The lifted != on DateTime? treats two nulls as equal. Two values compare by
                // ticks only, ignoring Kind, so a Local and a Utc value with the same ticks raise
                // nothing.
                if (this._dataEHoraDaEntrada != value)
                {
                    this._dataEHoraDaEntrada = value;
                    this.SendPropertyChanged("DataEHoraDaEntrada");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDaSaida
        {
            get
            {
                return this._dataEHoraDaSaida;
            }
            set
            {
                if (this._dataEHoraDaSaida != value)
                {
                    this._dataEHoraDaSaida = value;
                    this.SendPropertyChanged("DataEHoraDaSaida");
                }
            }
        }

        [Column]
        public System.Nullable<int> PesoNaEntrada
        {
            get
            {
                return this._pesoNaEntrada;
            }
            set
            {
                // Nullable comparison traced: going from null to 1500 raises a change, 1500 to
                // 1500 raises nothing, and 1500 to null raises a change.
                if (this._pesoNaEntrada != value)
                {
                    this._pesoNaEntrada = value;
                    this.SendPropertyChanged("PesoNaEntrada");
                }
            }
        }

        [Column]
        public System.Nullable<int> PesoNaSaida
        {
            get
            {
                return this._pesoNaSaida;
            }
            set
            {
                if (this._pesoNaSaida != value)
                {
                    this._pesoNaSaida = value;
                    this.SendPropertyChanged("PesoNaSaida");
                }
            }
        }

        [Column]
        public System.Nullable<int> PesoLiquido
        {
            get
            {
                return this._pesoLiquido;
            }
            set
            {
                // PesoLiquido is set independently of PesoNaEntrada and PesoNaSaida. With entry
                // 30000 and exit 12000, it still holds whatever the caller assigned, or null.
                if (this._pesoLiquido != value)
                {
                    this._pesoLiquido = value;
                    this.SendPropertyChanged("PesoLiquido");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDaEmissaoDoTicket
        {
            get
            {
                return this._dataEHoraDaEmissaoDoTicket;
            }
            set
            {
                if (this._dataEHoraDaEmissaoDoTicket != value)
                {
                    this._dataEHoraDaEmissaoDoTicket = value;
                    this.SendPropertyChanged("DataEHoraDaEmissaoDoTicket");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDoCancelamento
        {
            get
            {
                return this._dataEHoraDoCancelamento;
            }
            set
            {
                // This nullable date is compared like the others: a null left in place is inserted
                // as NULL, and reassigning the same instant raises nothing.
                if (this._dataEHoraDoCancelamento != value)
                {
                    this._dataEHoraDoCancelamento = value;
                    this.SendPropertyChanged("DataEHoraDoCancelamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                // These two links are nullable, so a row can carry neither of them. Going from
                // null to 0 counts as a change, because null and 0 differ.
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                // Observacoes is free text with no length check here; any limit comes from the
                // database column.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
