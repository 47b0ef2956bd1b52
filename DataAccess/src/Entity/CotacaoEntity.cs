/*
 * Maps a Cotacao row through LINQ to SQL attributes: a line under an IdMapa, optionally tied to an
 * IdItemDeRequisicao and an IdItemDeEstoque, with a Discriminacao, unit id and Quantidade. Each
 * property wraps a private field whose setter stores a changed value and then calls BasicEntity's
 * SendPropertyChanged with the property's name. Id and TimeStamp override BasicEntity members and
 * carry the primary-key and row-version mappings.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Cotacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Cotacao")]
    public class CotacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMapa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _discriminacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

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
        /// IsVersion marks the row-version column: LINQ to SQL puts it in the WHERE clause of
        /// updates and deletes, so if the row changed after loading, SubmitChanges reports a change
        /// conflict.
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
                // object.Equals on two byte arrays compares references, not contents, so assigning
                // a new array with identical bytes still counts as a change and notifies.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMapa
        {
            get
            {
                return this._idMapa;
            }
            set
            {
                if (this._idMapa != value)
                {
                    this._idMapa = value;
                    this.SendPropertyChanged("IdMapa");
                }
            }
        }

        /// <summary>
        /// The two item ids are nullable and set independently; nothing here stops both from being
        /// null or both from being set.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeRequisicao
        {
            get
            {
                return this._idItemDeRequisicao;
            }
            set
            {
                // Nullable comparison is lifted: null replaced by null is no change, while null
                // replaced by 0 is a change and notifies.
                if (this._idItemDeRequisicao != value)
                {
                    this._idItemDeRequisicao = value;
                    this.SendPropertyChanged("IdItemDeRequisicao");
                }
            }
        }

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

        [Column]
        public string Discriminacao
        {
            get
            {
                return this._discriminacao;
            }
            set
            {
                if (this._discriminacao != value)
                {
                    this._discriminacao = value;
                    this.SendPropertyChanged("Discriminacao");
                }
            }
        }

        /// <summary>
        /// A plain int, so a new entity holds 0 here until a unit id is assigned.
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

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal != compares numeric value, so assigning 2.00m over 2.0m is treated as
                // unchanged and the field keeps the old 2.0m, scale included.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
