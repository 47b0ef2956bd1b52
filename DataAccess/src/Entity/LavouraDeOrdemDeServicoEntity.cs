/*
 * Holds one LavouraDeOrdemDeServico row as a LINQ to SQL entity. It ties an ordem de servico to a
 * lavoura with a decimal area and an integer sequence. Each property returns its private field on
 * read. On write, it compares the new value with the field and, only on a difference, stores it
 * and calls the inherited SendPropertyChanged with the property's name. Id and TimeStamp override
 * BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LavouraDeOrdemDeServico table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LavouraDeOrdemDeServico")]
    public class LavouraDeOrdemDeServicoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are suppressed in the debugger so inspection shows only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _area;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;

        /// <summary>
        /// Generated by the database on insert and copied back by LINQ to SQL after the submit, so
        /// a new instance reads 0 until then.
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
        /// The row version is checked by LINQ to SQL on update and delete, and a mismatch with the
        /// stored row makes the submit fail with a change conflict.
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
                // Reference comparison: a distinct array with identical bytes still counts as a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Both link columns are plain ints, so an unset link is 0 and is sent as 0, not NULL.
        /// </summary>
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
        public int IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public decimal Area
        {
            get
            {
                return this._area;
            }
            set
            {
                // Scale is not compared: with 12.5 stored, setting 12.50 leaves the field at 12.5
                // and raises nothing.
                if (this._area != value)
                {
                    this._area = value;
                    this.SendPropertyChanged("Area");
                }
            }
        }

        /// <summary>
        /// The value is stored exactly as given, and no ordering or uniqueness is enforced at this
        /// level.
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
    }
}
