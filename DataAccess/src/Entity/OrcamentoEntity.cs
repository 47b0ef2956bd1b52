/*
 * Holds one Orcamento row for LINQ to SQL, which binds each property to the column with the same
 * name. The database generates Id, and the TimeStamp version column guards updates. Each property
 * has a hidden backing field and a setter that compares the new value with the stored one, then
 * writes it and calls SendPropertyChanged with the property's own name. Values are stored as
 * given: nothing here parses the id lists, ties Abrangencia to any of them, or checks the two
 * dates against each other.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Orcamento table: a numbered, versioned budget over a period; its scope (companies, business units or cost centres) is kept as lists of ids separated by commas. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Orcamento")]
    public class OrcamentoEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so only the properties
        /// show. No Column names a Storage field, so LINQ to SQL reads and writes through the
        /// public properties, and loading a row runs every setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _versao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _titulo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _abrangencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _idsEmpresas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _idsUnidadesDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _idsCentrosDeCustos;

        /// <summary>
        /// IsDbGenerated leaves the key to the database. A new entity keeps 0 until SubmitChanges
        /// inserts the row, and LINQ to SQL then writes the generated key back through this setter.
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
                    // This literal must match the property name exactly. If the property is
                    // renamed and this string is not, the notification names a property that no
                    // longer exists.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL put this value in the WHERE clause of updates and deletes
        /// and refresh it after each submit. If the row changed in the database since it was
        /// loaded, SubmitChanges raises a ChangeConflictException instead of overwriting it.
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
                // object.Equals on two arrays compares references, not contents. A new array
                // holding the same bytes counts as a change; the same array instance does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public int Versao
        {
            get
            {
                return this._versao;
            }
            set
            {
                // Numero and Versao are independent ints. Nothing here increments Versao or checks
                // that a Numero and Versao pair is unique.
                if (this._versao != value)
                {
                    this._versao = value;
                    this.SendPropertyChanged("Versao");
                }
            }
        }

        [Column]
        public string Titulo
        {
            get
            {
                return this._titulo;
            }
            set
            {
                // String != is ordinal and case-sensitive, and null differs from any string.
                // Changing only the letter case of Titulo raises a change.
                if (this._titulo != value)
                {
                    this._titulo = value;
                    this.SendPropertyChanged("Titulo");
                }
            }
        }

        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind. Assigning the same clock value
                // marked Utc over a Local one raises no change, and the old Kind is kept.
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                // This setter never looks at DataInicial, so an end date earlier than the start
                // date is stored as given.
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }

        [Column]
        public string Abrangencia
        {
            get
            {
                return this._abrangencia;
            }
            set
            {
                if (this._abrangencia != value)
                {
                    this._abrangencia = value;
                    this.SendPropertyChanged("Abrangencia");
                }
            }
        }

        [Column]
        public string IdsEmpresas
        {
            get
            {
                return this._idsEmpresas;
            }
            set
            {
                // The list is compared as one whole string. Replacing "1,2" with "2,1" or "1, 2"
                // counts as a change even if the same ids are meant.
                if (this._idsEmpresas != value)
                {
                    this._idsEmpresas = value;
                    this.SendPropertyChanged("IdsEmpresas");
                }
            }
        }

        [Column]
        public string IdsUnidadesDeNegocio
        {
            get
            {
                return this._idsUnidadesDeNegocio;
            }
            set
            {
                if (this._idsUnidadesDeNegocio != value)
                {
                    this._idsUnidadesDeNegocio = value;
                    this.SendPropertyChanged("IdsUnidadesDeNegocio");
                }
            }
        }

        [Column]
        public string IdsCentrosDeCustos
        {
            get
            {
                return this._idsCentrosDeCustos;
            }
            set
            {
                if (this._idsCentrosDeCustos != value)
                {
                    this._idsCentrosDeCustos = value;
                    this.SendPropertyChanged("IdsCentrosDeCustos");
                }
            }
        }
    }
}
