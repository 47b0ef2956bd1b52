/*
 * Carries one AssociacaoDeTag row for LINQ to SQL: an IdTag, the text columns Tela and Rotulo and
 * a bool Obrigatorio, plus the key and row version. Each setter compares with its field, stores a
 * differing value and then calls SendPropertyChanged with the property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AssociacaoDeTag table: a screen that shows the tag, with its label. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AssociacaoDeTag")]
    public class AssociacaoDeTagEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rotulo;
        /// <summary>
        /// A new entity holds false here, and false is what an insert writes if nobody sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _obrigatorio;

        /// <summary>
        /// A database-generated key, 0 until SubmitChanges writes it back.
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
        /// LINQ to SQL checks this version column on UPDATE and DELETE; a stale value makes the
        /// save fail with ChangeConflictException.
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
        /// Nothing here stops two rows from holding the same IdTag and Tela.
        /// </summary>
        [Column]
        public int IdTag
        {
            get
            {
                return this._idTag;
            }
            set
            {
                if (this._idTag != value)
                {
                    this._idTag = value;
                    this.SendPropertyChanged("IdTag");
                }
            }
        }

        [Column]
        public string Tela
        {
            get
            {
                return this._tela;
            }
            set
            {
                // Ordinal, case-sensitive string comparison: a Tela value differing only in case
                // is stored as a change.
                if (this._tela != value)
                {
                    this._tela = value;
                    this.SendPropertyChanged("Tela");
                }
            }
        }

        [Column]
        public string Rotulo
        {
            get
            {
                return this._rotulo;
            }
            set
            {
                if (this._rotulo != value)
                {
                    this._rotulo = value;
                    this.SendPropertyChanged("Rotulo");
                }
            }
        }

        [Column]
        public bool Obrigatorio
        {
            get
            {
                return this._obrigatorio;
            }
            set
            {
                // A plain bool comparison: assigning the current value again makes no call.
                if (this._obrigatorio != value)
                {
                    this._obrigatorio = value;
                    this.SendPropertyChanged("Obrigatorio");
                }
            }
        }
    }
}
