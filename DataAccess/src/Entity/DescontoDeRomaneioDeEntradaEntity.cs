/*
 * Maps a DescontoDeRomaneioDeEntrada row through LINQ to SQL attributes: for an IdRomaneio and an
 * IdVariavel it stores a PesoBase, a PercentagemObservada, a PercentagemDesconto, a PesoDesconto,
 * a Tipo and an IsDescontoFixado flag. Each property is a private field behind a setter that
 * assigns a changed value and then calls BasicEntity's SendPropertyChanged with the property name.
 * Nothing is computed here: setting PesoBase or PercentagemDesconto leaves PesoDesconto as it was.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DescontoDeRomaneioDeEntrada table (grading discounts of a reception ticket). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DescontoDeRomaneioDeEntrada")]
    public class DescontoDeRomaneioDeEntradaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are kept out of debugger windows; the public properties are shown
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRomaneio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVariavel;
        /// <summary>
        /// Weights are whole ints while both percentages are decimals, so a weight worked out from
        /// a percentage has to be rounded before it is stored: PesoBase 1000 at PercentagemDesconto
        /// 1.25 gives 12.5, which must become 12 or 13.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemObservada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDescontoFixado;

        /// <summary>
        /// Database-generated key: not part of the INSERT, and read back by LINQ to SQL after
        /// SubmitChanges.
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
        /// Row-version column; LINQ to SQL compares it on update and delete and raises a change
        /// conflict if the row changed after loading.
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
                // Byte arrays are compared by reference here, so equal contents in a new array
                // still count as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdRomaneio
        {
            get
            {
                return this._idRomaneio;
            }
            set
            {
                if (this._idRomaneio != value)
                {
                    this._idRomaneio = value;
                    this.SendPropertyChanged("IdRomaneio");
                }
            }
        }

        /// <summary>
        /// A plain int, so a new entity holds 0 here until the IdVariavel is assigned.
        /// </summary>
        [Column]
        public int IdVariavel
        {
            get
            {
                return this._idVariavel;
            }
            set
            {
                if (this._idVariavel != value)
                {
                    this._idVariavel = value;
                    this.SendPropertyChanged("IdVariavel");
                }
            }
        }

        [Column]
        public int PesoBase
        {
            get
            {
                return this._pesoBase;
            }
            set
            {
                if (this._pesoBase != value)
                {
                    this._pesoBase = value;
                    this.SendPropertyChanged("PesoBase");
                }
            }
        }

        [Column]
        public decimal PercentagemObservada
        {
            get
            {
                return this._percentagemObservada;
            }
            set
            {
                // Decimal value comparison: 14.0m assigned over 14m is unchanged, so the field
                // keeps 14m and nothing is raised.
                if (this._percentagemObservada != value)
                {
                    this._percentagemObservada = value;
                    this.SendPropertyChanged("PercentagemObservada");
                }
            }
        }

        [Column]
        public decimal PercentagemDesconto
        {
            get
            {
                return this._percentagemDesconto;
            }
            set
            {
                if (this._percentagemDesconto != value)
                {
                    this._percentagemDesconto = value;
                    this.SendPropertyChanged("PercentagemDesconto");
                }
            }
        }

        /// <summary>
        /// Like PesoBase this is an int, so no fractional part of a computed discount can be
        /// stored.
        /// </summary>
        [Column]
        public int PesoDesconto
        {
            get
            {
                return this._pesoDesconto;
            }
            set
            {
                if (this._pesoDesconto != value)
                {
                    this._pesoDesconto = value;
                    this.SendPropertyChanged("PesoDesconto");
                }
            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                // Tipo is free text compared ordinally and case-sensitively; no set of allowed
                // values is enforced here, and null and "" count as different.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        /// <summary>
        /// IsDescontoFixado is only a stored flag; none of the setters here consult it, so
        /// PercentagemDesconto and PesoDesconto can still change while it is true.
        /// </summary>
        [Column]
        public bool IsDescontoFixado
        {
            get
            {
                return this._isDescontoFixado;
            }
            set
            {
                if (this._isDescontoFixado != value)
                {
                    this._isDescontoFixado = value;
                    this.SendPropertyChanged("IsDescontoFixado");
                }
            }
        }
    }
}
