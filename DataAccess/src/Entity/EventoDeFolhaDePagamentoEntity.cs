/*
 * Holds one payroll event row for LINQ to SQL. The row has four descriptive strings, an active
 * flag and nineteen nullable account ids, ten on the credit side and nine on the debit side,
 * beside the generated Id and the row-version TimeStamp. Each property is backed by a private
 * field hidden from the debugger. Every setter compares the new value with that field and, only on
 * a difference, stores it and passes the property name to SendPropertyChanged. The credit side has
 * a LiquidoAPagar account with no debit counterpart; every other payroll kind appears on both
 * sides.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EventoDeFolhaDePagamento table: the payroll events (code, name, kind, category) with the ledger accounts debited and credited for each kind of payroll. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EventoDeFolhaDePagamento")]
    public class EventoDeFolhaDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// A new object starts with all nineteen account ids null, IsAtivo false and the four
        /// strings null; the setters below raise nothing when assigned these same defaults.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _categoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        /// <summary>
        /// The credit fields come first and the debit fields follow, each group in alphabetical
        /// order, matching the order of the properties below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoAdtoDecimoTerceiro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoAdtoSalario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoAutonomos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoDecimoTerceiro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoFerias;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoLiquidoAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoProLabore;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoRescisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoSalarioMensal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoTributo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoAdtoDecimoTerceiro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoAdtoSalario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoAutonomos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoDecimoTerceiro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoFerias;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoProLabore;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoRescisao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoSalarioMensal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoTributo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;

        /// <summary>
        /// The database generates this key on insert, so a new event holds 0 until the value is
        /// read back after submit.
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
                    // Each setter passes its property name as a literal string, so renaming a
                    // property without also changing this string makes SendPropertyChanged report
                    // the old name.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Row-version column used by LINQ to SQL for optimistic concurrency on update and delete.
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
                // The byte arrays are compared by reference, so assigning an array equal in
                // content but not the same instance still raises a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Like every string column here, compared with !=, which is ordinal and case-sensitive,
        /// and where null differs from an empty string.
        /// </summary>
        [Column]
        public string Categoria
        {
            get
            {
                return this._categoria;
            }
            set
            {
                if (this._categoria != value)
                {
                    this._categoria = value;
                    this.SendPropertyChanged("Categoria");
                }
            }
        }

        /// <summary>
        /// No uniqueness or format check on Codigo happens in this class; any string, null
        /// included, is stored.
        /// </summary>
        [Column]
        public string Codigo
        {
            get
            {
                return this._codigo;
            }
            set
            {
                if (this._codigo != value)
                {
                    this._codigo = value;
                    this.SendPropertyChanged("Codigo");
                }
            }
        }

        /// <summary>
        /// Credit account id for the AdtoDecimoTerceiro kind. A null value is written as NULL in
        /// its column.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoAdtoDecimoTerceiro
        {
            get
            {
                return this._idContaCreditoAdtoDecimoTerceiro;
            }
            set
            {
                // Lifted nullable comparison, traced: stored 5 and assigned 5 raises nothing;
                // stored 5 and assigned null raises a change; stored null and assigned null raises
                // nothing.
                if (this._idContaCreditoAdtoDecimoTerceiro != value)
                {
                    this._idContaCreditoAdtoDecimoTerceiro = value;
                    this.SendPropertyChanged("IdContaCreditoAdtoDecimoTerceiro");
                }
            }
        }

        /// <summary>
        /// Mirrors IdContaDebitoAdtoSalario on the credit side; the two are independent fields, so
        /// setting one never touches the other.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoAdtoSalario
        {
            get
            {
                return this._idContaCreditoAdtoSalario;
            }
            set
            {
                if (this._idContaCreditoAdtoSalario != value)
                {
                    this._idContaCreditoAdtoSalario = value;
                    this.SendPropertyChanged("IdContaCreditoAdtoSalario");
                }
            }
        }

        /// <summary>
        /// Credit account id for the Autonomos kind, paired by name with IdContaDebitoAutonomos.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoAutonomos
        {
            get
            {
                return this._idContaCreditoAutonomos;
            }
            set
            {
                if (this._idContaCreditoAutonomos != value)
                {
                    this._idContaCreditoAutonomos = value;
                    this.SendPropertyChanged("IdContaCreditoAutonomos");
                }
            }
        }

        /// <summary>
        /// Credit account id for the DecimoTerceiro kind; it is separate from the
        /// AdtoDecimoTerceiro column above, and the setter does not compare them.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoDecimoTerceiro
        {
            get
            {
                return this._idContaCreditoDecimoTerceiro;
            }
            set
            {
                if (this._idContaCreditoDecimoTerceiro != value)
                {
                    this._idContaCreditoDecimoTerceiro = value;
                    this.SendPropertyChanged("IdContaCreditoDecimoTerceiro");
                }
            }
        }

        /// <summary>
        /// Credit account id for the Ferias kind, paired by name with IdContaDebitoFerias.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoFerias
        {
            get
            {
                return this._idContaCreditoFerias;
            }
            set
            {
                if (this._idContaCreditoFerias != value)
                {
                    this._idContaCreditoFerias = value;
                    this.SendPropertyChanged("IdContaCreditoFerias");
                }
            }
        }

        /// <summary>
        /// The only account column on the credit side with no debit property of the same kind in
        /// this class.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoLiquidoAPagar
        {
            get
            {
                return this._idContaCreditoLiquidoAPagar;
            }
            set
            {
                if (this._idContaCreditoLiquidoAPagar != value)
                {
                    this._idContaCreditoLiquidoAPagar = value;
                    this.SendPropertyChanged("IdContaCreditoLiquidoAPagar");
                }
            }
        }

        /// <summary>
        /// Credit account id for the ProLabore kind, paired by name with IdContaDebitoProLabore.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoProLabore
        {
            get
            {
                return this._idContaCreditoProLabore;
            }
            set
            {
                if (this._idContaCreditoProLabore != value)
                {
                    this._idContaCreditoProLabore = value;
                    this.SendPropertyChanged("IdContaCreditoProLabore");
                }
            }
        }

        /// <summary>
        /// Credit account id for the Rescisao kind, paired by name with IdContaDebitoRescisao.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoRescisao
        {
            get
            {
                return this._idContaCreditoRescisao;
            }
            set
            {
                if (this._idContaCreditoRescisao != value)
                {
                    this._idContaCreditoRescisao = value;
                    this.SendPropertyChanged("IdContaCreditoRescisao");
                }
            }
        }

        /// <summary>
        /// Credit account id for the SalarioMensal kind, paired by name with
        /// IdContaDebitoSalarioMensal.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoSalarioMensal
        {
            get
            {
                return this._idContaCreditoSalarioMensal;
            }
            set
            {
                if (this._idContaCreditoSalarioMensal != value)
                {
                    this._idContaCreditoSalarioMensal = value;
                    this.SendPropertyChanged("IdContaCreditoSalarioMensal");
                }
            }
        }

        /// <summary>
        /// Last of the ten credit columns, paired by name with IdContaDebitoTributo.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCreditoTributo
        {
            get
            {
                return this._idContaCreditoTributo;
            }
            set
            {
                if (this._idContaCreditoTributo != value)
                {
                    this._idContaCreditoTributo = value;
                    this.SendPropertyChanged("IdContaCreditoTributo");
                }
            }
        }

        /// <summary>
        /// First of the nine debit columns; it uses the same nullable comparison as the credit
        /// side, and nothing here requires a debit to be set when its credit is.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoAdtoDecimoTerceiro
        {
            get
            {
                return this._idContaDebitoAdtoDecimoTerceiro;
            }
            set
            {
                if (this._idContaDebitoAdtoDecimoTerceiro != value)
                {
                    this._idContaDebitoAdtoDecimoTerceiro = value;
                    this.SendPropertyChanged("IdContaDebitoAdtoDecimoTerceiro");
                }
            }
        }

        /// <summary>
        /// Debit account id for the AdtoSalario kind; the setter does not compare it with
        /// IdContaCreditoAdtoSalario, so both may hold the same id.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoAdtoSalario
        {
            get
            {
                return this._idContaDebitoAdtoSalario;
            }
            set
            {
                if (this._idContaDebitoAdtoSalario != value)
                {
                    this._idContaDebitoAdtoSalario = value;
                    this.SendPropertyChanged("IdContaDebitoAdtoSalario");
                }
            }
        }

        /// <summary>
        /// Debit account id for the Autonomos kind, paired by name with IdContaCreditoAutonomos.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoAutonomos
        {
            get
            {
                return this._idContaDebitoAutonomos;
            }
            set
            {
                if (this._idContaDebitoAutonomos != value)
                {
                    this._idContaDebitoAutonomos = value;
                    this.SendPropertyChanged("IdContaDebitoAutonomos");
                }
            }
        }

        /// <summary>
        /// Debit account id for the DecimoTerceiro kind, paired by name with
        /// IdContaCreditoDecimoTerceiro.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoDecimoTerceiro
        {
            get
            {
                return this._idContaDebitoDecimoTerceiro;
            }
            set
            {
                if (this._idContaDebitoDecimoTerceiro != value)
                {
                    this._idContaDebitoDecimoTerceiro = value;
                    this.SendPropertyChanged("IdContaDebitoDecimoTerceiro");
                }
            }
        }

        /// <summary>
        /// Debit account id for the Ferias kind, paired by name with IdContaCreditoFerias.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoFerias
        {
            get
            {
                return this._idContaDebitoFerias;
            }
            set
            {
                if (this._idContaDebitoFerias != value)
                {
                    this._idContaDebitoFerias = value;
                    this.SendPropertyChanged("IdContaDebitoFerias");
                }
            }
        }

        /// <summary>
        /// Debit account id for the ProLabore kind, paired by name with IdContaCreditoProLabore.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoProLabore
        {
            get
            {
                return this._idContaDebitoProLabore;
            }
            set
            {
                if (this._idContaDebitoProLabore != value)
                {
                    this._idContaDebitoProLabore = value;
                    this.SendPropertyChanged("IdContaDebitoProLabore");
                }
            }
        }

        /// <summary>
        /// Debit account id for the Rescisao kind, paired by name with IdContaCreditoRescisao.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoRescisao
        {
            get
            {
                return this._idContaDebitoRescisao;
            }
            set
            {
                if (this._idContaDebitoRescisao != value)
                {
                    this._idContaDebitoRescisao = value;
                    this.SendPropertyChanged("IdContaDebitoRescisao");
                }
            }
        }

        /// <summary>
        /// Debit account id for the SalarioMensal kind, paired by name with
        /// IdContaCreditoSalarioMensal.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoSalarioMensal
        {
            get
            {
                return this._idContaDebitoSalarioMensal;
            }
            set
            {
                if (this._idContaDebitoSalarioMensal != value)
                {
                    this._idContaDebitoSalarioMensal = value;
                    this.SendPropertyChanged("IdContaDebitoSalarioMensal");
                }
            }
        }

        /// <summary>
        /// Last of the nine debit columns, paired by name with IdContaCreditoTributo.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoTributo
        {
            get
            {
                return this._idContaDebitoTributo;
            }
            set
            {
                if (this._idContaDebitoTributo != value)
                {
                    this._idContaDebitoTributo = value;
                    this.SendPropertyChanged("IdContaDebitoTributo");
                }
            }
        }

        /// <summary>
        /// Plain bool, so a new event that never has this set is saved with false.
        /// </summary>
        [Column]
        public bool IsAtivo
        {
            get
            {
                return this._isAtivo;
            }
            set
            {
                if (this._isAtivo != value)
                {
                    this._isAtivo = value;
                    this.SendPropertyChanged("IsAtivo");
                }
            }
        }

        /// <summary>
        /// Stored exactly as given, with no trimming or length check in this class; null is
        /// allowed.
        /// </summary>
        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        /// <summary>
        /// A free string with no fixed set of values enforced here, compared ordinally like
        /// Categoria.
        /// </summary>
        [Column]
        public string Tipo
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
    }
}
