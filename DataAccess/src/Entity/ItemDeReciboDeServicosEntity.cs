/*
 * Maps one row of the ItemDeReciboDeServicos table to an object for LINQ to SQL. It has a
 * database-generated key, a version column, plain int ids for IdRecibo, IdContaCredito and
 * IdUnidadeDeNegocio, a text Descricao, a decimal Valor and an optional IdContrato. Each setter
 * stores the value and calls the inherited SendPropertyChanged with the property's own name only
 * when the value differs. As a result, assigning the same value twice raises the change at most
 * once.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeReciboDeServicos table (the services a receipt charges, each credited to its own account and business unit). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeReciboDeServicos")]
    public class ItemDeReciboDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger windows. A new instance starts with 0 ids,
        /// 0m value and null strings and arrays.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRecibo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContrato;

        /// <summary>
        /// The database generates the key on insert, and LINQ to SQL stores it through this setter,
        /// which then raises "Id". Before that a new instance reads 0.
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
        /// IsVersion makes LINQ to SQL compare this column on update and delete to detect a row
        /// changed elsewhere.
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
                // object.Equals compares the two array references, not their bytes, so any new
                // array instance raises "TimeStamp".
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdRecibo
        {
            get
            {
                return this._idRecibo;
            }
            set
            {
                if (this._idRecibo != value)
                {
                    this._idRecibo = value;
                    this.SendPropertyChanged("IdRecibo");
                }
            }
        }

        /// <summary>
        /// IdContaCredito and IdUnidadeDeNegocio are non-nullable ints, so each row carries a
        /// number for both. Unset, they read 0, and assigning 0 then raises nothing.
        /// </summary>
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

        [Column]
        public int IdUnidadeDeNegocio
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
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                // The comparison is ordinal and case-sensitive: "abc" to "ABC" raises "Descricao",
                // and null to "" raises it too.
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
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
                // Decimal equality ignores trailing zeros: 10.00m to 10m raises no change and
                // leaves 10.00m stored.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        /// <summary>
        /// IdContrato is the only nullable id in this class. null to null is no change, and 5 to
        /// null raises "IdContrato".
        /// </summary>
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
    }
}
