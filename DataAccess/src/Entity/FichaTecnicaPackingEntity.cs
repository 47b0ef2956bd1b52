/*
 * Holds one FichaTecnicaPacking row as a LINQ to SQL entity. Each mapped property keeps its value
 * in a private field and, on a real change, calls the inherited SendPropertyChanged with its own
 * name. Id and TimeStamp override BasicEntity members, so code that works through the base type
 * reaches the key and version of this table.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FichaTecnicaPacking table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FichaTecnicaPacking")]
    public class FichaTecnicaPackingEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows, so the inspector shows each value once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoLiquido;

        /// <summary>
        /// The database assigns this key on insert. LINQ to SQL then writes the generated value
        /// back, so a new entity holds its default zero until it is submitted.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals compares arrays by reference. A fresh array with identical bytes
                // therefore still counts as a change, while null replaced by null does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public int IdProduto
        {
            get
            {
                return this._idProduto;
            }
            set
            {
                if (this._idProduto != value)
                {
                    this._idProduto = value;
                    this.SendPropertyChanged("IdProduto");
                }
            }
        }

        [Column]
        public decimal PesoLiquido
        {
            get
            {
                return this._pesoLiquido;
            }
            set
            {
                // decimal compares by value, so setting 2.50m over 2.5m is no change: the
                // notification is skipped and the field keeps the old scale.
                if (this._pesoLiquido != value)
                {
                    this._pesoLiquido = value;
                    this.SendPropertyChanged("PesoLiquido");
                }
            }
        }
    }
}
