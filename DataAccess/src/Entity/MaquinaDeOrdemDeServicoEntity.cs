/*
 * Holds one row of the MaquinaDeOrdemDeServico table for LINQ to SQL: a link row whose only data
 * are two integer keys, IdOrdemDeServico and IdItemDeImobilizado, beside the generated Id and the
 * TimeStamp row version it overrides from BasicEntity. Each property is mapped to a column of its
 * own name and goes through its accessors, each setter calling the inherited SendPropertyChanged
 * with the property name after storing the field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MaquinaDeOrdemDeServico table: a machine (fixed-asset item) a field service order uses. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MaquinaDeOrdemDeServico")]
    public class MaquinaDeOrdemDeServicoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;

        /// <summary>
        /// Key assigned by the database; a new entity holds 0 unless set, until the insert is
        /// submitted.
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
        /// Row-version column LINQ to SQL checks for optimistic concurrency on update and delete.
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
                // Array comparison is by reference, so an equal-content but different array still
                // raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdOrdemDeServico
        {
            get
            {
                return this._idOrdemDeServico;
            }
            set
            {
                // Both link keys are plain ints, so an unset one stays 0; nothing in this class
                // checks that the pair is unique.
                if (this._idOrdemDeServico != value)
                {
                    this._idOrdemDeServico = value;
                    this.SendPropertyChanged("IdOrdemDeServico");
                }
            }
        }

        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }
    }
}
