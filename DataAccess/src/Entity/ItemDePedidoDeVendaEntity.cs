/*
 * Maps one row of the ItemDePedidoDeVenda table to an object for LINQ to SQL, with a
 * database-generated key, a version column and the id and decimal columns below. Each property
 * keeps its value in a private field. Its setter calls the inherited SendPropertyChanged with the
 * property's own name only when the new value differs from the stored one, so repeating an
 * assignment does nothing. No property reads another, so the properties can be set in any order.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDePedidoDeVenda table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDePedidoDeVenda")]
    public class ItemDePedidoDeVendaEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides every backing field from the debugger's variable windows,
        /// so only the properties show while stepping.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// A new instance holds null here until a version value is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        /// <summary>
        /// The nullable id fields use null for a missing value, while the plain int fields read 0
        /// when unset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaBaixaDeEstoque;

        /// <summary>
        /// IsDbGenerated means the database assigns the key on insert, and LINQ to SQL writes it
        /// back through this setter because no Storage field is named. A new instance reports 0
        /// until then.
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
                // Example: on a new instance _id is 0, so assigning 0 raises nothing, assigning 15
                // raises "Id" once, and assigning 15 again raises nothing.
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion marks the column LINQ to SQL compares on update and delete to detect that the
        /// row was changed by another writer.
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
                // object.Equals on two arrays compares references, so a new array with identical
                // bytes still counts as a change and raises "TimeStamp". Assigning null over null
                // does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A [Column] with no Name maps to the column of the same name. With no Storage, rows being
        /// loaded are also set through this setter, so loading a non-zero value raises the change
        /// too.
        /// </summary>
        [Column]
        public int IdPedido
        {
            get
            {
                return this._idPedido;
            }
            set
            {
                if (this._idPedido != value)
                {
                    this._idPedido = value;
                    // The literal must match the property name. The compiler does not check it, so
                    // a rename has to update it by hand.
                    this.SendPropertyChanged("IdPedido");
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

        [Column]
        public System.Nullable<int> IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                // Nullable<int> uses the lifted !=, so null to null is no change, while 3 to null
                // or null to 3 raises "IdLocalDeArmazenagem".
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        [Column]
        public decimal PrecoUnitario
        {
            get
            {
                return this._precoUnitario;
            }
            set
            {
                // Decimal equality ignores scale: with 2.50m stored, assigning 2.5m counts as
                // equal, so no change is raised and the field keeps 2.50m.
                if (this._precoUnitario != value)
                {
                    this._precoUnitario = value;
                    this.SendPropertyChanged("PrecoUnitario");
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
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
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
                // Valor is stored exactly as given. Nothing in this class derives it from
                // PrecoUnitario and Quantidade, so each one must be set on its own.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public decimal ValorDaBaixaDeEstoque
        {
            get
            {
                return this._valorDaBaixaDeEstoque;
            }
            set
            {
                // The field of a fresh instance already holds 0m, so assigning zero raises
                // nothing, as with the other decimal columns.
                if (this._valorDaBaixaDeEstoque != value)
                {
                    this._valorDaBaixaDeEstoque = value;
                    this.SendPropertyChanged("ValorDaBaixaDeEstoque");
                }
            }
        }
    }
}
