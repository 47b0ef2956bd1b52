/*
 * Holds one IngredienteDeBateladaDeRacao row as a LINQ to SQL entity, linking IdBatelada and
 * IdProduto with a Quantidade and a Tolerancia. Each property reads a private field, and its
 * setter writes the field and calls SendPropertyChanged with the property name. The database
 * generates Id, and TimeStamp is the version LINQ to SQL checks before update or delete.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the IngredienteDeBateladaDeRacao table (the ingredients a feed batch takes from its formula, scaled to the batch). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "IngredienteDeBateladaDeRacao")]
    public class IngredienteDeBateladaDeRacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _tolerancia;

        /// <summary>
        /// Id stays 0 on a new object until SubmitChanges inserts the row and LINQ to SQL writes
        /// the generated key back through this setter.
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
        /// As the IsVersion column it is compared on update and delete. A mismatch makes
        /// SubmitChanges fail with a change conflict.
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
                // This is a reference comparison, so a new byte array counts as different even
                // with identical bytes.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdBatelada
        {
            get
            {
                return this._idBatelada;
            }
            set
            {
                // Both foreign ids are plain ints, so neither can be left empty. Nothing here
                // checks that they point at existing rows.
                if (this._idBatelada != value)
                {
                    this._idBatelada = value;
                    this.SendPropertyChanged("IdBatelada");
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
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal != ignores trailing zeros. Replacing 2.5 with 2.50 raises nothing and
                // keeps the old scale.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal Tolerancia
        {
            get
            {
                return this._tolerancia;
            }
            set
            {
                // Tolerancia is stored on its own. Nothing here compares Quantidade against it.
                if (this._tolerancia != value)
                {
                    this._tolerancia = value;
                    this.SendPropertyChanged("Tolerancia");
                }
            }
        }
    }
}
