/*
 * Maps one row of this table, with a quantity, as an object for LINQ to SQL. Each column sits
 * behind a property whose setter stores and announces only real changes through
 * SendPropertyChanged. The class declares no association members, so related rows are reached only
 * through the integer values IdContrato and IdItemDeOrdem.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CompraVinculadaAContratoDeVenda table (purchase order items whose grain a sale contract resells). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "CompraVinculadaAContratoDeVenda")]
    public class CompraVinculadaAContratoDeVendaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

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
                // object.Equals on two arrays compares references, not bytes. Assigning a freshly
                // read array with the same content still counts as a change and raises the
                // notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// With no Name given, the column name is taken from the property name, so renaming
        /// IdContrato also renames the column that LINQ to SQL queries.
        /// </summary>
        [Column]
        public int IdContrato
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

        [Column]
        public int IdItemDeOrdem
        {
            get
            {
                return this._idItemDeOrdem;
            }
            set
            {
                if (this._idItemDeOrdem != value)
                {
                    this._idItemDeOrdem = value;
                    this.SendPropertyChanged("IdItemDeOrdem");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    // The name is passed as a literal string, and renaming the property leaves it
                    // unchanged, so the two must be kept in step.
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
