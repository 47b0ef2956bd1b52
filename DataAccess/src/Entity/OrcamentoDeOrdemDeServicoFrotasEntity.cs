/*
 * Maps one row of the OrcamentoDeOrdemDeServicoFrotas table for LINQ to SQL. Every column is a
 * property over a debugger-hidden field whose setter compares first, then writes the field and
 * calls the BasicEntity SendPropertyChanged only on a real difference. Most setters use !=, while
 * CnpjDoFornecedor and both URL properties use object.Equals; for strings the two give the same
 * result. Amounts, numbers and text are stored exactly as supplied, and no value is derived from
 * another.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrcamentoDeOrdemDeServicoFrotas table: a supplier's quote of a fleet work order read from the fleet system.
    /// </summary>
    [Table(Name = "OrcamentoDeOrdemDeServicoFrotas")]
    public class OrcamentoDeOrdemDeServicoFrotasEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so each value shows only under its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _medicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDasPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _urlNotaFiscalPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _urlNotaFiscalServicos;

        /// <summary>
        /// Generated by the database on insert; until then a new instance holds 0.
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
        /// Row version refreshed by LINQ to SQL after writes; the setter compares arrays by
        /// reference, so a copy with the same bytes still counts as a change.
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
        public int IdOrdem
        {
            get
            {
                return this._idOrdem;
            }
            set
            {
                if (this._idOrdem != value)
                {
                    this._idOrdem = value;
                    this.SendPropertyChanged("IdOrdem");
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
        /// NumeroDaOS and NumeroDoOrcamento are separate non-nullable ints defaulting to 0; nothing
        /// here links them to IdOrdem or checks them against each other.
        /// </summary>
        [Column]
        public int NumeroDaOS
        {
            get
            {
                return this._numeroDaOS;
            }
            set
            {
                if (this._numeroDaOS != value)
                {
                    this._numeroDaOS = value;
                    this.SendPropertyChanged("NumeroDaOS");
                }
            }
        }

        /// <summary>
        /// Nullable: null means no reading, and a change is raised only when the null state or the
        /// number differs.
        /// </summary>
        [Column]
        public System.Nullable<int> Medicao
        {
            get
            {
                return this._medicao;
            }
            set
            {
                if (this._medicao != value)
                {
                    this._medicao = value;
                    this.SendPropertyChanged("Medicao");
                }
            }
        }

        [Column]
        public int NumeroDoOrcamento
        {
            get
            {
                return this._numeroDoOrcamento;
            }
            set
            {
                if (this._numeroDoOrcamento != value)
                {
                    this._numeroDoOrcamento = value;
                    this.SendPropertyChanged("NumeroDoOrcamento");
                }
            }
        }

        /// <summary>
        /// IdFornecedor may be null while CnpjDoFornecedor holds text, or the reverse; the class
        /// keeps no rule between the two.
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

        [Column]
        public string CnpjDoFornecedor
        {
            get
            {
                return this._cnpjDoFornecedor;
            }
            set
            {
                // object.Equals with strings falls back to string content comparison and treats
                // two nulls as equal, so this behaves like the != used elsewhere. The document
                // text is stored with no digit or format check.
                if (!object.Equals(this._cnpjDoFornecedor, value))
                {
                    this._cnpjDoFornecedor = value;
                    this.SendPropertyChanged("CnpjDoFornecedor");
                }
            }
        }

        /// <summary>
        /// The parts, services and total amounts are stored independently; setting one never
        /// recalculates another. Decimal equality ignores scale, so with 50 held, assigning 50.00
        /// changes nothing.
        /// </summary>
        [Column]
        public decimal ValorDasPecas
        {
            get
            {
                return this._valorDasPecas;
            }
            set
            {
                if (this._valorDasPecas != value)
                {
                    this._valorDasPecas = value;
                    this.SendPropertyChanged("ValorDasPecas");
                }
            }
        }

        [Column]
        public decimal ValorDosServicos
        {
            get
            {
                return this._valorDosServicos;
            }
            set
            {
                if (this._valorDosServicos != value)
                {
                    this._valorDosServicos = value;
                    this.SendPropertyChanged("ValorDosServicos");
                }
            }
        }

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
        /// Plain int defaulting to 0; no ordering or uniqueness is enforced on it here.
        /// </summary>
        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }

        [Column]
        public string UrlNotaFiscalPecas
        {
            get
            {
                return this._urlNotaFiscalPecas;
            }
            set
            {
                // The URL is kept as text, with no parsing or reachability check; null and an
                // empty string count as different values.
                if (!object.Equals(this._urlNotaFiscalPecas, value))
                {
                    this._urlNotaFiscalPecas = value;
                    this.SendPropertyChanged("UrlNotaFiscalPecas");
                }
            }
        }

        [Column]
        public string UrlNotaFiscalServicos
        {
            get
            {
                return this._urlNotaFiscalServicos;
            }
            set
            {
                if (!object.Equals(this._urlNotaFiscalServicos, value))
                {
                    this._urlNotaFiscalServicos = value;
                    this.SendPropertyChanged("UrlNotaFiscalServicos");
                }
            }
        }
    }
}
