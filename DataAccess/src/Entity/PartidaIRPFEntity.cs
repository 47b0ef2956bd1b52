/*
 * Represents one PartidaIRPF row for LINQ to SQL, with hidden backing fields, properties mapped to
 * columns of the same name, and setters that store the value and then call SendPropertyChanged.
 * IdLancamento, IdLancamentoProvisao, IdPartidaProvisao and IdContaIRPF are non-nullable integers
 * that default to 0. IdClienteFornecedor, IdImovelRural and both amount columns are nullable.
 * ValorDebito and ValorCredito are separate columns, and nothing in the class ties them together,
 * so a row may carry either one, both or neither.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PartidaIRPF table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PartidaIRPF")]
    public class PartidaIRPFEntity : BasicEntity
    {
        /// <summary>
        /// Fields are kept out of debugger views so that only the mapped properties appear when an
        /// instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLancamentoProvisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPartidaProvisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaIRPF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _historico;

        /// <summary>
        /// Generated by the database: LINQ to SQL omits it from the insert and then copies the new
        /// key back, so a new instance reads 0 until submitted.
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
        /// Version stamp that LINQ to SQL checks on update and delete and refreshes after each
        /// submit. object.Equals compares the array references, not their bytes, so a freshly read
        /// array always raises the change unless both are null.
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
        public int IdLancamento
        {
            get
            {
                return this._idLancamento;
            }
            set
            {
                if (this._idLancamento != value)
                {
                    this._idLancamento = value;
                    this.SendPropertyChanged("IdLancamento");
                }
            }
        }

        /// <summary>
        /// A plain id column with no association mapped; an unset value inserts 0, and the class
        /// treats that 0 like any other number.
        /// </summary>
        [Column]
        public int IdLancamentoProvisao
        {
            get
            {
                return this._idLancamentoProvisao;
            }
            set
            {
                if (this._idLancamentoProvisao != value)
                {
                    this._idLancamentoProvisao = value;
                    this.SendPropertyChanged("IdLancamentoProvisao");
                }
            }
        }

        /// <summary>
        /// Like IdLancamentoProvisao, this is non-nullable, so a row always carries a number here,
        /// 0 when never assigned.
        /// </summary>
        [Column]
        public int IdPartidaProvisao
        {
            get
            {
                return this._idPartidaProvisao;
            }
            set
            {
                if (this._idPartidaProvisao != value)
                {
                    this._idPartidaProvisao = value;
                    this.SendPropertyChanged("IdPartidaProvisao");
                }
            }
        }

        [Column]
        public int IdContaIRPF
        {
            get
            {
                return this._idContaIRPF;
            }
            set
            {
                if (this._idContaIRPF != value)
                {
                    this._idContaIRPF = value;
                    this.SendPropertyChanged("IdContaIRPF");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdImovelRural
        {
            get
            {
                return this._idImovelRural;
            }
            set
            {
                if (this._idImovelRural != value)
                {
                    this._idImovelRural = value;
                    this.SendPropertyChanged("IdImovelRural");
                }
            }
        }

        /// <summary>
        /// Null means no debit amount and is distinct from 0m. Lifted != raises the change when
        /// moving between null and a number, but not between 0.0m and 0.00m.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorDebito
        {
            get
            {
                return this._valorDebito;
            }
            set
            {
                if (this._valorDebito != value)
                {
                    this._valorDebito = value;
                    this.SendPropertyChanged("ValorDebito");
                }
            }
        }

        /// <summary>
        /// Set independently of ValorDebito; assigning one never alters the other.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorCredito
        {
            get
            {
                return this._valorCredito;
            }
            set
            {
                if (this._valorCredito != value)
                {
                    this._valorCredito = value;
                    this.SendPropertyChanged("ValorCredito");
                }
            }
        }

        /// <summary>
        /// Uses ordinal string comparison: identical text raises nothing, while null and the empty
        /// string differ.
        /// </summary>
        [Column]
        public string Historico
        {
            get
            {
                return this._historico;
            }
            set
            {
                if (this._historico != value)
                {
                    this._historico = value;
                    this.SendPropertyChanged("Historico");
                }
            }
        }
    }
}
