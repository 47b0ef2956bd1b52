/*
 * Represents one row of the table as a LINQ to SQL entity linking IdFolha and IdEvento with a Tipo
 * string and a decimal Valor, plus key and row version. Each setter stores the value and then
 * calls SendPropertyChanged from BasicEntity. LINQ to SQL loads rows through these setters, since
 * no Storage field is named.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ValorDeEventoDeFolhaDePagamento table: the value of one event in a payroll (IdFolha); Tipo tells a provento (PROVENTO), a desconto (DESCONTO) and a tributo (TRIBUTO) apart. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ValorDeEventoDeFolhaDePagamento")]
    public class ValorDeEventoDeFolhaDePagamentoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEvento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns this key on insert; it reads 0 until SubmitChanges writes it back.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison on arrays: equal bytes in a new array still raise a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdFolha
        {
            get
            {
                return this._idFolha;
            }
            set
            {
                if (this._idFolha != value)
                {
                    this._idFolha = value;
                    this.SendPropertyChanged("IdFolha");
                }
            }
        }

        [Column]
        public int IdEvento
        {
            get
            {
                return this._idEvento;
            }
            set
            {
                if (this._idEvento != value)
                {
                    this._idEvento = value;
                    this.SendPropertyChanged("IdEvento");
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
                // Tipo is compared ordinally, so a value differing only in case counts as a
                // change; the setter accepts any text, null included.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale, so 99.9 and 99.90 count as equal and the set is
                // silent; negative values are stored as given.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
