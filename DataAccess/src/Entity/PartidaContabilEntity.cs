/*
 * Holds one PartidaContabil row for LINQ to SQL, mapping each property to a column of the same
 * name. Every setter stores the new value before it calls SendPropertyChanged, so anything
 * reacting to that call reads the new value. IdLancamento and IdContaContabil are required
 * integers. IdCentroDeCusto, IdUnidadeDeNegocio, IdClienteFornecedor, IdImovelRural and IdVinculo
 * are nullable, so a row may leave any of them empty. No association is mapped, so all these ids
 * are plain numbers and nothing here loads or checks the rows they name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PartidaContabil table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PartidaContabil")]
    public class PartidaContabilEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger so that watch windows list the mapped properties rather than
        /// both each field and its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeVinculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idVinculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isPrevisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _quantidade;

        /// <summary>
        /// The database generates this key: LINQ to SQL leaves it out of the insert and writes the
        /// new value back into this property afterwards.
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
        /// Row version for optimistic concurrency: if the stored value no longer matches, LINQ to
        /// SQL reports a change conflict instead of overwriting the row. Arrays are compared by
        /// reference here, so any newly read array raises the change even when its bytes match.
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
        /// Non-nullable, so an instance that is never assigned writes 0 on insert.
        /// </summary>
        [Column]
        public int IdLancamento
        {
            get
            {
                return this._idLancamento;
            }
            set
            {
                if (this._idLancamento != value)
                {
                    this._idLancamento = value;
                    this.SendPropertyChanged("IdLancamento");
                }
            }
        }

        /// <summary>
        /// Required like IdLancamento, so 0 is written if it is left unset.
        /// </summary>
        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        /// <summary>
        /// String != compares text ordinally and case-sensitively. The same text raises nothing, a
        /// change of case does, and null and the empty string count as different values.
        /// </summary>
        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        /// <summary>
        /// Scale is ignored when decimals are compared, so replacing 5.0m with 5.00m is no change
        /// and the stored value keeps one decimal place.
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

        /// <summary>
        /// Compared the same way as Natureza: setting null where text is held raises the change and
        /// stores null, which maps to a database NULL.
        /// </summary>
        [Column]
        public string Historico
        {
            get
            {
                return this._historico;
            }
            set
            {
                if (this._historico != value)
                {
                    this._historico = value;
                    this.SendPropertyChanged("Historico");
                }
            }
        }

        /// <summary>
        /// Null and 0 are distinct here. Going from null to 0 raises the change, and null is
        /// written as a database NULL rather than 0.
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
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdImovelRural
        {
            get
            {
                return this._idImovelRural;
            }
            set
            {
                if (this._idImovelRural != value)
                {
                    this._idImovelRural = value;
                    this.SendPropertyChanged("IdImovelRural");
                }
            }
        }

        /// <summary>
        /// Stored independently of IdVinculo; this class does not require the two to be set or
        /// cleared together.
        /// </summary>
        [Column]
        public string TipoDeVinculo
        {
            get
            {
                return this._tipoDeVinculo;
            }
            set
            {
                if (this._tipoDeVinculo != value)
                {
                    this._tipoDeVinculo = value;
                    this.SendPropertyChanged("TipoDeVinculo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdVinculo
        {
            get
            {
                return this._idVinculo;
            }
            set
            {
                if (this._idVinculo != value)
                {
                    this._idVinculo = value;
                    this.SendPropertyChanged("IdVinculo");
                }
            }
        }

        /// <summary>
        /// A new instance starts as false, so an insert stores false unless the property is set
        /// first.
        /// </summary>
        [Column]
        public bool IsPrevisao
        {
            get
            {
                return this._isPrevisao;
            }
            set
            {
                if (this._isPrevisao != value)
                {
                    this._isPrevisao = value;
                    this.SendPropertyChanged("IsPrevisao");
                }
            }
        }

        /// <summary>
        /// With lifted decimal comparison, null against 0m counts as a change, while 2.0m against
        /// 2.00m does not, since scale is ignored.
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
    }
}
