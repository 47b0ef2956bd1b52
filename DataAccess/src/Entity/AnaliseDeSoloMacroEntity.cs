/*
 * Carries one soil analysis result as a LINQ to SQL row. The row holds the IdTalhao and
 * IdLaboratorio it belongs to, DataDaAmostragem and DataDoLaudo, the sample and laboratory
 * numbers, Profundidade and fifteen decimal measurements. Every property wraps a private field,
 * and its setter checks inequality, stores the value and calls SendPropertyChanged from
 * BasicEntity with its own name. No property reads another, so nothing here derives one
 * measurement from the others.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AnaliseDeSoloMacro table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AnaliseDeSoloMacro")]
    public class AnaliseDeSoloMacroEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so values show through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTalhao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaAmostragem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoLaudo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLaboratorio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaAmostra;
        /// <summary>
        /// Profundidade and NumeroDoLaboratorio are whole numbers, unlike NumeroDaAmostra, which is
        /// text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _profundidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoLaboratorio;
        /// <summary>
        /// All fifteen measurement fields are non-nullable decimals, so a value never entered and a
        /// measured zero are both 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _phCaCl2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _phSmp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _hal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _al;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _c;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _n;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _mo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pMehlich;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pResina;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _k;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _mg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _s;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ctc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _v;

        /// <summary>
        /// Database-generated key that LINQ to SQL fills in after the insert, so a new analysis
        /// reads 0 before submitting.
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
        /// Version column for optimistic concurrency: if the row changed after loading, the next
        /// update or delete raises a change conflict on submit.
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
                // object.Equals compares array references, so an equal but new array still raises
                // TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdTalhao is a required int, so an unassigned entity holds 0.
        /// </summary>
        [Column]
        public int IdTalhao
        {
            get
            {
                return this._idTalhao;
            }
            set
            {
                if (this._idTalhao != value)
                {
                    this._idTalhao = value;
                    this.SendPropertyChanged("IdTalhao");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an unassigned date is written as DateTime.MinValue.
        /// </summary>
        [Column]
        public System.DateTime DataDaAmostragem
        {
            get
            {
                return this._dataDaAmostragem;
            }
            set
            {
                if (this._dataDaAmostragem != value)
                {
                    this._dataDaAmostragem = value;
                    this.SendPropertyChanged("DataDaAmostragem");
                }
            }
        }

        /// <summary>
        /// DataDoLaudo and DataDaAmostragem are independent, and no check keeps one after the
        /// other.
        /// </summary>
        [Column]
        public System.DateTime DataDoLaudo
        {
            get
            {
                return this._dataDoLaudo;
            }
            set
            {
                // Ticks-only comparison, so the same instant with another Kind is not stored.
                if (this._dataDoLaudo != value)
                {
                    this._dataDoLaudo = value;
                    this.SendPropertyChanged("DataDoLaudo");
                }
            }
        }

        /// <summary>
        /// IdLaboratorio is a non-nullable int, so assigning the default 0 to a new entity raises
        /// nothing.
        /// </summary>
        [Column]
        public int IdLaboratorio
        {
            get
            {
                return this._idLaboratorio;
            }
            set
            {
                if (this._idLaboratorio != value)
                {
                    this._idLaboratorio = value;
                    this.SendPropertyChanged("IdLaboratorio");
                }
            }
        }

        /// <summary>
        /// Kept as text, so "0042" and "42" are distinct samples.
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
                // Text comparison is exact, so "A1" and "a1" differ, and null differs from an
                // empty string.
                if (this._numeroDaAmostra != value)
                {
                    this._numeroDaAmostra = value;
                    this.SendPropertyChanged("NumeroDaAmostra");
                }
            }
        }

        /// <summary>
        /// An int, so a fractional value cannot be stored.
        /// </summary>
        [Column]
        public int Profundidade
        {
            get
            {
                return this._profundidade;
            }
            set
            {
                if (this._profundidade != value)
                {
                    this._profundidade = value;
                    this.SendPropertyChanged("Profundidade");
                }
            }
        }

        /// <summary>
        /// As an int, a laboratory number loses its leading zeros: 0042 is stored as 42.
        /// </summary>
        [Column]
        public int NumeroDoLaboratorio
        {
            get
            {
                return this._numeroDoLaboratorio;
            }
            set
            {
                if (this._numeroDoLaboratorio != value)
                {
                    this._numeroDoLaboratorio = value;
                    this.SendPropertyChanged("NumeroDoLaboratorio");
                }
            }
        }

        /// <summary>
        /// Value comparison: with 5.2 stored, assigning 5.20 raises nothing, and the field keeps
        /// 5.2.
        /// </summary>
        [Column]
        public decimal PhCaCl2
        {
            get
            {
                return this._phCaCl2;
            }
            set
            {
                if (this._phCaCl2 != value)
                {
                    this._phCaCl2 = value;
                    this.SendPropertyChanged("PhCaCl2");
                }
            }
        }

        /// <summary>
        /// PhSmp and PhCaCl2 are separate columns with no shared logic, and each keeps its own last
        /// assigned value.
        /// </summary>
        [Column]
        public decimal PhSmp
        {
            get
            {
                return this._phSmp;
            }
            set
            {
                if (this._phSmp != value)
                {
                    this._phSmp = value;
                    this.SendPropertyChanged("PhSmp");
                }
            }
        }

        /// <summary>
        /// No rounding or conversion happens here, so the value assigned is the value stored.
        /// </summary>
        [Column]
        public decimal Hal
        {
            get
            {
                return this._hal;
            }
            set
            {
                if (this._hal != value)
                {
                    this._hal = value;
                    this.SendPropertyChanged("Hal");
                }
            }
        }

        /// <summary>
        /// Al is held apart from Hal, and neither setter touches the other.
        /// </summary>
        [Column]
        public decimal Al
        {
            get
            {
                return this._al;
            }
            set
            {
                if (this._al != value)
                {
                    this._al = value;
                    this.SendPropertyChanged("Al");
                }
            }
        }

        /// <summary>
        /// Like every decimal here, 0 is both the default and a valid value, so assigning 0 to a
        /// new entity raises nothing.
        /// </summary>
        [Column]
        public decimal C
        {
            get
            {
                return this._c;
            }
            set
            {
                if (this._c != value)
                {
                    this._c = value;
                    this.SendPropertyChanged("C");
                }
            }
        }

        [Column]
        public decimal N
        {
            get
            {
                return this._n;
            }
            set
            {
                if (this._n != value)
                {
                    this._n = value;
                    this.SendPropertyChanged("N");
                }
            }
        }

        [Column]
        public decimal Mo
        {
            get
            {
                return this._mo;
            }
            set
            {
                // Decimal equality ignores scale, so trailing zeros added later, such as 3.10 over
                // 3.1, neither update nor notify.
                if (this._mo != value)
                {
                    this._mo = value;
                    this.SendPropertyChanged("Mo");
                }
            }
        }

        /// <summary>
        /// PMehlich and PResina are separate columns, so setting one leaves the other untouched.
        /// </summary>
        [Column]
        public decimal PMehlich
        {
            get
            {
                return this._pMehlich;
            }
            set
            {
                if (this._pMehlich != value)
                {
                    this._pMehlich = value;
                    this.SendPropertyChanged("PMehlich");
                }
            }
        }

        [Column]
        public decimal PResina
        {
            get
            {
                return this._pResina;
            }
            set
            {
                if (this._pResina != value)
                {
                    this._pResina = value;
                    this.SendPropertyChanged("PResina");
                }
            }
        }

        /// <summary>
        /// K, Ca and Mg follow the same pattern, each notifying only under its own name.
        /// </summary>
        [Column]
        public decimal K
        {
            get
            {
                return this._k;
            }
            set
            {
                if (this._k != value)
                {
                    this._k = value;
                    this.SendPropertyChanged("K");
                }
            }
        }

        [Column]
        public decimal Ca
        {
            get
            {
                return this._ca;
            }
            set
            {
                if (this._ca != value)
                {
                    this._ca = value;
                    this.SendPropertyChanged("Ca");
                }
            }
        }

        [Column]
        public decimal Mg
        {
            get
            {
                return this._mg;
            }
            set
            {
                if (this._mg != value)
                {
                    this._mg = value;
                    this.SendPropertyChanged("Mg");
                }
            }
        }

        [Column]
        public decimal S
        {
            get
            {
                return this._s;
            }
            set
            {
                if (this._s != value)
                {
                    this._s = value;
                    this.SendPropertyChanged("S");
                }
            }
        }

        /// <summary>
        /// Ctc is stored as assigned, and the class does not compute it from other properties.
        /// </summary>
        [Column]
        public decimal Ctc
        {
            get
            {
                return this._ctc;
            }
            set
            {
                if (this._ctc != value)
                {
                    this._ctc = value;
                    this.SendPropertyChanged("Ctc");
                }
            }
        }

        /// <summary>
        /// Stored as assigned, so changing any other measurement leaves V as it was.
        /// </summary>
        [Column]
        public decimal V
        {
            get
            {
                return this._v;
            }
            set
            {
                if (this._v != value)
                {
                    this._v = value;
                    this.SendPropertyChanged("V");
                }
            }
        }
    }
}
