/*
 * Maps one ValorDeTag row for LINQ to SQL, pairing an int IdTag with a string Valor. Each setter
 * stores a value and calls the inherited SendPropertyChanged with its property name only when the
 * value differs from the current one. Id and TimeStamp override base members as the generated key
 * and the row-version column.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ValorDeTag table: one value a tag may take. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ValorDeTag")]
    public class ValorDeTagEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _valor;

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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison: a fresh byte array with equal contents still counts as
                // different, so it replaces the field and notifies.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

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
        public string Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // String != compares characters ordinally, so an equal string from another source
                // is ignored, while null and an empty string count as different values.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
