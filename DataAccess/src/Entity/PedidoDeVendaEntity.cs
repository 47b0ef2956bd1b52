/*
 * Holds one PedidoDeVenda row for LINQ to SQL, mapping a generated Id, a version stamp, IdEmpresa,
 * IdCliente, DataDeEmissao and NumeroDoPedido to columns of the same name. Setters store the value
 * before calling SendPropertyChanged. No association is mapped, so the two ids are plain numbers.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PedidoDeVenda table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PedidoDeVenda")]
    public class PedidoDeVendaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoPedido;

        /// <summary>
        /// LINQ to SQL leaves this database-generated key out of the insert and writes the assigned
        /// value back afterwards.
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
        /// Version stamp that LINQ to SQL compares on update to catch concurrent edits. Since
        /// arrays are compared by reference, a new array with the same bytes still raises the
        /// change.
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
        /// Non-nullable, so an instance that is never assigned inserts 0.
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

        /// <summary>
        /// Non-nullable, so a new instance holds DateTime.MinValue until set. Comparison uses ticks
        /// only, so a value that differs just in Kind leaves the stored one unchanged.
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
        /// Kept as text rather than a number, so leading zeros and letters are preserved. Equality
        /// is ordinal, so "0012" and "12" are different values.
        /// </summary>
        [Column]
        public string NumeroDoPedido
        {
            get
            {
                return this._numeroDoPedido;
            }
            set
            {
                if (this._numeroDoPedido != value)
                {
                    this._numeroDoPedido = value;
                    this.SendPropertyChanged("NumeroDoPedido");
                }
            }
        }
    }
}
