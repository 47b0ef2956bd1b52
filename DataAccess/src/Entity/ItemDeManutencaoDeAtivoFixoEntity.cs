/*
 * Holds one row of the ItemDeManutencaoDeAtivoFixo table as a LINQ to SQL entity. Each property
 * maps to the column that has its own name, keeps its value in a private field and calls
 * SendPropertyChanged from BasicEntity with that name. The Column attributes name no Storage
 * field, so LINQ to SQL also loads rows through these public setters. IdManutencao ties the item
 * to its parent by a plain int column, and no association is declared in this class.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeManutencaoDeAtivoFixo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeManutencaoDeAtivoFixo")]
    public class ItemDeManutencaoDeAtivoFixoEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides the backing fields from debugger variable windows, so
        /// only the properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idManutencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// Key generated by the database: a new entity holds 0 until the insert runs and LINQ to
        /// SQL writes the generated value back through this setter.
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
                    // The field is written before this call, so anything the call triggers reads
                    // the new value through the getter. The name literal is not checked by the
                    // compiler and has to be renamed together with the property.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Row version that LINQ to SQL checks on update and delete to catch concurrent edits, and
        /// refreshes after each write.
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
                // object.Equals compares array references, so a new array with the same bytes
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdManutencao
        {
            get
            {
                return this._idManutencao;
            }
            set
            {
                if (this._idManutencao != value)
                {
                    this._idManutencao = value;
                    this.SendPropertyChanged("IdManutencao");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                // String != is an ordinal, case-sensitive compare: "abc" to "ABC" counts as a
                // change, while null to null does not.
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal equality ignores scale: 2.0m to 2.00m compares equal, so the field keeps
                // 2.0m and no call is made.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string Unidade
        {
            get
            {
                return this._unidade;
            }
            set
            {
                if (this._unidade != value)
                {
                    this._unidade = value;
                    this.SendPropertyChanged("Unidade");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
