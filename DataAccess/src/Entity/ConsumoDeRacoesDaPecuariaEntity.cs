/*
 * Holds one ConsumoDeRacoesDaPecuaria row for LINQ to SQL: a date, a livestock place id and seven
 * head counts, each behind a property that compares the new value, stores it on change and passes
 * the property name to the inherited SendPropertyChanged. Id is filled by the database on insert,
 * and TimeStamp serves as the version column for update and delete checks. No total of the seven
 * counts is stored or computed here.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ConsumoDeRacoesDaPecuaria table: the feed consumed at a livestock place on a date, with the head count of each animal class. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ConsumoDeRacoesDaPecuaria")]
    public class ConsumoDeRacoesDaPecuariaEntity : BasicEntity
    {
        /// <summary>
        /// Debugger-hidden storage; all seven counts are non-nullable ints starting at 0, so a
        /// count left unassigned is inserted as 0 rather than as a missing value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDePecuaria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeBezerros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeBezerras;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeNovilhos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeNovilhas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeBois;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeVacas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeTouros;

        /// <summary>
        /// Generated by the database; after an insert LINQ to SQL writes the new key back through
        /// this setter, which raises Id.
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
                // Arrays compare by reference here, so a fresh array with the same bytes is stored
                // and raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// DataDeReferencia is non-nullable and compared by ticks, ignoring Kind; any time part is
        /// stored as given.
        /// </summary>
        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        /// <summary>
        /// IdLocalDePecuaria is a plain int with no association mapped, so the place row is not
        /// loaded through this entity.
        /// </summary>
        [Column]
        public int IdLocalDePecuaria
        {
            get
            {
                return this._idLocalDePecuaria;
            }
            set
            {
                if (this._idLocalDePecuaria != value)
                {
                    this._idLocalDePecuaria = value;
                    this.SendPropertyChanged("IdLocalDePecuaria");
                }
            }
        }

        [Column]
        public int NumeroDeBezerros
        {
            get
            {
                return this._numeroDeBezerros;
            }
            set
            {
                // The count setters accept any int, negatives included, with no range check:
                // changing NumeroDeBezerros from 12 to 12 raises nothing, while 12 to 13 raises
                // NumeroDeBezerros.
                if (this._numeroDeBezerros != value)
                {
                    this._numeroDeBezerros = value;
                    this.SendPropertyChanged("NumeroDeBezerros");
                }
            }
        }

        [Column]
        public int NumeroDeBezerras
        {
            get
            {
                return this._numeroDeBezerras;
            }
            set
            {
                if (this._numeroDeBezerras != value)
                {
                    this._numeroDeBezerras = value;
                    this.SendPropertyChanged("NumeroDeBezerras");
                }
            }
        }

        [Column]
        public int NumeroDeNovilhos
        {
            get
            {
                return this._numeroDeNovilhos;
            }
            set
            {
                if (this._numeroDeNovilhos != value)
                {
                    this._numeroDeNovilhos = value;
                    this.SendPropertyChanged("NumeroDeNovilhos");
                }
            }
        }

        [Column]
        public int NumeroDeNovilhas
        {
            get
            {
                return this._numeroDeNovilhas;
            }
            set
            {
                if (this._numeroDeNovilhas != value)
                {
                    this._numeroDeNovilhas = value;
                    this.SendPropertyChanged("NumeroDeNovilhas");
                }
            }
        }

        [Column]
        public int NumeroDeBois
        {
            get
            {
                return this._numeroDeBois;
            }
            set
            {
                // Each count is independent: raising NumeroDeBois from 5 to 6 leaves the other six
                // counts as they are.
                if (this._numeroDeBois != value)
                {
                    this._numeroDeBois = value;
                    this.SendPropertyChanged("NumeroDeBois");
                }
            }
        }

        [Column]
        public int NumeroDeVacas
        {
            get
            {
                return this._numeroDeVacas;
            }
            set
            {
                if (this._numeroDeVacas != value)
                {
                    this._numeroDeVacas = value;
                    this.SendPropertyChanged("NumeroDeVacas");
                }
            }
        }

        [Column]
        public int NumeroDeTouros
        {
            get
            {
                return this._numeroDeTouros;
            }
            set
            {
                if (this._numeroDeTouros != value)
                {
                    this._numeroDeTouros = value;
                    // The literal must match the property name; a rename that misses this string
                    // leaves SendPropertyChanged reporting a name that no longer exists.
                    this.SendPropertyChanged("NumeroDeTouros");
                }
            }
        }
    }
}
