/*
 * Maps one row of the ItemDeRequisicaoDeCompra table to an object for LINQ to SQL. It has a
 * database-generated key, a version column, plain int IdRequisicaoDeCompra and IdUnidadeDeMedida,
 * a decimal Quantidade, several free-text strings and nullable ids for the stock item, fixed-asset
 * item, cost centre and debit account. Each setter stores the value and calls the inherited
 * SendPropertyChanged with the property's name only when the value differs. No property depends on
 * another, so they can be assigned in any order. Nothing here requires the nullable ids or the
 * strings to be set.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeRequisicaoDeCompra table: the items asked for in a purchase requisition. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeRequisicaoDeCompra")]
    public class ItemDeRequisicaoDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) keeps the backing fields out of the debugger's variable
        /// windows, so only the properties are listed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// The field is null on a new instance until a version value is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRequisicaoDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prioridade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenciaAlternativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _destino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebito;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL writes it back through the
        /// setter. A new instance holds 0 until saved.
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
        /// IsVersion marks the column LINQ to SQL uses on update and delete to detect that the row
        /// changed since it was read.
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
                // Arrays are compared by reference here, so a new array with the same bytes still
                // raises "TimeStamp". null over null raises nothing.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// The plain int reads 0 when unset. Example: assigning 0 to a new instance raises nothing,
        /// assigning 8 raises "IdRequisicaoDeCompra" once, and assigning 8 again raises nothing.
        /// </summary>
        [Column]
        public int IdRequisicaoDeCompra
        {
            get
            {
                return this._idRequisicaoDeCompra;
            }
            set
            {
                if (this._idRequisicaoDeCompra != value)
                {
                    this._idRequisicaoDeCompra = value;
                    this.SendPropertyChanged("IdRequisicaoDeCompra");
                }
            }
        }

        /// <summary>
        /// IdItemDeEstoque is nullable in this class, so null stands for a missing id. The lifted
        /// != treats null to null as equal and 12 to null as a change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeEstoque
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

        /// <summary>
        /// The string comparison is by content, ordinal and case-sensitive: "x" to "X" raises
        /// "NomeDoItem", and null to "" does as well.
        /// </summary>
        [Column]
        public string NomeDoItem
        {
            get
            {
                return this._nomeDoItem;
            }
            set
            {
                if (this._nomeDoItem != value)
                {
                    this._nomeDoItem = value;
                    this.SendPropertyChanged("NomeDoItem");
                }
            }
        }

        /// <summary>
        /// IdUnidadeDeMedida is a non-nullable int, unlike IdItemDeEstoque, so it cannot be null
        /// and reads 0 when unset.
        /// </summary>
        [Column]
        public int IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale: with 3.0m stored, assigning 3m raises nothing and the
        /// field keeps 3.0m.
        /// </summary>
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

        /// <summary>
        /// Prioridade is plain text. Nothing here limits it to a set of values, and the
        /// case-sensitive comparison treats "a" and "A" as different.
        /// </summary>
        [Column]
        public string Prioridade
        {
            get
            {
                return this._prioridade;
            }
            set
            {
                if (this._prioridade != value)
                {
                    this._prioridade = value;
                    this.SendPropertyChanged("Prioridade");
                }
            }
        }

        /// <summary>
        /// With no Storage named, values read from the database also pass through this setter,
        /// raising "Referencia" whenever the loaded value differs from null.
        /// </summary>
        [Column]
        public string Referencia
        {
            get
            {
                return this._referencia;
            }
            set
            {
                if (this._referencia != value)
                {
                    this._referencia = value;
                    this.SendPropertyChanged("Referencia");
                }
            }
        }

        /// <summary>
        /// ReferenciaAlternativa is stored independently of Referencia. Neither setter reads or
        /// changes the other.
        /// </summary>
        [Column]
        public string ReferenciaAlternativa
        {
            get
            {
                return this._referenciaAlternativa;
            }
            set
            {
                if (this._referenciaAlternativa != value)
                {
                    this._referenciaAlternativa = value;
                    this.SendPropertyChanged("ReferenciaAlternativa");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        /// <summary>
        /// As with the other string columns, assigning "" over null counts as a change and raises
        /// "Aplicacao".
        /// </summary>
        [Column]
        public string Aplicacao
        {
            get
            {
                return this._aplicacao;
            }
            set
            {
                if (this._aplicacao != value)
                {
                    this._aplicacao = value;
                    this.SendPropertyChanged("Aplicacao");
                }
            }
        }

        /// <summary>
        /// The literal passed to SendPropertyChanged must match the property name. The compiler
        /// does not check it, so a rename must update it.
        /// </summary>
        [Column]
        public string Destino
        {
            get
            {
                return this._destino;
            }
            set
            {
                if (this._destino != value)
                {
                    this._destino = value;
                    this.SendPropertyChanged("Destino");
                }
            }
        }

        /// <summary>
        /// The nullable id uses null for a missing value. Assigning null to a new instance raises
        /// nothing, since the field already holds null.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        /// <summary>
        /// The lifted comparison makes 2 to null raise "IdCentroDeCusto", while null to null raises
        /// nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCentroDeCusto
        {
            get
            {
                return this._idCentroDeCusto;
            }
            set
            {
                if (this._idCentroDeCusto != value)
                {
                    this._idCentroDeCusto = value;
                    this.SendPropertyChanged("IdCentroDeCusto");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDebito
        {
            get
            {
                return this._idContaDebito;
            }
            set
            {
                // As in every setter here, the field is written before SendPropertyChanged is
                // called, so the new value is already readable when the change is raised.
                if (this._idContaDebito != value)
                {
                    this._idContaDebito = value;
                    this.SendPropertyChanged("IdContaDebito");
                }
            }
        }
    }
}
