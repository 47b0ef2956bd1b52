/*
 * Holds one fuel-fill row for LINQ to SQL: each private field backs one [Column] property, and
 * each setter compares the incoming value with the field, stores it, then calls the inherited
 * SendPropertyChanged with the property's name. Id is filled by the database on insert, and
 * TimeStamp is the version column checked when the row is updated. Value-type columns hold their
 * type's default (0, DateTime.MinValue) on a new instance until they are set.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AbastecimentoDeCombustivel table: fuel put into a machine or vehicle from a storage location. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AbastecimentoDeCombustivel")]
    public class AbastecimentoDeCombustivelEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so the variables window shows each value
        /// once, under its property; the same applies to every field below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _horimetroOdometro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOperador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;

        /// <summary>
        /// IsDbGenerated means the database supplies the key on insert and LINQ to SQL writes it
        /// back after SubmitChanges, so a new instance reads 0 until then.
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
                    // The field is stored before the notification so any handler that reads Id
                    // sees the new value.
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL put this value in the WHERE of updates and deletes and
        /// refresh it afterwards, so a row changed elsewhere in between raises a
        /// ChangeConflictException.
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
                // object.Equals on arrays compares references, so a new array holding the same
                // bytes still counts as a change and is stored and announced.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A plain int column: LINQ to SQL cannot load a null into it, and a new instance holds 0
        /// until it is set.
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

        [Column]
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        /// <summary>
        /// IdItemDeImobilizado, IdOperacao, IdOperador, IdFazenda and IdOrigem are this table's
        /// Nullable&lt;int&gt; columns, so LINQ to SQL can load null into them.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                // The lifted != treats two nulls as equal and null against a number as different,
                // so null over 5 raises a change but null over null does not.
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        [Column]
        public System.DateTime DataReferencia
        {
            get
            {
                return this._dataReferencia;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value that differs from
                // the stored one only in Kind is neither stored nor announced.
                if (this._dataReferencia != value)
                {
                    this._dataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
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
                // Decimal equality ignores scale: with 2.5m stored, setting 2.50m is treated as no
                // change and the field keeps 2.5m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public int HorimetroOdometro
        {
            get
            {
                return this._horimetroOdometro;
            }
            set
            {
                if (this._horimetroOdometro != value)
                {
                    this._horimetroOdometro = value;
                    this.SendPropertyChanged("HorimetroOdometro");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOperacao
        {
            get
            {
                return this._idOperacao;
            }
            set
            {
                if (this._idOperacao != value)
                {
                    this._idOperacao = value;
                    this.SendPropertyChanged("IdOperacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOperador
        {
            get
            {
                return this._idOperador;
            }
            set
            {
                if (this._idOperador != value)
                {
                    this._idOperador = value;
                    this.SendPropertyChanged("IdOperador");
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

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        [Column]
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                if (this._dataEHora != value)
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }

        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                // String != compares contents ordinally, so an equal string from another instance
                // raises nothing, while an empty string over null counts as a change.
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // Origem and IdOrigem are set one at a time, so a caller assigning both gets two
                // notifications, in the order it assigns them.
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }
    }
}
