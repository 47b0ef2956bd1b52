/*
 * Maps one payroll commitment row as an object for LINQ to SQL, with eight columns, each kept in a
 * private field behind a guarded property. Setters compare the incoming value with the held one
 * and call SendPropertyChanged with the property's name only when they differ. Two columns,
 * IdContaAPagar and Vencimento, are nullable and can hold null. The other integers and the decimal
 * start at 0 on a new object until they are assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CompromissoDeFolhaDePagamento table: a commitment of a payroll (IdFolha) on an account, settled by the account payable IdContaAPagar. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "CompromissoDeFolhaDePagamento")]
    public class CompromissoDeFolhaDePagamentoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        /// <summary>
        /// Declared as int?, while other nullable fields here use System.Nullable&lt;...&gt;; both
        /// spell the same type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idContaAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _vencimento;

        /// <summary>
        /// Id is generated by the database. A new object keeps 0 here until SubmitChanges inserts
        /// it and LINQ to SQL writes the generated key back through this setter, which then raises
        /// the change.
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
        public int IdFolha
        {
            get
            {
                return this._idFolha;
            }
            set
            {
                if (this._idFolha != value)
                {
                    this._idFolha = value;
                    this.SendPropertyChanged("IdFolha");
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
        public int? IdContaAPagar
        {
            get
            {
                return this._idContaAPagar;
            }
            set
            {
                // With int? on both sides the comparison is lifted: 7 to 7 does nothing, 7 to null
                // or null to 7 stores and notifies, and null to null does nothing.
                if (this._idContaAPagar != value)
                {
                    this._idContaAPagar = value;
                    this.SendPropertyChanged("IdContaAPagar");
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
                // Decimal values compare by amount and ignore scale. 150.50m against 150.5m is
                // equal, so the field keeps its current scale and no change is raised.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public int IdFornecedor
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

        [Column]
        public System.Nullable<System.DateTime> Vencimento
        {
            get
            {
                return this._vencimento;
            }
            set
            {
                // In the nullable DateTime comparison, null against any date differs, while two
                // dates compare by ticks only. The same reading with a different Kind therefore
                // counts as unchanged.
                if (this._vencimento != value)
                {
                    this._vencimento = value;
                    this.SendPropertyChanged("Vencimento");
                }
            }
        }
    }
}
