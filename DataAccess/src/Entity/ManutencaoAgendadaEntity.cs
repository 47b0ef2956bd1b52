/*
 * Holds one row of the ManutencaoAgendada table for LINQ to SQL, which maps each [Column] property
 * to a column of the same name. No Storage field is named on the attributes, so loading and saving
 * go through the property getters and setters rather than the hidden fields. Each property pairs a
 * private field with a getter that returns it and a setter that compares, stores, then calls the
 * inherited SendPropertyChanged with the property name as a string. Id and TimeStamp override
 * BasicEntity members and carry the key and row-version roles. The three Previsto and three
 * Realizado columns are each nullable on their own, so a row may carry any mix of them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ManutencaoAgendada table: a maintenance due for a fixed asset, by hours, kilometres or date. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ManutencaoAgendada")]
    public class ManutencaoAgendadaEntity : BasicEntity
    {
        /// <summary>
        /// Every backing field here is hidden from the debugger's variable windows, so only the
        /// public properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Nullable, so a row may have no IdRegra; the lifted != treats two nulls as equal, so
        /// assigning null over null raises nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRegra;
        /// <summary>
        /// Plain int: an entity built in code that never had this set holds 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeManutencao;
        /// <summary>
        /// A string column, so it may be null; null and an empty string are different values to the
        /// setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeCiclo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _horimetroPrevisto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _kmPrevisto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataPrevista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _horimetroRealizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _kmRealizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataRealizada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// The key is assigned by the database: a new entity holds 0 here unless set. After the
        /// insert is submitted, LINQ to SQL writes the generated value back, which passes through
        /// this setter.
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
                    // The field is already updated when the notification runs, so anything reading
                    // Id in response sees the new value.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Row-version column: LINQ to SQL checks it on update and delete for optimistic
        /// concurrency and refreshes it after a successful write.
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
                // object.Equals on two arrays compares references, not contents, so a different
                // array holding the same bytes still counts as a change and raises TimeStamp; two
                // nulls compare equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdRegra
        {
            get
            {
                return this._idRegra;
            }
            set
            {
                // Example: null to 5 raises IdRegra, 5 to 5 raises nothing, and 5 to null raises
                // it again.
                if (this._idRegra != value)
                {
                    this._idRegra = value;
                    this.SendPropertyChanged("IdRegra");
                }
            }
        }

        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        [Column]
        public int IdTipoDeManutencao
        {
            get
            {
                return this._idTipoDeManutencao;
            }
            set
            {
                if (this._idTipoDeManutencao != value)
                {
                    this._idTipoDeManutencao = value;
                    this.SendPropertyChanged("IdTipoDeManutencao");
                }
            }
        }

        [Column]
        public string TipoDeCiclo
        {
            get
            {
                return this._tipoDeCiclo;
            }
            set
            {
                // string != compares characters ordinally, so assigning a separate string with the
                // same text raises nothing.
                if (this._tipoDeCiclo != value)
                {
                    this._tipoDeCiclo = value;
                    this.SendPropertyChanged("TipoDeCiclo");
                }
            }
        }

        /// <summary>
        /// HorimetroPrevisto, KmPrevisto and DataPrevista are independent nullable columns; nothing
        /// in this class requires one of them to be set or ties one to another.
        /// </summary>
        [Column]
        public System.Nullable<int> HorimetroPrevisto
        {
            get
            {
                return this._horimetroPrevisto;
            }
            set
            {
                if (this._horimetroPrevisto != value)
                {
                    this._horimetroPrevisto = value;
                    this.SendPropertyChanged("HorimetroPrevisto");
                }
            }
        }

        [Column]
        public System.Nullable<int> KmPrevisto
        {
            get
            {
                return this._kmPrevisto;
            }
            set
            {
                if (this._kmPrevisto != value)
                {
                    this._kmPrevisto = value;
                    this.SendPropertyChanged("KmPrevisto");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataPrevista
        {
            get
            {
                return this._dataPrevista;
            }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so a value that differs
                // from the stored one only in Kind raises no change.
                if (this._dataPrevista != value)
                {
                    this._dataPrevista = value;
                    this.SendPropertyChanged("DataPrevista");
                }
            }
        }

        /// <summary>
        /// Realizado values live in their own fields, so setting one leaves the matching Previsto
        /// value untouched.
        /// </summary>
        [Column]
        public System.Nullable<int> HorimetroRealizado
        {
            get
            {
                return this._horimetroRealizado;
            }
            set
            {
                if (this._horimetroRealizado != value)
                {
                    this._horimetroRealizado = value;
                    this.SendPropertyChanged("HorimetroRealizado");
                }
            }
        }

        [Column]
        public System.Nullable<int> KmRealizado
        {
            get
            {
                return this._kmRealizado;
            }
            set
            {
                if (this._kmRealizado != value)
                {
                    this._kmRealizado = value;
                    this.SendPropertyChanged("KmRealizado");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataRealizada
        {
            get
            {
                return this._dataRealizada;
            }
            set
            {
                if (this._dataRealizada != value)
                {
                    this._dataRealizada = value;
                    this.SendPropertyChanged("DataRealizada");
                }
            }
        }

        /// <summary>
        /// Free-text column; null over null or the same text again raises nothing, while null to an
        /// empty string is a change.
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
                    // The property name is passed as a literal, so renaming the property needs
                    // this string changed with it.
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
