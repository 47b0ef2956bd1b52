/*
 * Maps one ApontamentoDeMaoDeObra row through LINQ to SQL. It points at a service order by
 * IdOrdemDeServico and holds a reference date, a target and two pay rates. Each property is backed
 * by a private field hidden from the debugger, and its setter writes the field and calls
 * SendPropertyChanged only when the value differs. The class only stores these numbers; no method
 * here computes pay from Meta and the two rates.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ApontamentoDeMaoDeObra table: the labour records of a field service order (date, target and pay per unit below and above the target). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ApontamentoDeMaoDeObra")]
    public class ApontamentoDeMaoDeObraEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Plain int, so an unset order id is 0; the class does not check that it names an existing
        /// order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _meta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _remuneracaoPorUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _remuneracaoPorUnidadeAcimaDaMeta;

        /// <summary>
        /// Database-generated key, absent from the INSERT and written back through this setter once
        /// the row exists.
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
        /// A version column: an UPDATE or DELETE carrying an outdated TimeStamp finds no matching
        /// row, and LINQ to SQL raises a change conflict instead of overwriting.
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
        public int IdOrdemDeServico
        {
            get
            {
                return this._idOrdemDeServico;
            }
            set
            {
                if (this._idOrdemDeServico != value)
                {
                    this._idOrdemDeServico = value;
                    this.SendPropertyChanged("IdOrdemDeServico");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                // Equal ticks count as equal regardless of Kind, so only a value with different
                // ticks raises a change.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public decimal Meta
        {
            get
            {
                return this._meta;
            }
            set
            {
                // Decimal comparison by value: a Meta of 100m replaced by 100.00m raises nothing.
                if (this._meta != value)
                {
                    this._meta = value;
                    this.SendPropertyChanged("Meta");
                }
            }
        }

        [Column]
        public decimal RemuneracaoPorUnidade
        {
            get
            {
                return this._remuneracaoPorUnidade;
            }
            set
            {
                if (this._remuneracaoPorUnidade != value)
                {
                    this._remuneracaoPorUnidade = value;
                    this.SendPropertyChanged("RemuneracaoPorUnidade");
                }
            }
        }

        [Column]
        public decimal RemuneracaoPorUnidadeAcimaDaMeta
        {
            get
            {
                return this._remuneracaoPorUnidadeAcimaDaMeta;
            }
            set
            {
                // No rule here requires this rate to exceed RemuneracaoPorUnidade; both are stored
                // exactly as assigned.
                if (this._remuneracaoPorUnidadeAcimaDaMeta != value)
                {
                    this._remuneracaoPorUnidadeAcimaDaMeta = value;
                    this.SendPropertyChanged("RemuneracaoPorUnidadeAcimaDaMeta");
                }
            }
        }
    }
}
