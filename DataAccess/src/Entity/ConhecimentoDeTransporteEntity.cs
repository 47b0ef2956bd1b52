/*
 * Holds one ConhecimentoDeTransporte row for LINQ to SQL: each mapped property pairs a private
 * field with a [Column] attribute, and with no Storage named the mapper reads and writes the
 * column through the property itself, so loading a row also passes through each setter. Every
 * setter compares the incoming value with its field, stores it only when it differs and then calls
 * the inherited SendPropertyChanged with the property's name. Id and TimeStamp override
 * BasicEntity members, so code working against the base type sees this row's key and version. No
 * property computes another, so weights, prices and totals stay exactly as assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ConhecimentoDeTransporte table: a freight bill (weights, value by tonne, discount) that may deliver a purchase order item and be paid through a service payment authorization. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ConhecimentoDeTransporte")]
    public class ConhecimentoDeTransporteEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields from debugger windows, so a watch on
        /// the entity shows only the properties. Until assigned or loaded, each field holds its
        /// type default: 0 for int and decimal, null for strings, arrays and nullables, and
        /// DateTime.MinValue for the two non-nullable dates.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Version bytes supplied by the database through the IsVersion column; null on an entity
        /// that has been neither loaded nor inserted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        /// <summary>
        /// Non-nullable, so a new entity whose DataDeEmissao is never assigned carries
        /// DateTime.MinValue into the insert; the same holds for _dataDeEntrada.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEntrada;
        /// <summary>
        /// Numero is nullable and Serie is a reference string, so either can be absent; neither is
        /// checked for uniqueness in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTransportadora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMotorista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo2;
        /// <summary>
        /// The three weights are int and hold whole units only; PesoBaseDesconto further down is
        /// decimal and can hold fractions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tara;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPorTonelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoBaseDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        /// <summary>
        /// Null until assigned; nothing in this class sets it on its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeFechamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAutorizacaoDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _tipoDeSincronizacaoDePesos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeOrdemDeCompra;

        /// <summary>
        /// IsDbGenerated makes the database produce the key on insert, and LINQ to SQL writes it
        /// back through this setter, so a value assigned before insert is not the key the row ends
        /// up with.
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
                // Plain int comparison: assigning the current key again, for example 15 over 15,
                // stores nothing and skips SendPropertyChanged.
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion marks the row version: LINQ to SQL compares it when updating or deleting and
        /// refreshes it after each submit, so a row changed elsewhere since loading makes the
        /// submit fail with a change conflict.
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
                // object.Equals on two arrays compares references, not bytes: a fresh array
                // holding the same bytes as the stored one counts as different, is stored and
                // raises TimeStamp, while assigning the same array instance raises nothing.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable int, so a new entity that never assigns IdEmpresa is inserted with 0;
        /// IdAnoAgricola below behaves the same way.
        /// </summary>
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
                    // The name passed is a literal; renaming the property without updating this
                    // string makes SendPropertyChanged report the old name.
                    this.SendPropertyChanged("IdEmpresa");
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
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime != compares Ticks only and ignores Kind, so replacing a Local value
                // with a Utc value of the same ticks stores nothing and the field keeps its old
                // Kind.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEntrada
        {
            get
            {
                return this._dataDeEntrada;
            }
            set
            {
                if (this._dataDeEntrada != value)
                {
                    this._dataDeEntrada = value;
                    this.SendPropertyChanged("DataDeEntrada");
                }
            }
        }

        [Column]
        public System.Nullable<int> Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null to null is equal and raises nothing,
                // null to 0 differs and raises Numero, and 7 to 7 is equal.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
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
                // String != compares content ordinally, so a different instance with the same text
                // is ignored, while null versus empty string, or texts differing only in letter
                // case, count as changes.
                if (this._serie != value)
                {
                    this._serie = value;
                    this.SendPropertyChanged("Serie");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTransportadora
        {
            get
            {
                return this._idTransportadora;
            }
            set
            {
                // IdTransportadora is a plain nullable column with no association mapped in this
                // class, so setting it loads nothing and is not checked against any other table
                // here.
                if (this._idTransportadora != value)
                {
                    this._idTransportadora = value;
                    this.SendPropertyChanged("IdTransportadora");
                }
            }
        }

        [Column]
        public string NomeDoMotorista
        {
            get
            {
                return this._nomeDoMotorista;
            }
            set
            {
                // NomeDoMotorista, PlacaDoVeiculo1 and PlacaDoVeiculo2 each accept any string,
                // including null; the setter only checks that the text differs from what is
                // stored.
                if (this._nomeDoMotorista != value)
                {
                    this._nomeDoMotorista = value;
                    this.SendPropertyChanged("NomeDoMotorista");
                }
            }
        }

        [Column]
        public string PlacaDoVeiculo1
        {
            get
            {
                return this._placaDoVeiculo1;
            }
            set
            {
                if (this._placaDoVeiculo1 != value)
                {
                    this._placaDoVeiculo1 = value;
                    this.SendPropertyChanged("PlacaDoVeiculo1");
                }
            }
        }

        [Column]
        public string PlacaDoVeiculo2
        {
            get
            {
                return this._placaDoVeiculo2;
            }
            set
            {
                if (this._placaDoVeiculo2 != value)
                {
                    this._placaDoVeiculo2 = value;
                    this.SendPropertyChanged("PlacaDoVeiculo2");
                }
            }
        }

        [Column]
        public int PesoBruto
        {
            get
            {
                return this._pesoBruto;
            }
            set
            {
                // Setting PesoBruto does not touch Tara or PesoLiquido: after PesoBruto = 30000
                // and Tara = 12000, PesoLiquido keeps its previous value until it is assigned, for
                // example 18000.
                if (this._pesoBruto != value)
                {
                    this._pesoBruto = value;
                    this.SendPropertyChanged("PesoBruto");
                }
            }
        }

        [Column]
        public int Tara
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
        public int PesoLiquido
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

        [Column]
        public decimal ValorPorTonelada
        {
            get
            {
                return this._valorPorTonelada;
            }
            set
            {
                // decimal != ignores trailing zeros: 10.5m followed by 10.50m compares equal, so
                // the field keeps 10.5 with its one-digit scale and no event fires.
                if (this._valorPorTonelada != value)
                {
                    this._valorPorTonelada = value;
                    this.SendPropertyChanged("ValorPorTonelada");
                }
            }
        }

        [Column]
        public decimal ValorTotalBruto
        {
            get
            {
                return this._valorTotalBruto;
            }
            set
            {
                // ValorTotalBruto is stored as assigned and is not recomputed when PesoLiquido or
                // ValorPorTonelada changes.
                if (this._valorTotalBruto != value)
                {
                    this._valorTotalBruto = value;
                    this.SendPropertyChanged("ValorTotalBruto");
                }
            }
        }

        [Column]
        public decimal PesoBaseDesconto
        {
            get
            {
                return this._pesoBaseDesconto;
            }
            set
            {
                if (this._pesoBaseDesconto != value)
                {
                    this._pesoBaseDesconto = value;
                    this.SendPropertyChanged("PesoBaseDesconto");
                }
            }
        }

        [Column]
        public decimal PrecoDesconto
        {
            get
            {
                return this._precoDesconto;
            }
            set
            {
                if (this._precoDesconto != value)
                {
                    this._precoDesconto = value;
                    this.SendPropertyChanged("PrecoDesconto");
                }
            }
        }

        [Column]
        public decimal ValorDesconto
        {
            get
            {
                return this._valorDesconto;
            }
            set
            {
                // ValorDesconto and ValorTotalLiquido are independent columns; changing
                // PrecoDesconto or PesoBaseDesconto leaves both untouched.
                if (this._valorDesconto != value)
                {
                    this._valorDesconto = value;
                    this.SendPropertyChanged("ValorDesconto");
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

        [Column]
        public System.Nullable<System.DateTime> DataDeFechamento
        {
            get
            {
                return this._dataDeFechamento;
            }
            set
            {
                // Nullable<DateTime> compares ticks when both sides have values and treats null as
                // unequal to any date, so clearing a set date raises DataDeFechamento.
                if (this._dataDeFechamento != value)
                {
                    this._dataDeFechamento = value;
                    this.SendPropertyChanged("DataDeFechamento");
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
                // Null and a set id are both accepted; this class does not tie
                // IdAutorizacaoDePagamento to DataDeFechamento or to any other column.
                if (this._idAutorizacaoDePagamento != value)
                {
                    this._idAutorizacaoDePagamento = value;
                    this.SendPropertyChanged("IdAutorizacaoDePagamento");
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
                // Origem and IdOrigem are set separately; assigning one never clears or checks the
                // other.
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
        public System.Nullable<int> TipoDeSincronizacaoDePesos
        {
            get
            {
                return this._tipoDeSincronizacaoDePesos;
            }
            set
            {
                // Any int or null is accepted; no enum or range check is applied to
                // TipoDeSincronizacaoDePesos in this class.
                if (this._tipoDeSincronizacaoDePesos != value)
                {
                    this._tipoDeSincronizacaoDePesos = value;
                    this.SendPropertyChanged("TipoDeSincronizacaoDePesos");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeOrdemDeCompra
        {
            get
            {
                return this._idItemDeOrdemDeCompra;
            }
            set
            {
                // Same lifted comparison as Numero; IdItemDeOrdemDeCompra has no association
                // mapped, so the item row is never loaded through this entity.
                if (this._idItemDeOrdemDeCompra != value)
                {
                    this._idItemDeOrdemDeCompra = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompra");
                }
            }
        }
    }
}
