/*
 * Holds one Perfil row for LINQ to SQL: a database-generated Id, a version stamp and a Nome. Each
 * is changed through a setter that stores the value and then calls SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Perfil table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Perfil")]
    public class PerfilEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;

        /// <summary>
        /// The database assigns this on insert and LINQ to SQL writes it back; a new instance holds
        /// 0 until then.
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
        /// Arrays are compared by reference, so a new array with the same bytes still raises the
        /// change.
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
        /// Uses ordinal comparison, so a change of letter case alone counts as a change.
        /// </summary>
        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }
    }
}
