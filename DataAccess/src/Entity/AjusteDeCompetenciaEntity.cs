/*
 * Holds one AjusteDeCompetencia row for LINQ to SQL: eleven private fields each back one [Column]
 * property whose setter compares the incoming value with the field, stores it, then calls the
 * inherited SendPropertyChanged with the property's name. Id comes from the database on insert,
 * TimeStamp is the version column checked on update, and IdUnidadeDeNegocio is the only
 * Nullable<int> column.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AjusteDeCompetencia table: a value of an accounting entry moved from its original reference date to another one. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AjusteDeCompetencia")]
    public class AjusteDeCompetenciaEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger so each value shows once, under its property; the same applies
        /// to every field below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferenciaOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferenciaAjustada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns the key on insert and LINQ to SQL writes it back after
        /// SubmitChanges; before that a new instance reads 0.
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
                    // Raised after the field is stored, so handlers reading Id see the new value.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// LINQ to SQL adds this value to the WHERE of updates and deletes and refreshes it
        /// afterwards, so an update of a row changed elsewhere fails with a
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
                // Arrays compare by reference here, so an equal-content array from a fresh load is
                // still stored and announced.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferenciaOriginal
        {
            get
            {
                return this._dataDeReferenciaOriginal;
            }
            set
            {
                // DateTime equality compares ticks, so two values on the same day with different
                // times differ and count as a change, while values differing only in Kind do not.
                if (this._dataDeReferenciaOriginal != value)
                {
                    this._dataDeReferenciaOriginal = value;
                    this.SendPropertyChanged("DataDeReferenciaOriginal");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferenciaAjustada
        {
            get
            {
                return this._dataDeReferenciaAjustada;
            }
            set
            {
                if (this._dataDeReferenciaAjustada != value)
                {
                    this._dataDeReferenciaAjustada = value;
                    this.SendPropertyChanged("DataDeReferenciaAjustada");
                }
            }
        }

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
        public int IdLancamento
        {
            get
            {
                return this._idLancamento;
            }
            set
            {
                // A non-nullable int column: every row must name an entry, and a new instance
                // holds 0 until set.
                if (this._idLancamento != value)
                {
                    this._idLancamento = value;
                    this.SendPropertyChanged("IdLancamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                // The lifted != treats null as different from any number and equal to null, so
                // clearing an assigned unit raises a change and clearing an empty one does not.
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get
            {
                return this._numeroDocumento;
            }
            set
            {
                // Compares string contents, so an equal string from another instance raises
                // nothing, while an empty string over null counts as a change.
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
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
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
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
                // Decimal equality ignores scale: with 10.0m stored, setting 10.00m is no change
                // and the field keeps 10.0m.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
