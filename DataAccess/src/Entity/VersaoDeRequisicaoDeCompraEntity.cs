/*
 * Maps one VersaoDeRequisicaoDeCompra row for LINQ to SQL: a generated key, a row version, a
 * requisition id and an int version number. Every property pairs a debugger-hidden backing field
 * with a setter that compares, writes it and calls SendPropertyChanged with the property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VersaoDeRequisicaoDeCompra table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VersaoDeRequisicaoDeCompra")]
    public class VersaoDeRequisicaoDeCompraEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaVersao;

        /// <summary>
        /// The key is left out of inserts and copied back from the database afterwards, so Id is 0
        /// on an entity that has not been submitted.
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
        /// Row version for optimistic concurrency: updates and deletes match on it, and fail with a
        /// change conflict if another writer changed the row first.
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
                // A reference comparison, so a new array holding the same bytes is still written
                // and announced.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdRequisicao
        {
            get
            {
                return this._idRequisicao;
            }
            set
            {
                if (this._idRequisicao != value)
                {
                    this._idRequisicao = value;
                    this.SendPropertyChanged("IdRequisicao");
                }
            }
        }

        /// <summary>
        /// Stored as given: nothing in this class numbers versions or keeps a number unique for one
        /// IdRequisicao.
        /// </summary>
        [Column]
        public int NumeroDaVersao
        {
            get
            {
                return this._numeroDaVersao;
            }
            set
            {
                if (this._numeroDaVersao != value)
                {
                    this._numeroDaVersao = value;
                    this.SendPropertyChanged("NumeroDaVersao");
                }
            }
        }
    }
}
