/*
 * LINQ to SQL row class that pairs an IdPasta with an IdUsuario. It has a database-assigned Id and
 * a version stamp, and no other behaviour beyond the change check in each setter.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PermissaoDePasta table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PermissaoDePasta")]
    public class PermissaoDePastaEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from debugger views, and each one is read and written only
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPasta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;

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
        /// The version column takes part in optimistic concurrency: updates and deletes match on
        /// it, and LINQ to SQL refreshes it after each write.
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
        /// [Column] has no Name here, so the mapped column name is the property name, IdPasta.
        /// </summary>
        [Column]
        public int IdPasta
        {
            get
            {
                return this._idPasta;
            }
            set
            {
                // The string passed to SendPropertyChanged is this property's own name, so a
                // rename must change both together.
                if (this._idPasta != value)
                {
                    this._idPasta = value;
                    this.SendPropertyChanged("IdPasta");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    // An unset field stays 0 and is inserted as 0, and assigning 0 to a new object
                    // raises no notification.
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }
    }
}
