/*
 * Maps one row of the NotaDeDebito table for LINQ to SQL: a generated key and row version, an
 * issue date, an optional reference period, required int keys IdEmpresa, IdCliente and
 * IdContaCredito, two optional int keys, two amounts and two text fields. Every setter stores the
 * value and calls the inherited SendPropertyChanged only when it differs from the backing field.
 * No column has a Storage field, so LINQ to SQL writes loaded and generated values through these
 * same setters, and notifications can fire while a row is loaded.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaDeDebito table (debit notes billing a customer for expenses to be reimbursed). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaDeDebito")]
    public class NotaDeDebitoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger. Non-nullable ones start at their
        /// defaults (0 or DateTime.MinValue) until they are assigned or loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeReferenciaInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeReferenciaFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoContato;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL assigns the new key back
        /// through this setter.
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
        /// LINQ to SQL checks this version on update and delete; a mismatch fails the submit with a
        /// change conflict.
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
                // Arrays are compared by reference, so a copy with equal contents still raises
                // TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime equality uses ticks only, so changing just the Kind raises nothing and
                // keeps the old Kind.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// The two reference dates are independent nullables. No setter checks that the start
        /// precedes the end, so a start after the end is stored as given.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDeReferenciaInicial
        {
            get
            {
                return this._dataDeReferenciaInicial;
            }
            set
            {
                // The comparison is lifted: null to null is equal, and null to a date (or the
                // reverse) is a change.
                if (this._dataDeReferenciaInicial != value)
                {
                    this._dataDeReferenciaInicial = value;
                    this.SendPropertyChanged("DataDeReferenciaInicial");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeReferenciaFinal
        {
            get
            {
                return this._dataDeReferenciaFinal;
            }
            set
            {
                if (this._dataDeReferenciaFinal != value)
                {
                    this._dataDeReferenciaFinal = value;
                    this.SendPropertyChanged("DataDeReferenciaFinal");
                }
            }
        }

        /// <summary>
        /// These required ints have no association mapping, so each is only a stored key and is 0
        /// by default.
        /// </summary>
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

        [Column]
        public int IdContaCredito
        {
            get
            {
                return this._idContaCredito;
            }
            set
            {
                if (this._idContaCredito != value)
                {
                    this._idContaCredito = value;
                    this.SendPropertyChanged("IdContaCredito");
                }
            }
        }

        /// <summary>
        /// A null value leaves the link unset and is stored as NULL. Assigning null when the value
        /// is already null raises nothing, while assigning 5 over null raises the change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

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
        /// Decimal comparison ignores scale: 50.0 over 50.00 raises nothing, and the old scale is
        /// kept.
        /// </summary>
        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// The discount is stored separately from ValorTotal. No setter subtracts or checks it, so
        /// a discount larger than the total is kept as given.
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

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so null versus an empty string is
                // a change.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        /// <summary>
        /// This free text is handled like Observacoes, with the same comparison and no length check
        /// in the setter.
        /// </summary>
        [Column]
        public string NomeDoContato
        {
            get
            {
                return this._nomeDoContato;
            }
            set
            {
                if (this._nomeDoContato != value)
                {
                    this._nomeDoContato = value;
                    this.SendPropertyChanged("NomeDoContato");
                }
            }
        }
    }
}
