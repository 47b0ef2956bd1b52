/*
 * Gives LINQ to SQL a row type with seven mapped columns: Id, TimeStamp, the nullable IdPesagem
 * and IdFazenda, the required IdTabela and Data, and the Tipo string. Each property holds its
 * value in a private field and, on assignment, compares old and new with the type's own inequality
 * before storing it and calling SendPropertyChanged with its name. No Storage field is named, so
 * LINQ to SQL loads and saves through the properties. IdTabela and Data are plain value types and
 * always carry a value, while IdPesagem and IdFazenda may be null.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ClassificacaoDeProduto table (grading of the product of a weighing). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ClassificacaoDeProduto")]
    public class ClassificacaoDeProdutoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows; the properties are the mapped members.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTabela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFazenda;

        /// <summary>
        /// Database-generated key, assigned back by LINQ to SQL after insert; 0 on an unsaved
        /// instance.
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
        /// Row version that LINQ to SQL compares on update and delete and reloads after each
        /// submit.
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
                // Reference comparison for arrays: an equal-content copy still raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                // Nullable comparison: null to null is no change, while null to 3 or 3 to null is
                // a change.
                if (this._idPesagem != value)
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }

        [Column]
        public int IdTabela
        {
            get
            {
                return this._idTabela;
            }
            set
            {
                // Plain int: 0 until assigned, and no check that the id exists anywhere.
                if (this._idTabela != value)
                {
                    this._idTabela = value;
                    this.SendPropertyChanged("IdTabela");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // Only ticks are compared, so two DateTimes that differ just in Kind count as
                // equal, and the old Kind stays.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                // Ordinal, case-sensitive test: "a" to "A" raises, null to "" raises, and the text
                // is stored untrimmed.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                // Independent of IdPesagem; either, both or neither may be null.
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }
    }
}
