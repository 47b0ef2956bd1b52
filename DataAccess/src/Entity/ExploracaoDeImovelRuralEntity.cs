/*
 * Maps one row of the ExploracaoDeImovelRural table, tying IdImovel and IdEmpresa to a period with
 * a required start date and an optional end date. LINQ to SQL maps each property to a same-named
 * column, lets the database generate Id and uses TimeStamp for concurrency checks. No Storage
 * field is named, so LINQ to SQL sets values through the properties when loading or writing back,
 * and each setter that sees a different value calls SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ExploracaoDeImovelRural table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ExploracaoDeImovelRural")]
    public class ExploracaoDeImovelRuralEntity : BasicEntity
    {
        /// <summary>
        /// The debugger hides these fields, so each value is shown only through its mapped
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idImovel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataFinal;

        /// <summary>
        /// The key comes from the database on insert, and LINQ to SQL writes it back through this
        /// setter. Before that, it is the int default of 0.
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
        /// The row version lets LINQ to SQL reject an update or delete when the row changed after
        /// it was read.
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
                // Arrays compare by reference under object.Equals, so a new array with equal bytes
                // still raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdImovel
        {
            get
            {
                return this._idImovel;
            }
            set
            {
                if (this._idImovel != value)
                {
                    this._idImovel = value;
                    this.SendPropertyChanged("IdImovel");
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
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                // DateTime inequality looks only at ticks, so resetting the same instant with a
                // different Kind raises nothing.
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                // Under the lifted comparison, null and a date differ, so setting an end date on
                // an open period, or clearing it, raises the change.
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }
    }
}
