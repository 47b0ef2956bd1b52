/*
 * Maps one row of the OrdemDeRequisicaoDeMaterial table for LINQ to SQL, holding one
 * IdRequisicaoDeMaterial and one IdOrdemDeServico beside the generated key and the row version.
 * Setters store a differing value before calling the inherited SendPropertyChanged, so handlers
 * see the updated property.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeRequisicaoDeMaterial table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeRequisicaoDeMaterial")]
    public class OrdemDeRequisicaoDeMaterialEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRequisicaoDeMaterial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;

        /// <summary>
        /// The database supplies this key on insert and LINQ to SQL writes it back; before that a
        /// new entity reads 0.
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
        /// LINQ to SQL checks this version on update and delete and raises a change conflict if the
        /// row changed since it was read.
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
                // Array comparison here is by reference, so a new array with identical bytes is
                // still reported as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Both ids are non-nullable ints, so an entity always carries both; an unassigned one
        /// stays 0 rather than null.
        /// </summary>
        [Column]
        public int IdRequisicaoDeMaterial
        {
            get
            {
                return this._idRequisicaoDeMaterial;
            }
            set
            {
                if (this._idRequisicaoDeMaterial != value)
                {
                    this._idRequisicaoDeMaterial = value;
                    this.SendPropertyChanged("IdRequisicaoDeMaterial");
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
                if (this._idOrdemDeServico != value)
                {
                    this._idOrdemDeServico = value;
                    this.SendPropertyChanged("IdOrdemDeServico");
                }
            }
        }
    }
}
