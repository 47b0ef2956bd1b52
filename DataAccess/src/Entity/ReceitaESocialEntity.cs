/*
 * Holds one row of the ReceitaESocial table for LINQ to SQL, with a field per column and a
 * property that reports real changes through SendPropertyChanged. With no Storage named in the
 * Column attributes, loading a row goes through these setters. Id and TimeStamp override
 * BasicEntity members, and the remaining columns are declared here.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ReceitaESocial table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ReceitaESocial")]
    public class ReceitaESocialEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebito;

        /// <summary>
        /// Database-generated key that is filled in after insert, so it stays 0 on a new entity
        /// until SubmitChanges.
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
        /// Version column checked by LINQ to SQL on update and delete. The arrays are compared by
        /// reference, so an equal-content copy still raises a change.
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
        /// String != is an ordinal, case-sensitive value comparison, so changing "a1" to "A1"
        /// raises a change, and so does null to "".
        /// </summary>
        [Column]
        public string Codigo
        {
            get
            {
                return this._codigo;
            }
            set
            {
                if (this._codigo != value)
                {
                    this._codigo = value;
                    this.SendPropertyChanged("Codigo");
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
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// The nullable type lets the column hold no account. Two nulls compare equal, so assigning
        /// null to an unset value raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebito
        {
            get
            {
                return this._idContaDebito;
            }
            set
            {
                if (this._idContaDebito != value)
                {
                    this._idContaDebito = value;
                    this.SendPropertyChanged("IdContaDebito");
                }
            }
        }
    }
}
