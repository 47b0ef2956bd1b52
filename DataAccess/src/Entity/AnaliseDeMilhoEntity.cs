/*
 * Carries one corn sample analysis as a LINQ to SQL row. The row holds the sample and vehicle
 * identification, a weight for each grain class, a percentage for each class plus moisture, and
 * the invoice, scale prefix and ticket it relates to. Weights and percentages are separate
 * columns. No code here derives one from the other or checks that the classes add up, so callers
 * fill both sets themselves. Each property wraps a private field and, after an inequality check,
 * reports a new value through SendPropertyChanged from BasicEntity, passing its own name as a
 * string.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AnaliseDeMilho table: a quality analysis of a corn sample (weights and percentages of each defect), tied to a supplier, a weighing and a scale ticket.
    /// </summary>
    [Table(Name = "AnaliseDeMilho")]
    public class AnaliseDeMilhoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are kept out of debugger views, so inspect the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaAmostra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        /// <summary>
        /// Nullable ids let an analysis exist without a supplier or a weighing, and null is written
        /// as a database null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagem;
        /// <summary>
        /// Ten weight fields, one per grain class, are followed by eleven percentage fields, the
        /// extra one being moisture, and none are linked in code.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoAmostraSuja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoAmostraLimpa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoImpurezas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoQuebrados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoCarunchados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoArdidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoAvariados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoArdidosEAvariados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoSadiosQuebrados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoGraosBons;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualUmidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualAmostraSuja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualAmostraLimpa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualImpurezas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualQuebrados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualCarunchados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualArdidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualAvariados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualArdidosEAvariados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualSadiosQuebrados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentualGraosBons;
        /// <summary>
        /// Tipo is a bare int with no enum or range check here, so any int value reaches the
        /// column.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prefixoDaBalanca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDoTicket;

        /// <summary>
        /// The database generates Id on insert and LINQ to SQL writes it back, so new analyses read
        /// 0 until submitted.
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
        /// LINQ to SQL uses this as the row version for optimistic concurrency and refreshes it
        /// after each submit, so an update or delete of a row changed since loading raises a change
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
                // Arrays compare by reference here, so replacing the array with an equal copy
                // still raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Not nullable, so a new entity holds 0, and assigning 0 to it raises nothing because the
        /// value is unchanged.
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
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        /// <summary>
        /// The sample number is text, so leading zeros are kept, and "007" and "7" are distinct.
        /// </summary>
        [Column]
        public string NumeroDaAmostra
        {
            get
            {
                return this._numeroDaAmostra;
            }
            set
            {
                if (this._numeroDaAmostra != value)
                {
                    this._numeroDaAmostra = value;
                    this.SendPropertyChanged("NumeroDaAmostra");
                }
            }
        }

        /// <summary>
        /// Non-nullable DateTime, so if it is never assigned, DateTime.MinValue is what gets
        /// written.
        /// </summary>
        [Column]
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                // Comparison is by ticks, so a value that differs only in Kind is treated as the
                // same and is not stored.
                if (this._dataEHora != value)
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                // Lifted inequality: null to 5 or 5 to null raises the change, while null to null
                // and 5 to 5 do not.
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        /// <summary>
        /// Plate text is stored as given, with no case or separator normalisation, so "ABC1234" and
        /// "abc1234" count as different.
        /// </summary>
        [Column]
        public string PlacaDoVeiculo
        {
            get
            {
                return this._placaDoVeiculo;
            }
            set
            {
                if (this._placaDoVeiculo != value)
                {
                    this._placaDoVeiculo = value;
                    this.SendPropertyChanged("PlacaDoVeiculo");
                }
            }
        }

        /// <summary>
        /// A null here leaves the analysis without a weighing id, in the same way IdFornecedor can
        /// be left empty.
        /// </summary>
        [Column]
        public System.Nullable<int> IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if (this._idPesagem != value)
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }

        /// <summary>
        /// Decimal inequality compares numeric value, not scale: with 12.5 stored, assigning 12.50
        /// raises nothing, and the stored value keeps its old scale.
        /// </summary>
        [Column]
        public decimal PesoAmostraSuja
        {
            get
            {
                return this._pesoAmostraSuja;
            }
            set
            {
                if (this._pesoAmostraSuja != value)
                {
                    this._pesoAmostraSuja = value;
                    this.SendPropertyChanged("PesoAmostraSuja");
                }
            }
        }

        /// <summary>
        /// Nothing recalculates PercentualAmostraLimpa or any other field when this weight changes.
        /// </summary>
        [Column]
        public decimal PesoAmostraLimpa
        {
            get
            {
                return this._pesoAmostraLimpa;
            }
            set
            {
                if (this._pesoAmostraLimpa != value)
                {
                    this._pesoAmostraLimpa = value;
                    this.SendPropertyChanged("PesoAmostraLimpa");
                }
            }
        }

        /// <summary>
        /// Each weight setter is independent, so a caller that edits one class must update the
        /// matching percentage itself.
        /// </summary>
        [Column]
        public decimal PesoImpurezas
        {
            get
            {
                return this._pesoImpurezas;
            }
            set
            {
                if (this._pesoImpurezas != value)
                {
                    this._pesoImpurezas = value;
                    this.SendPropertyChanged("PesoImpurezas");
                }
            }
        }

        /// <summary>
        /// Setting this from 3 to 4 leaves PercentualQuebrados at its old value until the caller
        /// assigns it too.
        /// </summary>
        [Column]
        public decimal PesoQuebrados
        {
            get
            {
                return this._pesoQuebrados;
            }
            set
            {
                if (this._pesoQuebrados != value)
                {
                    this._pesoQuebrados = value;
                    this.SendPropertyChanged("PesoQuebrados");
                }
            }
        }

        /// <summary>
        /// SendPropertyChanged is called with this property's name only, never with the name of a
        /// related percentage.
        /// </summary>
        [Column]
        public decimal PesoCarunchados
        {
            get
            {
                return this._pesoCarunchados;
            }
            set
            {
                if (this._pesoCarunchados != value)
                {
                    this._pesoCarunchados = value;
                    this.SendPropertyChanged("PesoCarunchados");
                }
            }
        }

        /// <summary>
        /// PesoArdidos and PesoAvariados are not summed into PesoArdidosEAvariados anywhere in this
        /// class.
        /// </summary>
        [Column]
        public decimal PesoArdidos
        {
            get
            {
                return this._pesoArdidos;
            }
            set
            {
                if (this._pesoArdidos != value)
                {
                    this._pesoArdidos = value;
                    this.SendPropertyChanged("PesoArdidos");
                }
            }
        }

        [Column]
        public decimal PesoAvariados
        {
            get
            {
                return this._pesoAvariados;
            }
            set
            {
                if (this._pesoAvariados != value)
                {
                    this._pesoAvariados = value;
                    this.SendPropertyChanged("PesoAvariados");
                }
            }
        }

        /// <summary>
        /// A stored column of its own, not a computed property, so it keeps whatever value was last
        /// assigned even if the two parts change.
        /// </summary>
        [Column]
        public decimal PesoArdidosEAvariados
        {
            get
            {
                return this._pesoArdidosEAvariados;
            }
            set
            {
                if (this._pesoArdidosEAvariados != value)
                {
                    this._pesoArdidosEAvariados = value;
                    this.SendPropertyChanged("PesoArdidosEAvariados");
                }
            }
        }

        /// <summary>
        /// Held apart from PesoQuebrados, and the class does not relate the two.
        /// </summary>
        [Column]
        public decimal PesoSadiosQuebrados
        {
            get
            {
                return this._pesoSadiosQuebrados;
            }
            set
            {
                if (this._pesoSadiosQuebrados != value)
                {
                    this._pesoSadiosQuebrados = value;
                    this.SendPropertyChanged("PesoSadiosQuebrados");
                }
            }
        }

        /// <summary>
        /// Set explicitly like the other weights, and not derived from the clean sample minus the
        /// defects.
        /// </summary>
        [Column]
        public decimal PesoGraosBons
        {
            get
            {
                return this._pesoGraosBons;
            }
            set
            {
                if (this._pesoGraosBons != value)
                {
                    this._pesoGraosBons = value;
                    this.SendPropertyChanged("PesoGraosBons");
                }
            }
        }

        /// <summary>
        /// Moisture has only a percentage column, with no matching weight field.
        /// </summary>
        [Column]
        public decimal PercentualUmidade
        {
            get
            {
                return this._percentualUmidade;
            }
            set
            {
                // Same value comparison as the weights: 14 and 14.0 are equal, so no change is
                // raised.
                if (this._percentualUmidade != value)
                {
                    this._percentualUmidade = value;
                    this.SendPropertyChanged("PercentualUmidade");
                }
            }
        }

        /// <summary>
        /// No range check, so values below 0 or above 100 are stored as given.
        /// </summary>
        [Column]
        public decimal PercentualAmostraSuja
        {
            get
            {
                return this._percentualAmostraSuja;
            }
            set
            {
                if (this._percentualAmostraSuja != value)
                {
                    this._percentualAmostraSuja = value;
                    this.SendPropertyChanged("PercentualAmostraSuja");
                }
            }
        }

        /// <summary>
        /// Paired with PercentualAmostraSuja but not forced to sum with it, so both hold whatever
        /// the caller assigns.
        /// </summary>
        [Column]
        public decimal PercentualAmostraLimpa
        {
            get
            {
                return this._percentualAmostraLimpa;
            }
            set
            {
                if (this._percentualAmostraLimpa != value)
                {
                    this._percentualAmostraLimpa = value;
                    this.SendPropertyChanged("PercentualAmostraLimpa");
                }
            }
        }

        /// <summary>
        /// Percentages are entered, not computed, so they can disagree with the weights above if
        /// only one side is edited.
        /// </summary>
        [Column]
        public decimal PercentualImpurezas
        {
            get
            {
                return this._percentualImpurezas;
            }
            set
            {
                if (this._percentualImpurezas != value)
                {
                    this._percentualImpurezas = value;
                    this.SendPropertyChanged("PercentualImpurezas");
                }
            }
        }

        /// <summary>
        /// Value comparison ignores trailing zeros, so reassigning 2.30 over 2.3 leaves the field
        /// as it is and raises nothing.
        /// </summary>
        [Column]
        public decimal PercentualQuebrados
        {
            get
            {
                return this._percentualQuebrados;
            }
            set
            {
                if (this._percentualQuebrados != value)
                {
                    this._percentualQuebrados = value;
                    this.SendPropertyChanged("PercentualQuebrados");
                }
            }
        }

        [Column]
        public decimal PercentualCarunchados
        {
            get
            {
                return this._percentualCarunchados;
            }
            set
            {
                if (this._percentualCarunchados != value)
                {
                    this._percentualCarunchados = value;
                    this.SendPropertyChanged("PercentualCarunchados");
                }
            }
        }

        /// <summary>
        /// On a real change the caller's scale is kept: setting 1.50 over 0 stores 1.50, and that
        /// is the value the property then returns.
        /// </summary>
        [Column]
        public decimal PercentualArdidos
        {
            get
            {
                return this._percentualArdidos;
            }
            set
            {
                if (this._percentualArdidos != value)
                {
                    this._percentualArdidos = value;
                    this.SendPropertyChanged("PercentualArdidos");
                }
            }
        }

        [Column]
        public decimal PercentualAvariados
        {
            get
            {
                return this._percentualAvariados;
            }
            set
            {
                if (this._percentualAvariados != value)
                {
                    this._percentualAvariados = value;
                    this.SendPropertyChanged("PercentualAvariados");
                }
            }
        }

        /// <summary>
        /// Stored separately from PercentualArdidos and PercentualAvariados, mirroring the weight
        /// columns.
        /// </summary>
        [Column]
        public decimal PercentualArdidosEAvariados
        {
            get
            {
                return this._percentualArdidosEAvariados;
            }
            set
            {
                if (this._percentualArdidosEAvariados != value)
                {
                    this._percentualArdidosEAvariados = value;
                    this.SendPropertyChanged("PercentualArdidosEAvariados");
                }
            }
        }

        /// <summary>
        /// Not derived from PercentualQuebrados, and both are stored as assigned.
        /// </summary>
        [Column]
        public decimal PercentualSadiosQuebrados
        {
            get
            {
                return this._percentualSadiosQuebrados;
            }
            set
            {
                if (this._percentualSadiosQuebrados != value)
                {
                    this._percentualSadiosQuebrados = value;
                    this.SendPropertyChanged("PercentualSadiosQuebrados");
                }
            }
        }

        /// <summary>
        /// Percentages are not required to total 100, since the class sets each one alone.
        /// </summary>
        [Column]
        public decimal PercentualGraosBons
        {
            get
            {
                return this._percentualGraosBons;
            }
            set
            {
                if (this._percentualGraosBons != value)
                {
                    this._percentualGraosBons = value;
                    this.SendPropertyChanged("PercentualGraosBons");
                }
            }
        }

        [Column]
        public int Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        /// <summary>
        /// The invoice number is kept as text, so formatting such as leading zeros or dashes
        /// survives the round trip.
        /// </summary>
        [Column]
        public string NumeroNotaFiscal
        {
            get
            {
                return this._numeroNotaFiscal;
            }
            set
            {
                if (this._numeroNotaFiscal != value)
                {
                    this._numeroNotaFiscal = value;
                    this.SendPropertyChanged("NumeroNotaFiscal");
                }
            }
        }

        /// <summary>
        /// Free text, where null and an empty string are different values both to the setter and to
        /// the column.
        /// </summary>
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
        /// PrefixoDaBalanca and NumeroDoTicket are independent properties, so setting one does not
        /// clear or check the other.
        /// </summary>
        [Column]
        public string PrefixoDaBalanca
        {
            get
            {
                return this._prefixoDaBalanca;
            }
            set
            {
                if (this._prefixoDaBalanca != value)
                {
                    this._prefixoDaBalanca = value;
                    this.SendPropertyChanged("PrefixoDaBalanca");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDoTicket
        {
            get
            {
                return this._numeroDoTicket;
            }
            set
            {
                // Nullable ticket: clearing it to null raises the change once, and a second null
                // assignment raises nothing.
                if (this._numeroDoTicket != value)
                {
                    this._numeroDoTicket = value;
                    this.SendPropertyChanged("NumeroDoTicket");
                }
            }
        }
    }
}
