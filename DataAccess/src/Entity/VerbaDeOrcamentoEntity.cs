/*
 * Maps one VerbaDeOrcamento row for LINQ to SQL: the int columns IdOrcamento and IdConta, a string
 * Grupo and the twelve decimal columns Valor01 to Valor12, beside the generated Id and the
 * TimeStamp version. Every property is a Column, and each setter writes its field and calls the
 * inherited SendPropertyChanged with its own name only when the new value differs. There is no
 * total or collection view over the twelve values, so callers read and write each column through
 * its own property.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VerbaDeOrcamento table: the twelve monthly values budgeted for one account of a budget. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VerbaDeOrcamento")]
    public class VerbaDeOrcamentoEntity : BasicEntity
    {
        /// <summary>
        /// Never-browsable fields keep debugger windows to the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _grupo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor01;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor02;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor03;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor04;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor05;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor06;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor07;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor08;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor09;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor10;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor11;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor12;

        /// <summary>
        /// IsDbGenerated: the database assigns this on insert and LINQ to SQL writes it back after
        /// submitting; before that it is 0.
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
        /// IsVersion makes LINQ to SQL check this value on update and delete and refresh it
        /// afterwards, so saving after another edit of the same row raises a change conflict
        /// instead of overwriting it.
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
                // Reference comparison of arrays, so a new array with the same bytes still
                // replaces the field and notifies.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdOrcamento
        {
            get
            {
                return this._idOrcamento;
            }
            set
            {
                if (this._idOrcamento != value)
                {
                    this._idOrcamento = value;
                    this.SendPropertyChanged("IdOrcamento");
                }
            }
        }

        [Column]
        public string Grupo
        {
            get
            {
                return this._grupo;
            }
            set
            {
                // Ordinal string comparison; null and an empty string count as different values.
                if (this._grupo != value)
                {
                    this._grupo = value;
                    this.SendPropertyChanged("Grupo");
                }
            }
        }

        [Column]
        public int IdConta
        {
            get
            {
                return this._idConta;
            }
            set
            {
                // Like IdOrcamento, a plain int that reads 0 on a new object until assigned.
                if (this._idConta != value)
                {
                    this._idConta = value;
                    this.SendPropertyChanged("IdConta");
                }
            }
        }

        [Column]
        public decimal Valor01
        {
            get
            {
                return this._valor01;
            }
            set
            {
                // Setting 1200m when 1200.00m is stored compares equal, so the stored scale stays
                // and no change is raised; setting 1200.01m does store and notify.
                if (this._valor01 != value)
                {
                    this._valor01 = value;
                    this.SendPropertyChanged("Valor01");
                }
            }
        }

        [Column]
        public decimal Valor02
        {
            get
            {
                return this._valor02;
            }
            set
            {
                if (this._valor02 != value)
                {
                    this._valor02 = value;
                    this.SendPropertyChanged("Valor02");
                }
            }
        }

        [Column]
        public decimal Valor03
        {
            get
            {
                return this._valor03;
            }
            set
            {
                if (this._valor03 != value)
                {
                    this._valor03 = value;
                    // The literal passed must match the property name exactly, since it is the
                    // string listeners receive; renaming the property means changing this literal
                    // too.
                    this.SendPropertyChanged("Valor03");
                }
            }
        }

        [Column]
        public decimal Valor04
        {
            get
            {
                return this._valor04;
            }
            set
            {
                if (this._valor04 != value)
                {
                    this._valor04 = value;
                    this.SendPropertyChanged("Valor04");
                }
            }
        }

        [Column]
        public decimal Valor05
        {
            get
            {
                return this._valor05;
            }
            set
            {
                if (this._valor05 != value)
                {
                    // Negative amounts are accepted; the setter checks only for difference, not
                    // range.
                    this._valor05 = value;
                    this.SendPropertyChanged("Valor05");
                }
            }
        }

        [Column]
        public decimal Valor06
        {
            get
            {
                return this._valor06;
            }
            set
            {
                if (this._valor06 != value)
                {
                    this._valor06 = value;
                    this.SendPropertyChanged("Valor06");
                }
            }
        }

        [Column]
        public decimal Valor07
        {
            get
            {
                return this._valor07;
            }
            set
            {
                if (this._valor07 != value)
                {
                    this._valor07 = value;
                    this.SendPropertyChanged("Valor07");
                }
            }
        }

        [Column]
        public decimal Valor08
        {
            get
            {
                return this._valor08;
            }
            set
            {
                // On a new object every ValorNN starts at 0m, so assigning 0m to it raises
                // nothing.
                if (this._valor08 != value)
                {
                    this._valor08 = value;
                    this.SendPropertyChanged("Valor08");
                }
            }
        }

        [Column]
        public decimal Valor09
        {
            get
            {
                return this._valor09;
            }
            set
            {
                if (this._valor09 != value)
                {
                    this._valor09 = value;
                    this.SendPropertyChanged("Valor09");
                }
            }
        }

        [Column]
        public decimal Valor10
        {
            get
            {
                return this._valor10;
            }
            set
            {
                if (this._valor10 != value)
                {
                    this._valor10 = value;
                    this.SendPropertyChanged("Valor10");
                }
            }
        }

        [Column]
        public decimal Valor11
        {
            get
            {
                return this._valor11;
            }
            set
            {
                if (this._valor11 != value)
                {
                    this._valor11 = value;
                    this.SendPropertyChanged("Valor11");
                }
            }
        }

        [Column]
        public decimal Valor12
        {
            get
            {
                return this._valor12;
            }
            set
            {
                // Each ValorNN setter raises its own name, so a listener sees one notification per
                // changed column; setting Valor01 and Valor12 gives two.
                if (this._valor12 != value)
                {
                    this._valor12 = value;
                    this.SendPropertyChanged("Valor12");
                }
            }
        }
    }
}
