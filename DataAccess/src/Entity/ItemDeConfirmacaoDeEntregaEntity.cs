/*
 * Holds one delivery-confirmation item, tying a confirmation to a note and one of its items, as a
 * LINQ to SQL entity deriving from BasicEntity. The weight columns PesoBruto, Tara and PesoLiquido
 * are non-nullable decimals. Quantidade, the two value columns and the two classification columns
 * are Nullable and may stay null. Every setter compares with its backing field, stores the value
 * and then calls SendPropertyChanged with the property name. LINQ to SQL loads and saves through
 * these properties because no Column names a Storage field. No member computes one column from
 * another, so each value is stored as assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeConfirmacaoDeEntrega table (confirmed quantity and value of one invoice item). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeConfirmacaoDeEntrega")]
    public class ItemDeConfirmacaoDeEntregaEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never keeps these backing fields out of debugger variable windows,
        /// leaving only the properties visible; runtime behaviour is unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConfirmacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _tara;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoLiquido;
        /// <summary>
        /// The Nullable fields start as null, which LINQ to SQL saves as SQL NULL. The non-nullable
        /// decimals above start at 0 instead, so an unset weight is saved as 0 and not as NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTabelaDeClassificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _quantidadeBaseClassificacao;

        /// <summary>
        /// The database generates this key. After SubmitChanges inserts the row, LINQ to SQL writes
        /// the new value here, so the equality check only suppresses the change when the same key
        /// is written again.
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
        /// Version column for optimistic concurrency: LINQ to SQL compares it on update and delete
        /// and reloads it after submit. object.Equals treats two distinct byte arrays as unequal
        /// even when their bytes match, so a reloaded array always counts as a change.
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
        public int IdConfirmacao
        {
            get
            {
                return this._idConfirmacao;
            }
            set
            {
                if (this._idConfirmacao != value)
                {
                    this._idConfirmacao = value;
                    this.SendPropertyChanged("IdConfirmacao");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public int IdItemDeNota
        {
            get
            {
                return this._idItemDeNota;
            }
            set
            {
                if (this._idItemDeNota != value)
                {
                    this._idItemDeNota = value;
                    this.SendPropertyChanged("IdItemDeNota");
                }
            }
        }

        /// <summary>
        /// PesoBruto, Tara and PesoLiquido are independent columns. For example, setting PesoBruto
        /// to 1000 and Tara to 200 leaves PesoLiquido at its old value until 800 is assigned to it
        /// directly.
        /// </summary>
        [Column]
        public decimal PesoBruto
        {
            get
            {
                return this._pesoBruto;
            }
            set
            {
                if (this._pesoBruto != value)
                {
                    this._pesoBruto = value;
                    this.SendPropertyChanged("PesoBruto");
                }
            }
        }

        [Column]
        public decimal Tara
        {
            get
            {
                return this._tara;
            }
            set
            {
                if (this._tara != value)
                {
                    this._tara = value;
                    this.SendPropertyChanged("Tara");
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
                if (this._pesoLiquido != value)
                {
                    this._pesoLiquido = value;
                    this.SendPropertyChanged("PesoLiquido");
                }
            }
        }

        /// <summary>
        /// Comparing Nullable&lt;decimal&gt; with != is lifted. Null to null raises nothing, null
        /// to 0 raises the change, and 12.0m to 12m raises nothing because decimals compare by
        /// value.
        /// </summary>
        [Column]
        public System.Nullable<decimal> Quantidade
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
        public System.Nullable<decimal> ValorUnitario
        {
            get
            {
                return this._valorUnitario;
            }
            set
            {
                if (this._valorUnitario != value)
                {
                    this._valorUnitario = value;
                    this.SendPropertyChanged("ValorUnitario");
                }
            }
        }

        /// <summary>
        /// ValorTotal is not derived here: with Quantidade 10 and ValorUnitario 2.5, the class does
        /// not produce 25. Whatever value is assigned, including null, is what gets saved.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// IdTabelaDeClassificacao and QuantidadeBaseClassificacao are separate Nullable columns;
        /// setting one does not set or clear the other.
        /// </summary>
        [Column]
        public System.Nullable<int> IdTabelaDeClassificacao
        {
            get
            {
                return this._idTabelaDeClassificacao;
            }
            set
            {
                if (this._idTabelaDeClassificacao != value)
                {
                    this._idTabelaDeClassificacao = value;
                    this.SendPropertyChanged("IdTabelaDeClassificacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> QuantidadeBaseClassificacao
        {
            get
            {
                return this._quantidadeBaseClassificacao;
            }
            set
            {
                if (this._quantidadeBaseClassificacao != value)
                {
                    this._quantidadeBaseClassificacao = value;
                    this.SendPropertyChanged("QuantidadeBaseClassificacao");
                }
            }
        }
    }
}
