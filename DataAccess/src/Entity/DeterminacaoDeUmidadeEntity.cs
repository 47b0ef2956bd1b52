/*
 * Carries one row of the DeterminacaoDeUmidade table as a LINQ to SQL entity. A row holds a date
 * and time, the vehicle plate, lot and product texts, an optional sample number and five optional
 * decimal readings. Every property pairs a debugger-hidden backing field with a setter that
 * compares, assigns and then calls SendPropertyChanged with its own name. The readings are
 * nullable, so an empty database column maps to null rather than to zero. The class keeps no rule
 * tying the readings to each other or to any range.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DeterminacaoDeUmidade table: a moisture and quality reading of a grain sample from a truck. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DeterminacaoDeUmidade")]
    public class DeterminacaoDeUmidadeEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// DataEHora is non-nullable, so an entity that is never given a value holds
        /// default(DateTime) instead of null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoLote;
        /// <summary>
        /// Nullable fields start as null, and their setters treat a change from null to null as no
        /// change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDaAmostra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _umidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _temperatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _pesoHectolitrico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _impurezas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _avariados;

        /// <summary>
        /// The database generates Id on insert and LINQ to SQL reads it back, so before saving the
        /// value is the int default of 0.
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
        /// LINQ to SQL checks this row-version token on update and delete to detect a row changed
        /// elsewhere. The setter compares array references, not contents.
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
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                // DateTime inequality compares ticks only. Changing only the Kind of the same
                // instant raises no change, but any difference in time of day does.
                if (this._dataEHora != value)
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }

        [Column]
        public string PlacaDoVeiculo
        {
            get
            {
                return this._placaDoVeiculo;
            }
            set
            {
                // String != compares contents ordinally. Replacing null with an empty string
                // counts as a change, and the text is stored as given, with no trimming or case
                // folding.
                if (this._placaDoVeiculo != value)
                {
                    this._placaDoVeiculo = value;
                    this.SendPropertyChanged("PlacaDoVeiculo");
                }
            }
        }

        [Column]
        public string NumeroDoLote
        {
            get
            {
                return this._numeroDoLote;
            }
            set
            {
                if (this._numeroDoLote != value)
                {
                    this._numeroDoLote = value;
                    this.SendPropertyChanged("NumeroDoLote");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDaAmostra
        {
            get
            {
                return this._numeroDaAmostra;
            }
            set
            {
                // Lifted comparison: going from null to 3 or from 3 to null raises a change, while
                // going from 3 to 3 does not.
                if (this._numeroDaAmostra != value)
                {
                    this._numeroDaAmostra = value;
                    this.SendPropertyChanged("NumeroDaAmostra");
                }
            }
        }

        [Column]
        public string NomeDoProduto
        {
            get
            {
                return this._nomeDoProduto;
            }
            set
            {
                if (this._nomeDoProduto != value)
                {
                    this._nomeDoProduto = value;
                    this.SendPropertyChanged("NomeDoProduto");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> Umidade
        {
            get
            {
                return this._umidade;
            }
            set
            {
                // For a nullable decimal, going from 13.5m to 13.50m counts as equal and raises
                // nothing, while going from 13.5m to null raises a change.
                if (this._umidade != value)
                {
                    this._umidade = value;
                    this.SendPropertyChanged("Umidade");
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
                if (this._temperatura != value)
                {
                    this._temperatura = value;
                    this.SendPropertyChanged("Temperatura");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> PesoHectolitrico
        {
            get
            {
                return this._pesoHectolitrico;
            }
            set
            {
                if (this._pesoHectolitrico != value)
                {
                    this._pesoHectolitrico = value;
                    this.SendPropertyChanged("PesoHectolitrico");
                }
            }
        }

        /// <summary>
        /// No bound is checked here, so a negative value is stored and sent to the column
        /// unchanged, as with the other readings.
        /// </summary>
        [Column]
        public System.Nullable<decimal> Impurezas
        {
            get
            {
                return this._impurezas;
            }
            set
            {
                if (this._impurezas != value)
                {
                    this._impurezas = value;
                    this.SendPropertyChanged("Impurezas");
                }
            }
        }

        /// <summary>
        /// Avariados is the last mapped column, and LINQ to SQL takes its name from the property
        /// because Column sets no Name.
        /// </summary>
        [Column]
        public System.Nullable<decimal> Avariados
        {
            get
            {
                return this._avariados;
            }
            set
            {
                if (this._avariados != value)
                {
                    this._avariados = value;
                    this.SendPropertyChanged("Avariados");
                }
            }
        }
    }
}
