/*
 * Gives LINQ to SQL a typed row for capitalised crop costs. The Table and Column attributes tie
 * the class and its properties to the table, and every property keeps its value in a private field
 * hidden from the debugger. Id and TimeStamp override BasicEntity members, so code holding the
 * base type reaches this row's key and version through them. The three foreign keys are plain
 * ints, so a new instance holds 0 in each until assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AtivacaoDeCustos table: one capitalisation of a crop's costs of an agricultural year in a company. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AtivacaoDeCustos")]
    public class AtivacaoDeCustosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCultura;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL copies it back after
        /// SubmitChanges; a new instance reads 0 until then.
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
        /// Version column: LINQ to SQL uses it to detect concurrent edits on update and delete, and
        /// refreshes it after each write.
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
                // object.Equals compares arrays by reference, so a new array holding the same
                // bytes still raises the change.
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
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public int IdCultura
        {
            get
            {
                return this._idCultura;
            }
            set
            {
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }
    }
}
