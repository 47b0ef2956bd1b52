/*
 * Holds one row of the Recibo table for LINQ to SQL, with a private field per column and a
 * property that reports changes through SendPropertyChanged. The Column attributes name no
 * Storage, so materialized rows pass through the setters. Id and TimeStamp override BasicEntity
 * members. Origem and IdOrigem are stored as an independent text and integer, and this class does
 * not check that they agree.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Recibo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Recibo")]
    public class ReciboEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows, so the values appear only through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;

        /// <summary>
        /// Database-generated key that is filled in after SubmitChanges, so it stays 0 on a new
        /// entity until then.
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
        /// Version column for optimistic concurrency. object.Equals on arrays compares references,
        /// not bytes.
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
        /// Equality uses ticks only, so a change that alters only DateTimeKind is ignored.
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
        /// Decimal comparison ignores trailing zeros, so 10.0m and 10.00m count as equal and no
        /// change is raised.
        /// </summary>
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

        /// <summary>
        /// Ordinal, case-sensitive comparison, and nothing here limits which strings are allowed.
        /// </summary>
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

        /// <summary>
        /// Read together with Origem. The two columns are set separately, and each setter reports
        /// its own change.
        /// </summary>
        [Column]
        public int IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        /// <summary>
        /// String value comparison, so null and "" are different values and switching between them
        /// raises a change.
        /// </summary>
        [Column]
        public string Texto
        {
            get
            {
                return this._texto;
            }
            set
            {
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }

        /// <summary>
        /// Optional column; a null-to-null assignment is no change under the lifted comparison.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFornecedor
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
    }
}
