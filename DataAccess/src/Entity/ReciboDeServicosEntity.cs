/*
 * Holds one row of the ReciboDeServicos table for LINQ to SQL, exposing each column through a
 * property that calls SendPropertyChanged only on a real change. The Column attributes name no
 * Storage, so rows loaded from the database pass through these setters. Id and TimeStamp override
 * BasicEntity members. The class itself enforces no rules across columns such as dates or
 * discounts.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ReciboDeServicos table (service receipts issued to a customer, billed later in an invoice). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ReciboDeServicos")]
    public class ReciboDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable windows, so the properties are
        /// what shows while debugging.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL copies it back after
        /// SubmitChanges.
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
        /// Concurrency version maintained by the database. The reference comparison treats a fresh
        /// array with equal bytes as a change.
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
        /// DateTime != compares ticks only. A value that differs just in Kind, such as Utc instead
        /// of Local at the same ticks, raises nothing and the old Kind is kept.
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
        /// Nothing here compares this date with DataDeEmissao, so a due date earlier than the issue
        /// date is accepted.
        /// </summary>
        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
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
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// No sign or upper bound is checked. Decimal equality ignores scale, so 5.0m replacing
        /// 5.00m is not treated as a change.
        /// </summary>
        [Column]
        public decimal ValorDoDesconto
        {
            get
            {
                return this._valorDoDesconto;
            }
            set
            {
                if (this._valorDoDesconto != value)
                {
                    this._valorDoDesconto = value;
                    this.SendPropertyChanged("ValorDoDesconto");
                }
            }
        }

        /// <summary>
        /// Null when the receipt has no IdFatura. The class never sets it, so it stays null on a
        /// new entity until a caller assigns it.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }

        /// <summary>
        /// Compared with ordinal string equality, so a case-only edit counts as a change, and so
        /// does null versus "".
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
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
