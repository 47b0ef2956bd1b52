/*
 * Maps one row of the OrdemDeServico table for LINQ to SQL, with each Column property bound to the
 * same-named column and Id and TimeStamp overriding BasicEntity members. Every setter compares the
 * new value with its private field using that type's own equality, stores it, and only then calls
 * the inherited SendPropertyChanged with the property's name. The notification therefore fires
 * after the field already holds the new value. Non-nullable ints, decimals and DateTimes read 0 or
 * DateTime.MinValue on a new entity; nullable ids, amounts and dates start as null, and strings
 * are compared by content. No property reads or derives from another, so every value, ValorTotal
 * included, is stored exactly as assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeServico table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeServico")]
    public class OrdemDeServicoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger views by DebuggerBrowsable Never, so each value
        /// is shown only through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataExecucaoInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataExecucaoFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _safra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFaseDaCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOperacaoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCoordenadorDeCampo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idResponsavelTecnico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _areaTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _capacidadeDoTanque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _numerodeTanques;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDeAgua;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidadeDeLavouras;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _marchaDoTrator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pressaoNoPulverizador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDePressao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rotacaoDoMotor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeBico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _vazao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAutorizacaoDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorPorHa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataLiquidacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _motivoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRequisicaoDeMaterial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _medicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorTotal;

        /// <summary>
        /// IsDbGenerated lets the database assign the key on insert, after which LINQ to SQL writes
        /// it back here; a new entity reads 0 until then.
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
        /// IsVersion adds this value to the WHERE clause of updates and deletes, so an order
        /// changed elsewhere since it was loaded raises a change conflict instead of being silently
        /// overwritten.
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
                // object.Equals on byte arrays compares references, so assigning a new array
                // holding the same bytes still stores it and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Numero is only stored here; nothing in this class assigns or increments it, so a new
        /// entity keeps 0 until its caller sets it.
        /// </summary>
        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        /// <summary>
        /// A non-nullable DateTime reads DateTime.MinValue on a new entity, and the != check
        /// compares ticks only, so a value differing just in Kind is not stored.
        /// </summary>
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
        public System.DateTime DataExecucaoInicial
        {
            get
            {
                return this._dataExecucaoInicial;
            }
            set
            {
                if (this._dataExecucaoInicial != value)
                {
                    this._dataExecucaoInicial = value;
                    this.SendPropertyChanged("DataExecucaoInicial");
                }
            }
        }

        /// <summary>
        /// Set independently of DataExecucaoInicial; the setter compares only with its own field
        /// and checks nothing against the other date.
        /// </summary>
        [Column]
        public System.DateTime DataExecucaoFinal
        {
            get
            {
                return this._dataExecucaoFinal;
            }
            set
            {
                if (this._dataExecucaoFinal != value)
                {
                    this._dataExecucaoFinal = value;
                    this.SendPropertyChanged("DataExecucaoFinal");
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

        /// <summary>
        /// String != compares content, so assigning another instance holding the same text raises
        /// nothing, while switching between null and an empty string counts as a change.
        /// </summary>
        [Column]
        public string Safra
        {
            get
            {
                return this._safra;
            }
            set
            {
                if (this._safra != value)
                {
                    this._safra = value;
                    this.SendPropertyChanged("Safra");
                }
            }
        }

        [Column]
        public int IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }

        [Column]
        public int IdCultura
        {
            get
            {
                return this._idCultura;
            }
            set
            {
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }

        /// <summary>
        /// The lifted != on Nullable&lt;int&gt; treats null to null as no change but null to 3 or 3
        /// to null as a change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFaseDaCultura
        {
            get
            {
                return this._idFaseDaCultura;
            }
            set
            {
                if (this._idFaseDaCultura != value)
                {
                    this._idFaseDaCultura = value;
                    this.SendPropertyChanged("IdFaseDaCultura");
                }
            }
        }

        [Column]
        public int IdOperacaoAgricola
        {
            get
            {
                return this._idOperacaoAgricola;
            }
            set
            {
                if (this._idOperacaoAgricola != value)
                {
                    this._idOperacaoAgricola = value;
                    this.SendPropertyChanged("IdOperacaoAgricola");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCoordenadorDeCampo
        {
            get
            {
                return this._idCoordenadorDeCampo;
            }
            set
            {
                if (this._idCoordenadorDeCampo != value)
                {
                    this._idCoordenadorDeCampo = value;
                    this.SendPropertyChanged("IdCoordenadorDeCampo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdResponsavelTecnico
        {
            get
            {
                return this._idResponsavelTecnico;
            }
            set
            {
                if (this._idResponsavelTecnico != value)
                {
                    this._idResponsavelTecnico = value;
                    this.SendPropertyChanged("IdResponsavelTecnico");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so changing 10.0m to 10.00m raises no notification and
        /// the field keeps 10.0 with its old scale.
        /// </summary>
        [Column]
        public decimal AreaTotal
        {
            get
            {
                return this._areaTotal;
            }
            set
            {
                if (this._areaTotal != value)
                {
                    this._areaTotal = value;
                    this.SendPropertyChanged("AreaTotal");
                }
            }
        }

        [Column]
        public decimal CapacidadeDoTanque
        {
            get
            {
                return this._capacidadeDoTanque;
            }
            set
            {
                if (this._capacidadeDoTanque != value)
                {
                    this._capacidadeDoTanque = value;
                    this.SendPropertyChanged("CapacidadeDoTanque");
                }
            }
        }

        /// <summary>
        /// Declared as decimal, not int, so a value such as 1.5 is stored as given; the comparison
        /// follows the same scale rule as AreaTotal.
        /// </summary>
        [Column]
        public decimal NumerodeTanques
        {
            get
            {
                return this._numerodeTanques;
            }
            set
            {
                if (this._numerodeTanques != value)
                {
                    this._numerodeTanques = value;
                    this.SendPropertyChanged("NumerodeTanques");
                }
            }
        }

        [Column]
        public decimal QuantidadeDeAgua
        {
            get
            {
                return this._quantidadeDeAgua;
            }
            set
            {
                if (this._quantidadeDeAgua != value)
                {
                    this._quantidadeDeAgua = value;
                    this.SendPropertyChanged("QuantidadeDeAgua");
                }
            }
        }

        /// <summary>
        /// Stored as assigned; this class does not compute it from any other property.
        /// </summary>
        [Column]
        public int QuantidadeDeLavouras
        {
            get
            {
                return this._quantidadeDeLavouras;
            }
            set
            {
                if (this._quantidadeDeLavouras != value)
                {
                    this._quantidadeDeLavouras = value;
                    this.SendPropertyChanged("QuantidadeDeLavouras");
                }
            }
        }

        [Column]
        public string MarchaDoTrator
        {
            get
            {
                return this._marchaDoTrator;
            }
            set
            {
                if (this._marchaDoTrator != value)
                {
                    this._marchaDoTrator = value;
                    this.SendPropertyChanged("MarchaDoTrator");
                }
            }
        }

        /// <summary>
        /// PressaoNoPulverizador and UnidadeDePressao are separate free strings; nothing here
        /// parses them or checks one against the other.
        /// </summary>
        [Column]
        public string PressaoNoPulverizador
        {
            get
            {
                return this._pressaoNoPulverizador;
            }
            set
            {
                if (this._pressaoNoPulverizador != value)
                {
                    this._pressaoNoPulverizador = value;
                    this.SendPropertyChanged("PressaoNoPulverizador");
                }
            }
        }

        [Column]
        public string UnidadeDePressao
        {
            get
            {
                return this._unidadeDePressao;
            }
            set
            {
                if (this._unidadeDePressao != value)
                {
                    this._unidadeDePressao = value;
                    this.SendPropertyChanged("UnidadeDePressao");
                }
            }
        }

        [Column]
        public string RotacaoDoMotor
        {
            get
            {
                return this._rotacaoDoMotor;
            }
            set
            {
                if (this._rotacaoDoMotor != value)
                {
                    this._rotacaoDoMotor = value;
                    this.SendPropertyChanged("RotacaoDoMotor");
                }
            }
        }

        [Column]
        public string TipoDeBico
        {
            get
            {
                return this._tipoDeBico;
            }
            set
            {
                if (this._tipoDeBico != value)
                {
                    this._tipoDeBico = value;
                    this.SendPropertyChanged("TipoDeBico");
                }
            }
        }

        /// <summary>
        /// Non-nullable decimal, so a new entity reads 0 until assigned.
        /// </summary>
        [Column]
        public decimal Vazao
        {
            get
            {
                return this._vazao;
            }
            set
            {
                if (this._vazao != value)
                {
                    this._vazao = value;
                    this.SendPropertyChanged("Vazao");
                }
            }
        }

        /// <summary>
        /// Situacao is free text with no set of allowed values enforced here, and setting it
        /// changes neither DataCancelamento nor DataLiquidacao.
        /// </summary>
        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public string Observacao
        {
            get
            {
                return this._observacao;
            }
            set
            {
                if (this._observacao != value)
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdAutorizacaoDePagamento
        {
            get
            {
                return this._idAutorizacaoDePagamento;
            }
            set
            {
                if (this._idAutorizacaoDePagamento != value)
                {
                    this._idAutorizacaoDePagamento = value;
                    this.SendPropertyChanged("IdAutorizacaoDePagamento");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so unlike the nullable ids in this class it cannot be cleared and reads 0
        /// until set.
        /// </summary>
        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        /// <summary>
        /// Nullable decimal comparison keeps null distinct from 0m, so 0m to null raises a change,
        /// while 2.50m to 2.5m compares equal and raises none.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorPorHa
        {
            get
            {
                return this._valorPorHa;
            }
            set
            {
                if (this._valorPorHa != value)
                {
                    this._valorPorHa = value;
                    this.SendPropertyChanged("ValorPorHa");
                }
            }
        }

        /// <summary>
        /// The lifted != on Nullable&lt;DateTime&gt; treats two nulls as equal, so only moving
        /// between null and a date, or between two different instants, stores the new value.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataLiquidacao
        {
            get
            {
                return this._dataLiquidacao;
            }
            set
            {
                if (this._dataLiquidacao != value)
                {
                    this._dataLiquidacao = value;
                    this.SendPropertyChanged("DataLiquidacao");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataCancelamento
        {
            get
            {
                return this._dataCancelamento;
            }
            set
            {
                if (this._dataCancelamento != value)
                {
                    this._dataCancelamento = value;
                    this.SendPropertyChanged("DataCancelamento");
                }
            }
        }

        /// <summary>
        /// Stored independently of DataCancelamento; assigning one never fills or clears the other.
        /// </summary>
        [Column]
        public string MotivoCancelamento
        {
            get
            {
                return this._motivoCancelamento;
            }
            set
            {
                if (this._motivoCancelamento != value)
                {
                    this._motivoCancelamento = value;
                    this.SendPropertyChanged("MotivoCancelamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrdemDeCompra
        {
            get
            {
                return this._idOrdemDeCompra;
            }
            set
            {
                if (this._idOrdemDeCompra != value)
                {
                    this._idOrdemDeCompra = value;
                    this.SendPropertyChanged("IdOrdemDeCompra");
                }
            }
        }

        /// <summary>
        /// Nullable here, whereas the same id is a non-nullable int in
        /// OrdemDeRequisicaoDeMaterialEntity.
        /// </summary>
        [Column]
        public System.Nullable<int> IdRequisicaoDeMaterial
        {
            get
            {
                return this._idRequisicaoDeMaterial;
            }
            set
            {
                if (this._idRequisicaoDeMaterial != value)
                {
                    this._idRequisicaoDeMaterial = value;
                    this.SendPropertyChanged("IdRequisicaoDeMaterial");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> Medicao
        {
            get
            {
                return this._medicao;
            }
            set
            {
                if (this._medicao != value)
                {
                    this._medicao = value;
                    this.SendPropertyChanged("Medicao");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> PrecoUnitario
        {
            get
            {
                return this._precoUnitario;
            }
            set
            {
                if (this._precoUnitario != value)
                {
                    this._precoUnitario = value;
                    this.SendPropertyChanged("PrecoUnitario");
                }
            }
        }

        /// <summary>
        /// ValorTotal is stored as assigned; this class never computes it from Medicao or
        /// PrecoUnitario, so the caller must keep the three in step.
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
    }
}
