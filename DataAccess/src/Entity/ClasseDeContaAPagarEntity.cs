/*
 * Gives LINQ to SQL a row type with five mapped columns: the generated Id, the version TimeStamp,
 * Nome, and the nullable pair DiasInicial and DiasFinal. Each property guards its private field
 * with an inequality test before assigning it and calling SendPropertyChanged with its own name.
 * No Storage field is named, so LINQ to SQL also loads and saves through these properties. Nothing
 * here relates DiasInicial to DiasFinal: either may be null, or larger than the other.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ClasseDeContaAPagar table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ClasseDeContaAPagar")]
    public class ClasseDeContaAPagarEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger so that only the mapped properties appear when inspecting an
        /// instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _diasInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _diasFinal;

        /// <summary>
        /// Filled by the database on insert and written back through this setter; it stays 0 until
        /// then.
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
        /// LINQ to SQL uses this version value to detect concurrent edits when updating or deleting
        /// the row.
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
                // Arrays compare by reference here, so assigning a fresh copy with identical bytes
                // still raises TimeStamp.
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
                // String inequality is ordinal and case-sensitive: "Abc" to "abc" is a change, and
                // so is null to "".
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public System.Nullable<int> DiasInicial
        {
            get
            {
                return this._diasInicial;
            }
            set
            {
                // Nullable comparison: 5 to 5 and null to null raise nothing; null to 5 or 5 to
                // null both raise.
                if (this._diasInicial != value)
                {
                    this._diasInicial = value;
                    this.SendPropertyChanged("DiasInicial");
                }
            }
        }

        [Column]
        public System.Nullable<int> DiasFinal
        {
            get
            {
                return this._diasFinal;
            }
            set
            {
                if (this._diasFinal != value)
                {
                    this._diasFinal = value;
                    this.SendPropertyChanged("DiasFinal");
                }
            }
        }
    }
}
