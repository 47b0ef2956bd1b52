/*
 * Holds one row of the PrincipioAtivo table as a LINQ to SQL entity: a name and a concentration
 * linked to a stock item by IdItemDeEstoque. Setters assign the backing field and call the
 * inherited SendPropertyChanged with the property name only when the value differs. Id comes from
 * the database on insert, and TimeStamp is the version column. Because no Storage field is named,
 * LINQ to SQL reads and writes these columns through the properties.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PrincipioAtivo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PrincipioAtivo")]
    public class PrincipioAtivoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _concentracao;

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
        /// object.Equals treats two null arrays as equal, so clearing an already-null TimeStamp
        /// raises nothing.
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
        /// This is a non-nullable int, so an entity never set here carries 0 rather than null.
        /// </summary>
        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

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

        /// <summary>
        /// Concentracao is kept as free text, not a number, and nothing here checks its format.
        /// </summary>
        [Column]
        public string Concentracao
        {
            get
            {
                return this._concentracao;
            }
            set
            {
                if (this._concentracao != value)
                {
                    this._concentracao = value;
                    this.SendPropertyChanged("Concentracao");
                }
            }
        }
    }
}
