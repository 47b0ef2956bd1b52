using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeCompra table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeCompra")]
    public class OrdemDeCompraEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeElaboracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAtualEmMoedaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaVariacaoCambial;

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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public System.DateTime DataDeElaboracao
        {
            get
            {
                return this._dataDeElaboracao;
            }
            set
            {
                if (this._dataDeElaboracao != value)
                {
                    this._dataDeElaboracao = value;
                    this.SendPropertyChanged("DataDeElaboracao");
                }
            }
        }

        [Column]
        public string NumeroDoPedido
        {
            get
            {
                return this._numeroDoPedido;
            }
            set
            {
                if (this._numeroDoPedido != value)
                {
                    this._numeroDoPedido = value;
                    this.SendPropertyChanged("NumeroDoPedido");
                }
            }
        }

        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        [Column]
        public int IdMoeda
        {
            get
            {
                return this._idMoeda;
            }
            set
            {
                if (this._idMoeda != value)
                {
                    this._idMoeda = value;
                    this.SendPropertyChanged("IdMoeda");
                }
            }
        }

        [Column]
        public decimal ValorAtualEmMoedaCorrente
        {
            get
            {
                return this._valorAtualEmMoedaCorrente;
            }
            set
            {
                if (this._valorAtualEmMoedaCorrente != value)
                {
                    this._valorAtualEmMoedaCorrente = value;
                    this.SendPropertyChanged("ValorAtualEmMoedaCorrente");
                }
            }
        }

        [Column]
        public decimal ValorDaVariacaoCambial
        {
            get
            {
                return this._valorDaVariacaoCambial;
            }
            set
            {
                if (this._valorDaVariacaoCambial != value)
                {
                    this._valorDaVariacaoCambial = value;
                    this.SendPropertyChanged("ValorDaVariacaoCambial");
                }
            }
        }
    }
}
