using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaFiscalDeServicos table (service invoices a company issues to its customers). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaFiscalDeServicos")]
    public class NotaFiscalDeServicosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCfop;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDeVerificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _condicoesDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorImpostosRetidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDoRPS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLoteDeRPS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _discriminacaoDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFatura;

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
        public System.Nullable<int> IdCfop
        {
            get
            {
                return this._idCfop;
            }
            set
            {
                if (this._idCfop != value)
                {
                    this._idCfop = value;
                    this.SendPropertyChanged("IdCfop");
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
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public string Serie
        {
            get
            {
                return this._serie;
            }
            set
            {
                if (this._serie != value)
                {
                    this._serie = value;
                    this.SendPropertyChanged("Serie");
                }
            }
        }

        [Column]
        public int NumeroDaNota
        {
            get
            {
                return this._numeroDaNota;
            }
            set
            {
                if (this._numeroDaNota != value)
                {
                    this._numeroDaNota = value;
                    this.SendPropertyChanged("NumeroDaNota");
                }
            }
        }

        [Column]
        public string CodigoDeVerificacao
        {
            get
            {
                return this._codigoDeVerificacao;
            }
            set
            {
                if (this._codigoDeVerificacao != value)
                {
                    this._codigoDeVerificacao = value;
                    this.SendPropertyChanged("CodigoDeVerificacao");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        [Column]
        public string CondicoesDePagamento
        {
            get
            {
                return this._condicoesDePagamento;
            }
            set
            {
                if (this._condicoesDePagamento != value)
                {
                    this._condicoesDePagamento = value;
                    this.SendPropertyChanged("CondicoesDePagamento");
                }
            }
        }

        [Column]
        public decimal ValorTotalDosServicos
        {
            get
            {
                return this._valorTotalDosServicos;
            }
            set
            {
                if (this._valorTotalDosServicos != value)
                {
                    this._valorTotalDosServicos = value;
                    this.SendPropertyChanged("ValorTotalDosServicos");
                }
            }
        }

        [Column]
        public decimal ValorImpostosRetidos
        {
            get
            {
                return this._valorImpostosRetidos;
            }
            set
            {
                if (this._valorImpostosRetidos != value)
                {
                    this._valorImpostosRetidos = value;
                    this.SendPropertyChanged("ValorImpostosRetidos");
                }
            }
        }

        [Column]
        public decimal ValorTotalLiquido
        {
            get
            {
                return this._valorTotalLiquido;
            }
            set
            {
                if (this._valorTotalLiquido != value)
                {
                    this._valorTotalLiquido = value;
                    this.SendPropertyChanged("ValorTotalLiquido");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDoCancelamento
        {
            get
            {
                return this._dataDoCancelamento;
            }
            set
            {
                if (this._dataDoCancelamento != value)
                {
                    this._dataDoCancelamento = value;
                    this.SendPropertyChanged("DataDoCancelamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDoRPS
        {
            get
            {
                return this._numeroDoRPS;
            }
            set
            {
                if (this._numeroDoRPS != value)
                {
                    this._numeroDoRPS = value;
                    this.SendPropertyChanged("NumeroDoRPS");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLoteDeRPS
        {
            get
            {
                return this._idLoteDeRPS;
            }
            set
            {
                if (this._idLoteDeRPS != value)
                {
                    this._idLoteDeRPS = value;
                    this.SendPropertyChanged("IdLoteDeRPS");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public string DiscriminacaoDosServicos
        {
            get
            {
                return this._discriminacaoDosServicos;
            }
            set
            {
                if (this._discriminacaoDosServicos != value)
                {
                    this._discriminacaoDosServicos = value;
                    this.SendPropertyChanged("DiscriminacaoDosServicos");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }
    }
}
