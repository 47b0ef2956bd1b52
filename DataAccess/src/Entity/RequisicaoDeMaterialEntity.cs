/*
 * Carries one RequisicaoDeMaterial row between LINQ to SQL and the rest of the program. Each
 * column value sits in a private field behind a public property marked Column. No Storage field is
 * named, so LINQ to SQL loads and saves through the property accessors, and materializing a row
 * runs every setter once. Id and TimeStamp override BasicEntity members and hold the key and
 * row-version mappings that the data context relies on for inserts and concurrency checks.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RequisicaoDeMaterial table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RequisicaoDeMaterial")]
    public class RequisicaoDeMaterialEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so only the mapped properties
        /// appear there. Each field is also the old value its setter compares against before it
        /// stores the new one and notifies.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeRequisitante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAprovador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;

        /// <summary>
        /// The database assigns this key. On insert LINQ to SQL leaves the column out, then writes
        /// the generated value back through this setter. A new entity therefore moves from its
        /// default 0 to, say, 57 and raises the change for Id.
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
                    // The property name is passed as a string literal, so renaming the property
                    // means editing this literal by hand.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column. LINQ to SQL puts it in the WHERE clause of updates and deletes to detect
        /// a row changed elsewhere, and reads the new value back after each write. object.Equals on
        /// two byte arrays compares references, so a separate array holding the same bytes still
        /// counts as a change; null to null does not.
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

        /// <summary>
        /// Nullable column. The lifted != treats two nulls as equal and null against 0 as
        /// different, so switching between 0 and null stores the value and notifies.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCentroDeCusto
        {
            get
            {
                return this._idCentroDeCusto;
            }
            set
            {
                if (this._idCentroDeCusto != value)
                {
                    this._idCentroDeCusto = value;
                    this.SendPropertyChanged("IdCentroDeCusto");
                }
            }
        }

        /// <summary>
        /// String != compares by value, ordinally and case-sensitively. So 'abc' to 'ABC' notifies,
        /// 'OS1' to 'OS1 ' notifies, and null to an empty string also counts as a change.
        /// </summary>
        [Column]
        public string NomeRequisitante
        {
            get
            {
                return this._nomeRequisitante;
            }
            set
            {
                if (this._nomeRequisitante != value)
                {
                    this._nomeRequisitante = value;
                    this.SendPropertyChanged("NomeRequisitante");
                }
            }
        }

        [Column]
        public string NumeroOS
        {
            get
            {
                return this._numeroOS;
            }
            set
            {
                if (this._numeroOS != value)
                {
                    this._numeroOS = value;
                    this.SendPropertyChanged("NumeroOS");
                }
            }
        }

        /// <summary>
        /// May stay null when no value is set. The non-nullable int columns, such as IdAnoAgricola,
        /// cannot hold null and start at 0 on a new entity.
        /// </summary>
        [Column]
        public System.Nullable<int> IdAprovador
        {
            get
            {
                return this._idAprovador;
            }
            set
            {
                if (this._idAprovador != value)
                {
                    this._idAprovador = value;
                    this.SendPropertyChanged("IdAprovador");
                }
            }
        }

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
        /// DateTime != compares ticks only and ignores Kind. A value one millisecond later
        /// notifies, while equal ticks tagged Local instead of Unspecified do not.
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

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public string Observacao
        {
            get
            {
                return this._observacao;
            }
            set
            {
                if (this._observacao != value)
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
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
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }
    }
}
