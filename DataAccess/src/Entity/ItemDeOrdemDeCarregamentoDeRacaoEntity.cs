/*
 * Holds one row of the ItemDeOrdemDeCarregamentoDeRacao table as a LINQ to SQL entity, with
 * private fields behind public properties. Each setter stores the value and calls the base class's
 * SendPropertyChanged with the property's name only when the value differs from the stored one.
 * The key is generated by the database and TimeStamp is the row-version column, both overriding
 * members of BasicEntity. No property derives its value from another.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeOrdemDeCarregamentoDeRacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeOrdemDeCarregamentoDeRacao")]
    public class ItemDeOrdemDeCarregamentoDeRacaoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger views, leaving only the mapped properties
        /// visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDePedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDaCaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoLacre;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;

        /// <summary>
        /// Generated by the database on insert; an unsaved item reads 0 here.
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
        /// Row-version column that LINQ to SQL compares on update and delete to catch concurrent
        /// edits.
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
                // Arrays compare by reference under object.Equals, so a fresh array with identical
                // bytes is still stored and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable like IdItemDePedido and IdItemDeEstoque, so a new item holds 0 in each
        /// until they are assigned.
        /// </summary>
        [Column]
        public int IdOrdem
        {
            get
            {
                return this._idOrdem;
            }
            set
            {
                if (this._idOrdem != value)
                {
                    this._idOrdem = value;
                    this.SendPropertyChanged("IdOrdem");
                }
            }
        }

        [Column]
        public int IdItemDePedido
        {
            get
            {
                return this._idItemDePedido;
            }
            set
            {
                if (this._idItemDePedido != value)
                {
                    this._idItemDePedido = value;
                    this.SendPropertyChanged("IdItemDePedido");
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
                // Compared by numeric value, so 5.0 assigned over 5.000 leaves the stored scale
                // and calls nothing.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// Optional link, null when no value is set; the lifted != reports a change from null to a
        /// number and back.
        /// </summary>
        [Column]
        public System.Nullable<int> IdBatelada
        {
            get
            {
                return this._idBatelada;
            }
            set
            {
                if (this._idBatelada != value)
                {
                    this._idBatelada = value;
                    this.SendPropertyChanged("IdBatelada");
                }
            }
        }

        /// <summary>
        /// Nullable number, so an unset value is null rather than 0.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroDaCaixa
        {
            get
            {
                return this._numeroDaCaixa;
            }
            set
            {
                if (this._numeroDaCaixa != value)
                {
                    this._numeroDaCaixa = value;
                    this.SendPropertyChanged("NumeroDaCaixa");
                }
            }
        }

        [Column]
        public string NumeroDoLacre
        {
            get
            {
                return this._numeroDoLacre;
            }
            set
            {
                // String != compares text, so an equal string from another instance causes no
                // change call, while null and an empty string count as different.
                if (this._numeroDoLacre != value)
                {
                    this._numeroDoLacre = value;
                    this.SendPropertyChanged("NumeroDoLacre");
                }
            }
        }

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
    }
}
