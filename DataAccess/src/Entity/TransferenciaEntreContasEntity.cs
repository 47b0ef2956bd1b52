/*
 * Represents one row of the table as a LINQ to SQL entity. Each private field backs one Column
 * property, and each setter stores the new value before calling SendPropertyChanged, inherited
 * from BasicEntity, with the property's name. Id and TimeStamp override BasicEntity members, so
 * code that holds only the base type still reaches this row's key and version. No Column names a
 * Storage field, so LINQ to SQL reads and writes values through these setters, and loading a row
 * makes the same calls as an edit. Whether a set is silent depends on how the C# != operator
 * treats each field's type.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TransferenciaEntreContas table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TransferenciaEntreContas")]
    public class TransferenciaEntreContasEntity : BasicEntity
    {
        /// <summary>
        /// Every backing field is hidden from the debugger, so watch windows show each column once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Holds the row version; it is null in a newly built object until LINQ to SQL fills it
        /// after an insert or load.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeTransferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMovimentacaoFinanceiraDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMovimentacaoFinanceiraDeDestino;

        /// <summary>
        /// IsDbGenerated means the database chooses the key on insert; a new object keeps 0 here
        /// until SubmitChanges writes the generated number back through this setter.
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
        /// IsVersion tells LINQ to SQL to use this column for optimistic concurrency: the stored
        /// value is checked on update and delete, and it is read back after each write.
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
                // object.Equals on arrays compares references, so a new array with the same bytes
                // counts as a change, while reassigning the same instance does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind, so a Utc and a Local value with
                // equal ticks count as unchanged and the old one is kept.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public System.DateTime DataVencimento
        {
            get
            {
                return this._dataVencimento;
            }
            set
            {
                if (this._dataVencimento != value)
                {
                    this._dataVencimento = value;
                    this.SendPropertyChanged("DataVencimento");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                // String != compares text ordinally, so a new string with equal text raises
                // nothing, while moving between null and an empty string raises a change.
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public string NumeroDoDocumento
        {
            get
            {
                return this._numeroDoDocumento;
            }
            set
            {
                if (this._numeroDoDocumento != value)
                {
                    this._numeroDoDocumento = value;
                    this.SendPropertyChanged("NumeroDoDocumento");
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
                // Decimal != compares numeric value only: setting 10.00 over 10.0 is silent, and
                // the stored scale stays 10.0.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public int IdContaDeOrigem
        {
            get
            {
                return this._idContaDeOrigem;
            }
            set
            {
                if (this._idContaDeOrigem != value)
                {
                    this._idContaDeOrigem = value;
                    this.SendPropertyChanged("IdContaDeOrigem");
                }
            }
        }

        [Column]
        public int IdContaDeDestino
        {
            get
            {
                return this._idContaDeDestino;
            }
            set
            {
                if (this._idContaDeDestino != value)
                {
                    this._idContaDeDestino = value;
                    this.SendPropertyChanged("IdContaDeDestino");
                }
            }
        }

        [Column]
        public int IdTipoDeTransferencia
        {
            get
            {
                return this._idTipoDeTransferencia;
            }
            set
            {
                if (this._idTipoDeTransferencia != value)
                {
                    this._idTipoDeTransferencia = value;
                    this.SendPropertyChanged("IdTipoDeTransferencia");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMovimentacaoFinanceiraDeOrigem
        {
            get
            {
                return this._idMovimentacaoFinanceiraDeOrigem;
            }
            set
            {
                // Lifted != on Nullable<int>: null over null is silent, while null over 5 or 5
                // over null counts as a change.
                if (this._idMovimentacaoFinanceiraDeOrigem != value)
                {
                    this._idMovimentacaoFinanceiraDeOrigem = value;
                    this.SendPropertyChanged("IdMovimentacaoFinanceiraDeOrigem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMovimentacaoFinanceiraDeDestino
        {
            get
            {
                return this._idMovimentacaoFinanceiraDeDestino;
            }
            set
            {
                if (this._idMovimentacaoFinanceiraDeDestino != value)
                {
                    this._idMovimentacaoFinanceiraDeDestino = value;
                    this.SendPropertyChanged("IdMovimentacaoFinanceiraDeDestino");
                }
            }
        }
    }
}
