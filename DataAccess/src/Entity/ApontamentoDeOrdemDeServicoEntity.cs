/*
 * Carries one ApontamentoDeOrdemDeServico row for LINQ to SQL. Each private field backs one public
 * property, and the Table and Column attributes tell the data context where each value lives. No
 * Column names a Storage field, so LINQ to SQL reads and writes every value through these
 * properties, both when it loads a row and when it saves one. Each setter compares the incoming
 * value with its field; only on a difference does it store the value and then call
 * SendPropertyChanged from BasicEntity with the property name. Id and TimeStamp override base
 * members and are filled by the database, while the other columns are stored as given, with no
 * checks between them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ApontamentoDeOrdemDeServico table: one record of the work done on a field service order (times, field, operator, machine, hour meter, area, fuel, weather). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ApontamentoDeOrdemDeServico")]
    public class ApontamentoDeOrdemDeServicoEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from the debugger's variable windows,
        /// so only the matching property is shown; the attribute changes nothing at run time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Holds the row version read back from the database; on a new entity it is null unless
        /// something assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraInicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraTermino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOperador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMaquina;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImplemento1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImplemento2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _horimetroInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _horimetroFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _horasTrabalhadas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _areaRealizada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _percentagemRealizada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeAbastecimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _quantidadeDeCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _umidadeRelativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _temperatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _velocidadeDoVento;

        /// <summary>
        /// IsDbGenerated makes LINQ to SQL leave Id out of the INSERT and push the key the database
        /// created back through this setter after SubmitChanges, so a new entity holds 0 until
        /// then.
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
                    // The field is written before SendPropertyChanged, so any code that call runs
                    // and that reads Id already sees the new key; every setter below keeps this
                    // order.
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL add this value to the WHERE clause of each UPDATE and DELETE
        /// and refresh it after each submit. With a version member present, only it is used for the
        /// conflict check, so saving over a row that changed elsewhere raises
        /// ChangeConflictException.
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
                // object.Equals on arrays compares references, not contents: a new array holding
                // the same bytes counts as a change, while two nulls count as equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdOrdemDeServico is a non-nullable int, so a new entity holds 0 here until set, and that
        /// 0 is what an insert writes if nobody assigns it.
        /// </summary>
        [Column]
        public int IdOrdemDeServico
        {
            get
            {
                return this._idOrdemDeServico;
            }
            set
            {
                if (this._idOrdemDeServico != value)
                {
                    this._idOrdemDeServico = value;
                    this.SendPropertyChanged("IdOrdemDeServico");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraInicio
        {
            get
            {
                return this._dataEHoraInicio;
            }
            set
            {
                // The lifted != is false when both sides are null and true when only one is.
                // Between two values DateTime compares ticks only, so changing Kind alone is not a
                // change.
                if (this._dataEHoraInicio != value)
                {
                    this._dataEHoraInicio = value;
                    this.SendPropertyChanged("DataEHoraInicio");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraTermino
        {
            get
            {
                return this._dataEHoraTermino;
            }
            // The value is stored as given: nothing here requires DataEHoraTermino to be later
            // than DataEHoraInicio, or either of them to be set.
            set
            {
                if (this._dataEHoraTermino != value)
                {
                    this._dataEHoraTermino = value;
                    this.SendPropertyChanged("DataEHoraTermino");
                }
            }
        }

        /// <summary>
        /// This and the other Id columns below are plain nullable ints. The class declares no
        /// Association, so no related entity is loaded or checked through them.
        /// </summary>
        [Column]
        public System.Nullable<int> IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOperador
        {
            get
            {
                return this._idOperador;
            }
            set
            {
                if (this._idOperador != value)
                {
                    this._idOperador = value;
                    this.SendPropertyChanged("IdOperador");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMaquina
        {
            get
            {
                return this._idMaquina;
            }
            set
            {
                if (this._idMaquina != value)
                {
                    this._idMaquina = value;
                    this.SendPropertyChanged("IdMaquina");
                }
            }
        }

        /// <summary>
        /// IdImplemento1 and IdImplemento2 are set independently, so the same id in both is
        /// accepted here.
        /// </summary>
        [Column]
        public System.Nullable<int> IdImplemento1
        {
            get
            {
                return this._idImplemento1;
            }
            set
            {
                if (this._idImplemento1 != value)
                {
                    this._idImplemento1 = value;
                    this.SendPropertyChanged("IdImplemento1");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdImplemento2
        {
            get
            {
                return this._idImplemento2;
            }
            set
            {
                if (this._idImplemento2 != value)
                {
                    this._idImplemento2 = value;
                    this.SendPropertyChanged("IdImplemento2");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> HorimetroInicial
        {
            get
            {
                return this._horimetroInicial;
            }
            set
            {
                // Decimal != compares numeric value and ignores scale: replacing 12.5 with 12.50
                // is no change, so the field keeps 12.5 and no call is made.
                if (this._horimetroInicial != value)
                {
                    this._horimetroInicial = value;
                    this.SendPropertyChanged("HorimetroInicial");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> HorimetroFinal
        {
            get
            {
                return this._horimetroFinal;
            }
            set
            {
                if (this._horimetroFinal != value)
                {
                    this._horimetroFinal = value;
                    this.SendPropertyChanged("HorimetroFinal");
                }
            }
        }

        /// <summary>
        /// The value is stored as given: nothing here derives it from HorimetroInicial and
        /// HorimetroFinal. With readings 100.0 and 104.5 it still holds whatever was set, for
        /// example null.
        /// </summary>
        [Column]
        public System.Nullable<decimal> HorasTrabalhadas
        {
            get
            {
                return this._horasTrabalhadas;
            }
            set
            {
                if (this._horasTrabalhadas != value)
                {
                    this._horasTrabalhadas = value;
                    this.SendPropertyChanged("HorasTrabalhadas");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> AreaRealizada
        {
            get
            {
                return this._areaRealizada;
            }
            set
            {
                if (this._areaRealizada != value)
                {
                    this._areaRealizada = value;
                    this.SendPropertyChanged("AreaRealizada");
                }
            }
        }

        /// <summary>
        /// No range is enforced: any decimal, negative or large, is stored and sent with the row.
        /// </summary>
        [Column]
        public System.Nullable<decimal> PercentagemRealizada
        {
            get
            {
                return this._percentagemRealizada;
            }
            set
            {
                if (this._percentagemRealizada != value)
                {
                    this._percentagemRealizada = value;
                    this.SendPropertyChanged("PercentagemRealizada");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCombustivel
        {
            get
            {
                return this._idCombustivel;
            }
            set
            {
                if (this._idCombustivel != value)
                {
                    this._idCombustivel = value;
                    this.SendPropertyChanged("IdCombustivel");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLocalDeAbastecimento
        {
            get
            {
                return this._idLocalDeAbastecimento;
            }
            set
            {
                if (this._idLocalDeAbastecimento != value)
                {
                    this._idLocalDeAbastecimento = value;
                    this.SendPropertyChanged("IdLocalDeAbastecimento");
                }
            }
        }

        /// <summary>
        /// This column is independent of IdCombustivel and IdLocalDeAbastecimento: a quantity can
        /// be set while both stay null, and the reverse.
        /// </summary>
        [Column]
        public System.Nullable<decimal> QuantidadeDeCombustivel
        {
            get
            {
                return this._quantidadeDeCombustivel;
            }
            set
            {
                if (this._quantidadeDeCombustivel != value)
                {
                    this._quantidadeDeCombustivel = value;
                    this.SendPropertyChanged("QuantidadeDeCombustivel");
                }
            }
        }

        /// <summary>
        /// Observacoes is compared with string equality, which is ordinal and case-sensitive.
        /// Changing "a" to "A" is a change, and setting null over null is not.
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
        /// UmidadeRelativa, Temperatura and VelocidadeDoVento carry no unit or range in this class;
        /// each is stored exactly as given, null included.
        /// </summary>
        [Column]
        public System.Nullable<decimal> UmidadeRelativa
        {
            get
            {
                return this._umidadeRelativa;
            }
            set
            {
                if (this._umidadeRelativa != value)
                {
                    this._umidadeRelativa = value;
                    this.SendPropertyChanged("UmidadeRelativa");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> Temperatura
        {
            get
            {
                return this._temperatura;
            }
            set
            {
                // Only equality with the current field is tested, so negative readings pass the
                // comparison and are stored like any other value.
                if (this._temperatura != value)
                {
                    this._temperatura = value;
                    this.SendPropertyChanged("Temperatura");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> VelocidadeDoVento
        {
            get
            {
                return this._velocidadeDoVento;
            }
            set
            {
                if (this._velocidadeDoVento != value)
                {
                    this._velocidadeDoVento = value;
                    this.SendPropertyChanged("VelocidadeDoVento");
                }
            }
        }
    }
}
