/*
 * Represents one payment notice row for LINQ to SQL. It records the company and supplier it
 * concerns, the amount and payment date, when it was sent, how it was paid, and the address and
 * text used. It also holds optional links to a receipt model and a financial movement. Supplier
 * name and tax id are separate text columns next to IdFornecedor and are not derived from it here.
 * Each setter stores a value and calls SendPropertyChanged with its property name only when the
 * value differs.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotificacaoDePagamento table: the notice e-mailed to a supplier about a payment. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotificacaoDePagamento")]
    public class NotificacaoDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields. The debugger hides them, so inspection goes through the properties and
        /// their change checks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoPagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoEnvio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idModeloDoRecibo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpfDoFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMovimentacaoFinanceira;

        /// <summary>
        /// Database-generated key. LINQ to SQL sets it after the insert is submitted, and an
        /// unsaved notice holds 0.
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
        /// Version column that LINQ to SQL checks on update and delete for optimistic concurrency
        /// and refreshes after saving.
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
                // object.Equals on byte arrays compares references, so a new array with identical
                // bytes is still stored and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // Non-nullable id, so a new notice holds 0 here until a company is assigned.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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

        /// <summary>
        /// Mapped as a decimal column. The value is kept exactly as given, with no rounding in this
        /// class.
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
                // Decimal == ignores scale: 10.5m and 10.50m are equal, so that assignment makes
                // no call and the field keeps 10.5m.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        [Column]
        public System.DateTime DataDoPagamento
        {
            get
            {
                return this._dataDoPagamento;
            }
            set
            {
                // DateTime comparison uses ticks only, so the same ticks tagged with another Kind
                // make no call and the old Kind stays.
                if (this._dataDoPagamento != value)
                {
                    this._dataDoPagamento = value;
                    this.SendPropertyChanged("DataDoPagamento");
                }
            }
        }

        [Column]
        public System.DateTime DataDoEnvio
        {
            get
            {
                return this._dataDoEnvio;
            }
            set
            {
                // The send date follows the same ticks-only rule. It is independent of
                // DataDoPagamento, and no order between the two is checked here.
                if (this._dataDoEnvio != value)
                {
                    this._dataDoEnvio = value;
                    this.SendPropertyChanged("DataDoEnvio");
                }
            }
        }

        [Column]
        public string FormaDePagamento
        {
            get
            {
                return this._formaDePagamento;
            }
            set
            {
                // Free text compared by content; null and the empty string are different values.
                if (this._formaDePagamento != value)
                {
                    this._formaDePagamento = value;
                    this.SendPropertyChanged("FormaDePagamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdModeloDoRecibo
        {
            get
            {
                return this._idModeloDoRecibo;
            }
            set
            {
                // Optional receipt model: null to null makes no call, and null to 4 does.
                if (this._idModeloDoRecibo != value)
                {
                    this._idModeloDoRecibo = value;
                    this.SendPropertyChanged("IdModeloDoRecibo");
                }
            }
        }

        [Column]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                // The address is stored as given; no format check happens in this setter.
                if (this._email != value)
                {
                    this._email = value;
                    this.SendPropertyChanged("Email");
                }
            }
        }

        [Column]
        public string Texto
        {
            get
            {
                return this._texto;
            }
            set
            {
                // The whole message body is compared, so any edit raises the change.
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }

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
        public string CnpjCpfDoFavorecido
        {
            get
            {
                return this._cnpjCpfDoFavorecido;
            }
            set
            {
                // Tax id is kept as text, so "123" and "123 " differ and a formatting change
                // counts as a change.
                if (this._cnpjCpfDoFavorecido != value)
                {
                    this._cnpjCpfDoFavorecido = value;
                    this.SendPropertyChanged("CnpjCpfDoFavorecido");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMovimentacaoFinanceira
        {
            get
            {
                return this._idMovimentacaoFinanceira;
            }
            set
            {
                // Optional link to a financial movement. It is cleared with null and compared with
                // the same nullable rule as the receipt model.
                if (this._idMovimentacaoFinanceira != value)
                {
                    this._idMovimentacaoFinanceira = value;
                    this.SendPropertyChanged("IdMovimentacaoFinanceira");
                }
            }
        }
    }
}
