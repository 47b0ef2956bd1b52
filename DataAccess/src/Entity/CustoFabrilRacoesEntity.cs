/*
 * Maps a CustoFabrilRacoes row through LINQ to SQL attributes, holding one Valor for an IdGranja
 * in a given Ano and Mes. Each setter writes its private field and then calls BasicEntity's
 * SendPropertyChanged with the property name as a literal string. Id is generated by the database
 * and TimeStamp is the row version that LINQ to SQL uses to detect a concurrent edit.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CustoFabrilRacoes table: the feed mill's overhead cost of one month charged to a farm.
    /// </summary>
    [Table(Name = "CustoFabrilRacoes")]
    public class CustoFabrilRacoesEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows so only the properties appear while debugging.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ano;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _mes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// Not sent on insert; LINQ to SQL reads the database-generated key back after
        /// SubmitChanges and assigns it through this setter.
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
        /// LINQ to SQL sends this version in the WHERE clause of updates and deletes, so saving a
        /// stale copy fails with a change conflict instead of overwriting.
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
        /// A plain int with no link declared here, so the entity alone does not check that the
        /// IdGranja exists.
        /// </summary>
        [Column]
        public int IdGranja
        {
            get
            {
                return this._idGranja;
            }
            set
            {
                if (this._idGranja != value)
                {
                    this._idGranja = value;
                    this.SendPropertyChanged("IdGranja");
                }
            }
        }

        /// <summary>
        /// Ano and Mes are separate ints with no range check here, so Mes 0 or 13 is stored as
        /// given, and nothing in this class stops two rows from sharing the same IdGranja, Ano and
        /// Mes.
        /// </summary>
        [Column]
        public int Ano
        {
            get
            {
                return this._ano;
            }
            set
            {
                if (this._ano != value)
                {
                    this._ano = value;
                    this.SendPropertyChanged("Ano");
                }
            }
        }

        [Column]
        public int Mes
        {
            get
            {
                return this._mes;
            }
            set
            {
                if (this._mes != value)
                {
                    this._mes = value;
                    this.SendPropertyChanged("Mes");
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
                // Decimal comparison is by value: assigning 100.00m over 100m is treated as
                // unchanged, so the field keeps 100m and no notification is raised.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
