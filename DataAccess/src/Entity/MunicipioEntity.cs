/*
 * Maps one row of the Municipio table for LINQ to SQL: the Table and Column attributes bind each
 * property to a column of the same name. Every setter compares the incoming value with its private
 * backing field, and only when they differ stores it and calls the inherited SendPropertyChanged
 * with the property's own name. No column names a Storage field, so LINQ to SQL also writes loaded
 * and database-generated values through these same setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Municipio table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Municipio")]
    public class MunicipioEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so each value shows once, under its
        /// property. They hold the values that the setters compare against.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoIBGE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoTom;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEstado;

        /// <summary>
        /// IsDbGenerated means the database supplies this key on insert, and LINQ to SQL then
        /// writes it back through the setter. Until changes are submitted, Id holds whatever was
        /// assigned, which is 0 by default.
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
        /// LINQ to SQL uses this row version for optimistic concurrency: updates and deletes check
        /// it, and a mismatch makes the submit fail with a change conflict.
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
                // object.Equals compares two arrays by reference, so a new array holding the same
                // bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string CodigoIBGE
        {
            get
            {
                return this._codigoIBGE;
            }
            set
            {
                if (this._codigoIBGE != value)
                {
                    this._codigoIBGE = value;
                    this.SendPropertyChanged("CodigoIBGE");
                }
            }
        }

        [Column]
        public string CodigoTom
        {
            get
            {
                return this._codigoTom;
            }
            set
            {
                if (this._codigoTom != value)
                {
                    this._codigoTom = value;
                    this.SendPropertyChanged("CodigoTom");
                }
            }
        }

        [Column]
        public int IdEstado
        {
            get
            {
                return this._idEstado;
            }
            set
            {
                if (this._idEstado != value)
                {
                    this._idEstado = value;
                    this.SendPropertyChanged("IdEstado");
                }
            }
        }
    }
}
