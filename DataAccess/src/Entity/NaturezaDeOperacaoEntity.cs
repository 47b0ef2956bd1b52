/*
 * Maps one row of the NaturezaDeOperacao table for LINQ to SQL: a database-generated key, a row
 * version, a description and two bool flags. Every setter compares with its backing field and only
 * on a difference stores the value and calls the inherited SendPropertyChanged, so assigning the
 * current value does nothing.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NaturezaDeOperacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NaturezaDeOperacao")]
    public class NaturezaDeOperacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isContabilizavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isContratoDeVendaObrigatorio;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back through the
        /// setter, raising the change for Id.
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
        /// This version column serves LINQ to SQL concurrency checks and is refreshed after insert
        /// and update.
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
                // Arrays are compared by reference, so a new array with the same bytes is still
                // treated as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // The comparison is ordinal and case-sensitive, and null and an empty string count
                // as different.
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// This is a non-nullable bool, so a new entity starts with false until it is assigned.
        /// </summary>
        [Column]
        public bool IsContabilizavel
        {
            get
            {
                return this._isContabilizavel;
            }
            set
            {
                if (this._isContabilizavel != value)
                {
                    this._isContabilizavel = value;
                    this.SendPropertyChanged("IsContabilizavel");
                }
            }
        }

        /// <summary>
        /// This flag also defaults to false. The two flags are independent, and no setter ties one
        /// to the other.
        /// </summary>
        [Column]
        public bool IsContratoDeVendaObrigatorio
        {
            get
            {
                return this._isContratoDeVendaObrigatorio;
            }
            set
            {
                if (this._isContratoDeVendaObrigatorio != value)
                {
                    this._isContratoDeVendaObrigatorio = value;
                    this.SendPropertyChanged("IsContratoDeVendaObrigatorio");
                }
            }
        }
    }
}
