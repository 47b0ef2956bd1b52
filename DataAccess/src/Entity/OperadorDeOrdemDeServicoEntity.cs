/*
 * Maps one row of the OperadorDeOrdemDeServico table, a pair of int ids with its own generated key
 * and row version, for LINQ to SQL. Each setter updates its field and calls the BasicEntity
 * SendPropertyChanged only when the new value differs from the held one.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OperadorDeOrdemDeServico table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OperadorDeOrdemDeServico")]
    public class OperadorDeOrdemDeServicoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields stay hidden in the debugger; the properties show the values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOperador;

        /// <summary>
        /// The database assigns this key on insert, so it reads 0 on a new instance until the
        /// insert is submitted.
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
        /// Row version that LINQ to SQL refreshes after writes. Its setter compares arrays by
        /// reference, not content.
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
        /// The mapping declares no uniqueness on the pair of ids, so as far as this class is
        /// concerned the same IdOrdemDeServico and IdOperador can appear on several rows.
        /// </summary>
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

        /// <summary>
        /// Both ids are non-nullable ints defaulting to 0, so a link built without assigning them
        /// carries 0 rather than null.
        /// </summary>
        [Column]
        public int IdOperador
        {
            get
            {
                return this._idOperador;
            }
            set
            {
                if (this._idOperador != value)
                {
                    this._idOperador = value;
                    this.SendPropertyChanged("IdOperador");
                }
            }
        }
    }
}
