/*
 * Maps one row linking a supplier invoice to the invoice it refers to, as an object LINQ to SQL
 * can load, track and save. Each column property wraps a private field. Each setter compares the
 * new value with the stored one and calls SendPropertyChanged with the property's name only when
 * they differ, so assigning an equal value makes no call.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaReferenciada table: the sales invoice or supplier invoice that a supplier invoice refers to (a return refers to the sale it returns). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaReferenciada")]
    public class NotaReferenciadaEntity : BasicEntity
    {
        /// <summary>
        /// Fields hold the column values. DebuggerBrowsable Never hides them in debugger windows,
        /// so only the properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaDeSaidaReferenciada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idNotaDeFornecedorReferenciada;

        /// <summary>
        /// The database generates the key on insert and LINQ to SQL fills it in after submit, so an
        /// unsaved entity holds 0 unless it is set.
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
        /// Row version that LINQ to SQL uses for optimistic concurrency: it is checked on update
        /// and delete and refreshed after each save.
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
                // object.Equals on arrays compares references, so a new array with the same bytes
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdNotaDeSaidaReferenciada
        {
            get
            {
                return this._idNotaDeSaidaReferenciada;
            }
            set
            {
                // Nullable != treats two nulls as equal. Null to null makes no call, while null to
                // 7 or 7 to null does.
                if (this._idNotaDeSaidaReferenciada != value)
                {
                    this._idNotaDeSaidaReferenciada = value;
                    this.SendPropertyChanged("IdNotaDeSaidaReferenciada");
                }
            }
        }

        /// <summary>
        /// Nullable like the sale reference, and set independently of it.
        /// </summary>
        [Column]
        public System.Nullable<int> IdNotaDeFornecedorReferenciada
        {
            get
            {
                return this._idNotaDeFornecedorReferenciada;
            }
            set
            {
                if (this._idNotaDeFornecedorReferenciada != value)
                {
                    this._idNotaDeFornecedorReferenciada = value;
                    this.SendPropertyChanged("IdNotaDeFornecedorReferenciada");
                }
            }
        }
    }
}
