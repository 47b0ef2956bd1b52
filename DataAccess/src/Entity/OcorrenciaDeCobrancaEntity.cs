/*
 * Maps one row of the OcorrenciaDeCobranca table to an object whose properties LINQ to SQL reads
 * and writes by column name. Each property pairs a hidden backing field with a setter. The setter
 * stores the value and calls SendPropertyChanged from BasicEntity with its own name, and does
 * neither when the new value equals the old one. No Storage field is named in the Column
 * attributes, so LINQ to SQL goes through these setters both when it fills an instance from a row
 * and when caller code changes it. The class only holds data: no value is checked, parsed or
 * derived from another.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OcorrenciaDeCobranca table: one line of a collection return file. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OcorrenciaDeCobranca")]
    public class OcorrenciaDeCobrancaEntity : BasicEntity
    {
        /// <summary>
        /// The DebuggerBrowsable attribute hides each backing field in the debugger, so a value
        /// shows once, under its property, rather than twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idArquivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nossoNumero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dataDaOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dataDoCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isPagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAbatimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorMulta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorOutrosAcrescimos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRecebido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _mensagem;

        /// <summary>
        /// The database fills this key on insert, so a new instance keeps the int default of 0
        /// until LINQ to SQL reads the generated value back after submitting.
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
                // The check runs before the assignment, so assigning the value already held raises
                // nothing; a caller cannot force the notification through this setter.
                if (this._id != value)
                {
                    this._id = value;
                    // The string passed is the property's own name; renaming the property without
                    // changing this literal would leave the two out of step.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// As the version column, LINQ to SQL uses this value to detect that the row changed since
        /// it was read, and refreshes it from the database after inserts and updates, so callers
        /// normally leave it alone.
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
                // object.Equals on two arrays compares references, not bytes, so a fresh array
                // holding the same bytes counts as a change and is stored and announced; two nulls
                // count as equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A plain int whose default is 0, so nothing here tells an unassigned IdArquivo from a
        /// real 0.
        /// </summary>
        [Column]
        public int IdArquivo
        {
            get
            {
                return this._idArquivo;
            }
            set
            {
                if (this._idArquivo != value)
                {
                    this._idArquivo = value;
                    this.SendPropertyChanged("IdArquivo");
                }
            }
        }

        [Column]
        public string NossoNumero
        {
            get
            {
                return this._nossoNumero;
            }
            set
            {
                // The string != operator compares contents, so only different text raises the
                // change; null and an empty string count as different values.
                if (this._nossoNumero != value)
                {
                    this._nossoNumero = value;
                    this.SendPropertyChanged("NossoNumero");
                }
            }
        }

        /// <summary>
        /// The date is kept as text exactly as assigned; this class does no parsing or format
        /// check, so any string reaches the column unchanged.
        /// </summary>
        [Column]
        public string DataDaOcorrencia
        {
            get
            {
                return this._dataDaOcorrencia;
            }
            set
            {
                if (this._dataDaOcorrencia != value)
                {
                    this._dataDaOcorrencia = value;
                    this.SendPropertyChanged("DataDaOcorrencia");
                }
            }
        }

        /// <summary>
        /// Also text. The mapping leaves CanBeNull at its default, so null is accepted here.
        /// </summary>
        [Column]
        public string DataDoCredito
        {
            get
            {
                return this._dataDoCredito;
            }
            set
            {
                if (this._dataDoCredito != value)
                {
                    this._dataDoCredito = value;
                    this.SendPropertyChanged("DataDoCredito");
                }
            }
        }

        /// <summary>
        /// A bool defaulting to false, so a new instance reads false until the column value is
        /// assigned.
        /// </summary>
        [Column]
        public bool IsPagamento
        {
            get
            {
                return this._isPagamento;
            }
            set
            {
                if (this._isPagamento != value)
                {
                    this._isPagamento = value;
                    this.SendPropertyChanged("IsPagamento");
                }
            }
        }

        /// <summary>
        /// Decimal != compares numeric value and ignores scale. With 10.5 held, assigning 10.50
        /// counts as equal, so neither the field nor the notification changes and the old scale
        /// stays.
        /// </summary>
        [Column]
        public decimal ValorPrincipal
        {
            get
            {
                return this._valorPrincipal;
            }
            set
            {
                if (this._valorPrincipal != value)
                {
                    this._valorPrincipal = value;
                    this.SendPropertyChanged("ValorPrincipal");
                }
            }
        }

        /// <summary>
        /// This amount and the ones below follow the same decimal rule; each is stored on its own,
        /// and setting one never adjusts another.
        /// </summary>
        [Column]
        public decimal ValorAbatimento
        {
            get
            {
                return this._valorAbatimento;
            }
            set
            {
                if (this._valorAbatimento != value)
                {
                    this._valorAbatimento = value;
                    this.SendPropertyChanged("ValorAbatimento");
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
                if (this._valorDesconto != value)
                {
                    this._valorDesconto = value;
                    this.SendPropertyChanged("ValorDesconto");
                }
            }
        }

        [Column]
        public decimal ValorMulta
        {
            get
            {
                return this._valorMulta;
            }
            set
            {
                if (this._valorMulta != value)
                {
                    this._valorMulta = value;
                    this.SendPropertyChanged("ValorMulta");
                }
            }
        }

        [Column]
        public decimal ValorJuros
        {
            get
            {
                return this._valorJuros;
            }
            set
            {
                if (this._valorJuros != value)
                {
                    this._valorJuros = value;
                    this.SendPropertyChanged("ValorJuros");
                }
            }
        }

        [Column]
        public decimal ValorOutrosAcrescimos
        {
            get
            {
                return this._valorOutrosAcrescimos;
            }
            set
            {
                if (this._valorOutrosAcrescimos != value)
                {
                    this._valorOutrosAcrescimos = value;
                    this.SendPropertyChanged("ValorOutrosAcrescimos");
                }
            }
        }

        /// <summary>
        /// ValorRecebido is not computed from the amounts above; whatever the caller or the row
        /// supplies is kept as is.
        /// </summary>
        [Column]
        public decimal ValorRecebido
        {
            get
            {
                return this._valorRecebido;
            }
            set
            {
                if (this._valorRecebido != value)
                {
                    this._valorRecebido = value;
                    this.SendPropertyChanged("ValorRecebido");
                }
            }
        }

        [Column]
        public string CodigoDaOcorrencia
        {
            get
            {
                return this._codigoDaOcorrencia;
            }
            set
            {
                if (this._codigoDaOcorrencia != value)
                {
                    this._codigoDaOcorrencia = value;
                    this.SendPropertyChanged("CodigoDaOcorrencia");
                }
            }
        }

        /// <summary>
        /// The setter trims nothing and applies no length limit; the value goes to the column as
        /// given.
        /// </summary>
        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Nullable column. The lifted != treats two nulls as equal, and treats null against any
        /// number as different.
        /// </summary>
        [Column]
        public System.Nullable<int> IdTipo
        {
            get
            {
                return this._idTipo;
            }
            set
            {
                // For example, with null held, assigning 3 stores and notifies; with 3 held,
                // assigning 3 does nothing; with 3 held, assigning null stores and notifies.
                if (this._idTipo != value)
                {
                    this._idTipo = value;
                    this.SendPropertyChanged("IdTipo");
                }
            }
        }

        [Column]
        public string Mensagem
        {
            get
            {
                return this._mensagem;
            }
            set
            {
                if (this._mensagem != value)
                {
                    this._mensagem = value;
                    this.SendPropertyChanged("Mensagem");
                }
            }
        }
    }
}
