/*
 * Represents one row of the table as a LINQ to SQL entity: an active flag, two text abbreviations,
 * an optional int reference, a decimal and an optional decimal, plus key and row version. Each
 * setter stores the value and then calls SendPropertyChanged from BasicEntity. LINQ to SQL uses
 * these setters when loading, as no Storage field is named. The class computes nothing from
 * Multiplo or FatorDeConversaoParaKg; it only carries them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the UnidadeDeMedida table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "UnidadeDeMedida")]
    public class UnidadeDeMedidaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// A new object starts with false here, so it reads as inactive until IsAtiva is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtiva;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _abreviatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _abreviaturaNF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeBasica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _multiplo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _fatorDeConversaoParaKg;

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
        /// Optimistic concurrency column: LINQ to SQL checks it on update and delete and refreshes
        /// it after each write.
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

        [Column]
        public bool IsAtiva
        {
            get
            {
                return this._isAtiva;
            }
            set
            {
                if (this._isAtiva != value)
                {
                    this._isAtiva = value;
                    this.SendPropertyChanged("IsAtiva");
                }
            }
        }

        [Column]
        public string Abreviatura
        {
            get
            {
                return this._abreviatura;
            }
            set
            {
                // Ordinal string comparison, so changing only the case of an abbreviation raises a
                // change.
                if (this._abreviatura != value)
                {
                    this._abreviatura = value;
                    this.SendPropertyChanged("Abreviatura");
                }
            }
        }

        [Column]
        public string AbreviaturaNF
        {
            get
            {
                return this._abreviaturaNF;
            }
            set
            {
                if (this._abreviaturaNF != value)
                {
                    this._abreviaturaNF = value;
                    this.SendPropertyChanged("AbreviaturaNF");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeBasica
        {
            get
            {
                return this._idUnidadeBasica;
            }
            set
            {
                // Lifted != on int?: null over null is silent, while null over 3 raises a change.
                if (this._idUnidadeBasica != value)
                {
                    this._idUnidadeBasica = value;
                    this.SendPropertyChanged("IdUnidadeBasica");
                }
            }
        }

        [Column]
        public decimal Multiplo
        {
            get
            {
                return this._multiplo;
            }
            set
            {
                // Decimal equality ignores trailing zeros: 1000 and 1000.000 are equal, so that
                // set keeps the old scale and raises nothing.
                if (this._multiplo != value)
                {
                    this._multiplo = value;
                    this.SendPropertyChanged("Multiplo");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> FatorDeConversaoParaKg
        {
            get
            {
                return this._fatorDeConversaoParaKg;
            }
            set
            {
                // On decimal? both rules combine: null over 0 is a change, while 0.5 over 0.50 is
                // not.
                if (this._fatorDeConversaoParaKg != value)
                {
                    this._fatorDeConversaoParaKg = value;
                    this.SendPropertyChanged("FatorDeConversaoParaKg");
                }
            }
        }
    }
}
