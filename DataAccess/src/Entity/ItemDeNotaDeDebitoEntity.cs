/*
 * Holds one row of ItemDeNotaDeDebito as a LINQ to SQL entity whose properties map to columns of
 * the same names. Each setter compares the new value, stores it into a private field and calls
 * SendPropertyChanged from BasicEntity. IdNota, IdFornecedor and IdOrigem are plain int columns
 * with no association attributes, and nothing checks that the records they point at exist.
 * IdOrigem is an int and Origem a free string, so the pair only means something when read
 * together. The supplier is kept both as IdFornecedor and as NomeDoFornecedor text, and nothing
 * here keeps the two in step.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeNotaDeDebito table (the expenses a debit note bills, each from its origin document). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeNotaDeDebito")]
    public class ItemDeNotaDeDebitoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger's variable windows; the properties expose the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;

        /// <summary>
        /// Identity key assigned by the database; a new entity holds 0 until it is inserted.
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
        /// Version column that LINQ to SQL checks to detect concurrent edits when it updates or
        /// deletes this row.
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
                // object.Equals compares the array references here, not their contents.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        /// <summary>
        /// Non-nullable DateTime, so an unset date reads as DateTime.MinValue.
        /// </summary>
        [Column]
        public System.DateTime DataDoDocumento
        {
            get
            {
                return this._dataDoDocumento;
            }
            set
            {
                // DateTime != compares ticks only and ignores Kind. A value that differs just in
                // Kind is therefore not stored, and no call is made.
                if (this._dataDoDocumento != value)
                {
                    this._dataDoDocumento = value;
                    this.SendPropertyChanged("DataDoDocumento");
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

        /// <summary>
        /// Nullable, so an item can have no linked supplier. Setting null over null is skipped by
        /// the lifted != below.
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

        /// <summary>
        /// Free text kept alongside IdFornecedor; setting one does not update the other.
        /// </summary>
        [Column]
        public string NomeDoFornecedor
        {
            get
            {
                return this._nomeDoFornecedor;
            }
            set
            {
                if (this._nomeDoFornecedor != value)
                {
                    this._nomeDoFornecedor = value;
                    this.SendPropertyChanged("NomeDoFornecedor");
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
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores trailing zeros, so replacing 100.0m with 100.00m is treated as
        /// unchanged.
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
        /// Compared by ordinal string value; an empty string and null are different values here.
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
        /// Non-nullable int: a row with no origin still holds 0, which cannot be told apart from an
        /// origin whose id is 0.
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
    }
}
