/*
 * Carries one instalment row linked to a contract item by IdItem and to IdSacado, with a due date,
 * the text fields Situacao and NumeroDaNotaFiscal, and a decimal Valor. The two string setters
 * test with object.Equals while the others use !=; for strings both give the same ordinal,
 * null-aware answer. LINQ to SQL reads and writes the row through these properties, generating Id
 * on insert and checking TimeStamp on update.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParcelaDeContratoDeServicos table (the instalments in which a contract item is billed). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParcelaDeContratoDeServicos")]
    public class ParcelaDeContratoDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden from debugger views, so values are seen through the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSacado;

        /// <summary>
        /// The database generates this key on insert and LINQ to SQL writes it back through the
        /// setter.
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
                // Byte arrays compare by reference, so a new array with the same bytes still
                // raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This is a plain int with no mapped association; the entity neither loads the item nor
        /// checks that it exists.
        /// </summary>
        [Column]
        public int IdItem
        {
            get
            {
                return this._idItem;
            }
            set
            {
                if (this._idItem != value)
                {
                    this._idItem = value;
                    this.SendPropertyChanged("IdItem");
                }
            }
        }

        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                // DateTime comparison uses ticks only, so a value identical except for its Kind is
                // treated as unchanged and not stored.
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                // object.Equals reaches string.Equals: null equals null, while "A" and "a" differ,
                // so a change of letter case alone is stored.
                if (!object.Equals(this._situacao, value))
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public string NumeroDaNotaFiscal
        {
            get
            {
                return this._numeroDaNotaFiscal;
            }
            set
            {
                // The number is kept as text, so leading zeros survive: "007" and "7" are
                // different values, and switching between them raises a change.
                if (!object.Equals(this._numeroDaNotaFiscal, value))
                {
                    this._numeroDaNotaFiscal = value;
                    this.SendPropertyChanged("NumeroDaNotaFiscal");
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
                // Decimal equality ignores scale, so 100m over 100.00m is no change and the stored
                // scale stays as it was.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public int IdSacado
        {
            get
            {
                return this._idSacado;
            }
            set
            {
                // Stored per instalment and separate from IdItem, so instalments of one item can
                // carry different IdSacado values.
                if (this._idSacado != value)
                {
                    this._idSacado = value;
                    this.SendPropertyChanged("IdSacado");
                }
            }
        }
    }
}
