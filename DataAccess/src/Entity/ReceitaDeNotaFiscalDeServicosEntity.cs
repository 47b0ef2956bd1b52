/*
 * Holds one row of the ReceitaDeNotaFiscalDeServicos table for LINQ to SQL: a private field per
 * column behind a public property that reports changes through SendPropertyChanged. Each property
 * carries a Column attribute with no Name or Storage. LINQ to SQL therefore maps it to the column
 * of the same name and reads and writes it through the property, so materializing a row runs every
 * setter. Id and TimeStamp override members of BasicEntity, and the rest are declared here.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ReceitaDeNotaFiscalDeServicos table (how a service invoice's value is split among revenue accounts, business units and contracts). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ReceitaDeNotaFiscalDeServicos")]
    public class ReceitaDeNotaFiscalDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so inspect the properties
        /// while debugging.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database generates this key on insert and LINQ to SQL reads it back after
        /// SubmitChanges, so a new entity shows 0 until then.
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
        /// Row-version column that LINQ to SQL uses for optimistic concurrency and refreshes after
        /// each submit. object.Equals compares the two arrays by reference, so a new array holding
        /// the same bytes still counts as a change.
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
        /// Plain integer key with no Association mapping in this class, so the invoice row is not
        /// loaded through it.
        /// </summary>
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

        /// <summary>
        /// The lifted != treats two nulls as equal and null versus 5 as different, so clearing an
        /// already empty value raises nothing.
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
        public System.Nullable<int> IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so assigning 100.00m over 100.0m is no change: the field
        /// keeps 100.0m and no notification is raised.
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
    }
}
