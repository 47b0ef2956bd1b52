/*
 * Carries one customer-invoice row between LINQ to SQL and the rest of the program. Nineteen
 * private fields back nineteen mapped properties. Each setter compares the incoming value with the
 * stored one and calls SendPropertyChanged with the property name only when they differ. Id and
 * TimeStamp override BasicEntity members, so shared code can read the key and version of any
 * entity. The monetary columns are independent stored values: no property here computes one total
 * from another, so any sums expected between them are left to the code that sets them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Fatura table (customer invoices grouping tax notes, grain loads, debit notes and service receipts). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Fatura")]
    public class FaturaEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from the debugger's variable views; the properties show the same
        /// values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// The nullable keys (this one, _idImovelRural, _idUnidadeDeNegocio and _idFaturaPadrao)
        /// may stay empty. _idEmpresa and _idCliente are plain int and read 0 when never assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFaturaPadrao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquidoDosItens;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoComercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoCalculado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _baseDeCalculoDosDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDevolucoes;

        /// <summary>
        /// Because the database generates this key, LINQ to SQL leaves it out of the INSERT and
        /// copies the new key back into this property after SubmitChanges.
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
        /// As the version column, it goes into the WHERE clause of updates and deletes. LINQ to SQL
        /// reports a change conflict when another writer has changed the row since it was read.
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
                // Arrays compare by reference here, so a refreshed array with identical bytes
                // still raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                // This is a lifted comparison: null to null is no change, null to 5 or 5 to null
                // is a change, and 5 to 5 is not.
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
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
                // A fresh entity already holds 0, so assigning 0 raises nothing; only a different
                // number reaches SendPropertyChanged.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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
        public System.Nullable<int> IdFaturaPadrao
        {
            get
            {
                return this._idFaturaPadrao;
            }
            set
            {
                if (this._idFaturaPadrao != value)
                {
                    this._idFaturaPadrao = value;
                    // The property name is passed as a string literal the compiler does not check,
                    // so renaming this property means renaming the literal as well.
                    this.SendPropertyChanged("IdFaturaPadrao");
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
                // DateTime inequality looks only at ticks. A value equal in time but of another
                // Kind is treated as unchanged, and the stored Kind stays.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// Each amount is a non-nullable decimal, so an invoice that never had one assigned submits
        /// 0 for it.
        /// </summary>
        [Column]
        public decimal ValorTotalBruto
        {
            get
            {
                return this._valorTotalBruto;
            }
            set
            {
                if (this._valorTotalBruto != value)
                {
                    this._valorTotalBruto = value;
                    this.SendPropertyChanged("ValorTotalBruto");
                }
            }
        }

        [Column]
        public decimal ValorLiquidoDosItens
        {
            get
            {
                return this._valorLiquidoDosItens;
            }
            set
            {
                // Decimal comparison ignores trailing zeros: 100.0 followed by 100.00 raises
                // nothing, and the field keeps 100.0.
                if (this._valorLiquidoDosItens != value)
                {
                    this._valorLiquidoDosItens = value;
                    this.SendPropertyChanged("ValorLiquidoDosItens");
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
                // This total is stored as given; nothing here derives it from ValorTotalBruto, the
                // discounts, ValorDoFrete or ValorDevolucoes.
                if (this._valorTotalLiquido != value)
                {
                    this._valorTotalLiquido = value;
                    this.SendPropertyChanged("ValorTotalLiquido");
                }
            }
        }

        [Column]
        public decimal ValorDescontoComercial
        {
            get
            {
                return this._valorDescontoComercial;
            }
            set
            {
                if (this._valorDescontoComercial != value)
                {
                    this._valorDescontoComercial = value;
                    this.SendPropertyChanged("ValorDescontoComercial");
                }
            }
        }

        /// <summary>
        /// ValorDescontoCalculado, ValorDescontoComercial and BaseDeCalculoDosDescontos are
        /// separate columns; setting one leaves the others untouched.
        /// </summary>
        [Column]
        public decimal ValorDescontoCalculado
        {
            get
            {
                return this._valorDescontoCalculado;
            }
            set
            {
                if (this._valorDescontoCalculado != value)
                {
                    this._valorDescontoCalculado = value;
                    this.SendPropertyChanged("ValorDescontoCalculado");
                }
            }
        }

        [Column]
        public decimal BaseDeCalculoDosDescontos
        {
            get
            {
                return this._baseDeCalculoDosDescontos;
            }
            set
            {
                if (this._baseDeCalculoDosDescontos != value)
                {
                    this._baseDeCalculoDosDescontos = value;
                    this.SendPropertyChanged("BaseDeCalculoDosDescontos");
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
                // The string operator compares ordinally and case-sensitively, so replacing "x"
                // with "X" counts as a change and is reported.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        /// <summary>
        /// At this level TipoDeFatura is free text; the setter stores any string, with no check
        /// against a set of allowed values.
        /// </summary>
        [Column]
        public string TipoDeFatura
        {
            get
            {
                return this._tipoDeFatura;
            }
            set
            {
                if (this._tipoDeFatura != value)
                {
                    this._tipoDeFatura = value;
                    this.SendPropertyChanged("TipoDeFatura");
                }
            }
        }

        [Column]
        public decimal ValorDoFrete
        {
            get
            {
                return this._valorDoFrete;
            }
            set
            {
                if (this._valorDoFrete != value)
                {
                    this._valorDoFrete = value;
                    this.SendPropertyChanged("ValorDoFrete");
                }
            }
        }

        /// <summary>
        /// Like the other amounts, this accepts any decimal, including negatives; the setter
        /// applies no range check.
        /// </summary>
        [Column]
        public decimal ValorDevolucoes
        {
            get
            {
                return this._valorDevolucoes;
            }
            set
            {
                if (this._valorDevolucoes != value)
                {
                    this._valorDevolucoes = value;
                    this.SendPropertyChanged("ValorDevolucoes");
                }
            }
        }
    }
}
