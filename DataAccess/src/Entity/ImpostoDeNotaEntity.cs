/*
 * Holds one ImpostoDeNota row as a LINQ to SQL entity whose properties map one to one onto
 * same-named columns. Each getter returns a private field. Each setter writes that field and hands
 * the literal property name to SendPropertyChanged from BasicEntity. The decimal members hold
 * rates, bases and amounts as plain stored values. None is computed from or checked against
 * another here, so callers must keep them consistent. The database assigns Id on insert, and
 * TimeStamp is the version column for concurrency checks.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ImpostoDeNota table (the taxes computed on an invoice; TipoDeNota tells which invoice table IdNota points to). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ImpostoDeNota")]
    public class ImpostoDeNotaEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from the debugger with DebuggerBrowsable Never, so inspect the
        /// properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idImposto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemRetencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _baseDeCalculoDoImposto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _baseDeCalculoDaRetencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDevido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRetido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaFormacaoDePreco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorFormacaoDePreco;

        /// <summary>
        /// No Storage is named, so LINQ to SQL reads and writes the column through this property.
        /// Materializing a row and writing back the generated key both run this setter.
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
        /// IsVersion puts the row version into each update and delete. If the stored version has
        /// moved on, no row matches and SubmitChanges reports a conflict.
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
                // Array equality here is by reference. A freshly read copy with identical bytes is
                // still treated as new and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string TipoDeNota
        {
            get
            {
                return this._tipoDeNota;
            }
            set
            {
                // String != compares text, not references. Reassigning the same characters from
                // another source raises nothing. The comparison is case-sensitive, so a change of
                // letter case alone is reported.
                if (this._tipoDeNota != value)
                {
                    this._tipoDeNota = value;
                    this.SendPropertyChanged("TipoDeNota");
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
                // IdNota is a non-nullable int, so the row always carries a value. A new object
                // starts at 0.
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public int IdImposto
        {
            get
            {
                return this._idImposto;
            }
            set
            {
                if (this._idImposto != value)
                {
                    this._idImposto = value;
                    this.SendPropertyChanged("IdImposto");
                }
            }
        }

        [Column]
        public decimal Aliquota
        {
            get
            {
                return this._aliquota;
            }
            set
            {
                // Decimal equality ignores scale. Replacing 5.0 with 5.00 counts as equal, so
                // nothing is raised and the field keeps 5.0 with its original scale.
                if (this._aliquota != value)
                {
                    this._aliquota = value;
                    this.SendPropertyChanged("Aliquota");
                }
            }
        }

        [Column]
        public decimal PercentagemRetencao
        {
            get
            {
                return this._percentagemRetencao;
            }
            set
            {
                // There is no range check. Negative values or values above 100 are stored as
                // given.
                if (this._percentagemRetencao != value)
                {
                    this._percentagemRetencao = value;
                    this.SendPropertyChanged("PercentagemRetencao");
                }
            }
        }

        [Column]
        public decimal BaseDeCalculoDoImposto
        {
            get
            {
                return this._baseDeCalculoDoImposto;
            }
            set
            {
                // The two bases are separate columns. Setting one never updates the other.
                if (this._baseDeCalculoDoImposto != value)
                {
                    this._baseDeCalculoDoImposto = value;
                    this.SendPropertyChanged("BaseDeCalculoDoImposto");
                }
            }
        }

        [Column]
        public decimal BaseDeCalculoDaRetencao
        {
            get
            {
                return this._baseDeCalculoDaRetencao;
            }
            set
            {
                if (this._baseDeCalculoDaRetencao != value)
                {
                    this._baseDeCalculoDaRetencao = value;
                    this.SendPropertyChanged("BaseDeCalculoDaRetencao");
                }
            }
        }

        [Column]
        public decimal ValorDevido
        {
            get
            {
                return this._valorDevido;
            }
            set
            {
                // ValorDevido and ValorRetido are stored as assigned. Nothing here derives them
                // from the rates and bases, so a caller that changes a base must set them again.
                if (this._valorDevido != value)
                {
                    this._valorDevido = value;
                    this.SendPropertyChanged("ValorDevido");
                }
            }
        }

        [Column]
        public decimal ValorRetido
        {
            get
            {
                return this._valorRetido;
            }
            set
            {
                if (this._valorRetido != value)
                {
                    this._valorRetido = value;
                    this.SendPropertyChanged("ValorRetido");
                }
            }
        }

        [Column]
        public decimal AliquotaFormacaoDePreco
        {
            get
            {
                return this._aliquotaFormacaoDePreco;
            }
            set
            {
                // AliquotaFormacaoDePreco and ValorFormacaoDePreco are likewise not linked to
                // Aliquota, to the other amounts or to each other.
                if (this._aliquotaFormacaoDePreco != value)
                {
                    this._aliquotaFormacaoDePreco = value;
                    this.SendPropertyChanged("AliquotaFormacaoDePreco");
                }
            }
        }

        [Column]
        public decimal ValorFormacaoDePreco
        {
            get
            {
                return this._valorFormacaoDePreco;
            }
            set
            {
                // The comparison runs before the notification, so assigning the value already held
                // makes no call to SendPropertyChanged.
                if (this._valorFormacaoDePreco != value)
                {
                    this._valorFormacaoDePreco = value;
                    this.SendPropertyChanged("ValorFormacaoDePreco");
                }
            }
        }
    }
}
