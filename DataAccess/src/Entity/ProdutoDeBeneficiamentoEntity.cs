/*
 * Holds one row of the ProdutoDeBeneficiamento table as a LINQ to SQL entity. It stores the ids of
 * the processing run, storage place, stock item and an optional lot, plus quantity, quantity in
 * basic units, yield and value. Every setter compares against its backing field and, only on a
 * difference, assigns the value and calls the inherited SendPropertyChanged with the property's
 * name. Id is database-generated and TimeStamp is the version column, both overriding BasicEntity
 * members. Nothing here derives one amount from another; each decimal is stored exactly as
 * assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ProdutoDeBeneficiamento table: one product of a processing run, with the place it goes to and its yield.
    /// </summary>
    [Table(Name = "ProdutoDeBeneficiamento")]
    public class ProdutoDeBeneficiamentoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows, so an inspected object shows only the
        /// mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBeneficiamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        /// <summary>
        /// Only the lot link is nullable, so a product row may have no lot, while the other ids are
        /// plain ints that default to 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeEmUnidadesBasicas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _rendimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// This is a database-generated key; LINQ to SQL fills it in after the insert is submitted.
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
        /// LINQ to SQL checks this version column on update and delete for optimistic concurrency.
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

        [Column]
        public int IdBeneficiamento
        {
            get
            {
                return this._idBeneficiamento;
            }
            set
            {
                if (this._idBeneficiamento != value)
                {
                    this._idBeneficiamento = value;
                    this.SendPropertyChanged("IdBeneficiamento");
                }
            }
        }

        [Column]
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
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
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                // This is a lifted comparison on int?: null against 0 counts as a change, and null
                // against null does not.
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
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
                // Assigning the same quantity is a no-op, with no field write and no change
                // notice.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// This value is stored beside Quantidade with no link to it in this class, so a caller
        /// that changes one must set the other itself.
        /// </summary>
        [Column]
        public decimal QuantidadeEmUnidadesBasicas
        {
            get
            {
                return this._quantidadeEmUnidadesBasicas;
            }
            set
            {
                if (this._quantidadeEmUnidadesBasicas != value)
                {
                    this._quantidadeEmUnidadesBasicas = value;
                    this.SendPropertyChanged("QuantidadeEmUnidadesBasicas");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so setting 0.8 over a stored 0.80 raises nothing, and
        /// the stored 0.80 keeps its scale.
        /// </summary>
        [Column]
        public decimal Rendimento
        {
            get
            {
                return this._rendimento;
            }
            set
            {
                if (this._rendimento != value)
                {
                    this._rendimento = value;
                    this.SendPropertyChanged("Rendimento");
                }
            }
        }

        /// <summary>
        /// Valor is likewise only stored here; no setter recomputes it from Quantidade or
        /// Rendimento.
        /// </summary>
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
