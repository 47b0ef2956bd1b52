/*
 * Maps one InutilizacaoDeNFes row for LINQ to SQL. It holds a number range from NumeroInicialNFe
 * to NumeroFinalNFe under a ModeloNFe and SerieNFe, the ids and CnpjCpf it belongs to, a
 * Justificativa, a Situacao string and the ArquivoXml text. A DataContext fills these properties
 * on read and writes the changed ones back on submit. Id is assigned by the database, and
 * TimeStamp is checked as the row version. Each setter stores the value, then calls
 * SendPropertyChanged with the property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the InutilizacaoDeNFes table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "InutilizacaoDeNFes")]
    public class InutilizacaoDeNFesEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger windows, so only the properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modeloNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroInicialNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroFinalNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _justificativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivoXml;

        /// <summary>
        /// Generated by the database on insert; a new instance holds 0 until the submit writes the
        /// key back.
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
        /// Version column: LINQ to SQL matches updates and deletes against it, and fails the submit
        /// with a change conflict if the row was changed since it was read.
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
                // Reference comparison: a new array with equal bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime inequality compares ticks only and ignores Kind. Replacing a Local
                // value with a Utc value of the same ticks is not a change, so the stored Kind
                // stays Local.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public int IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                if (this._idInscricaoEstadual != value)
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        /// <summary>
        /// Kept as a string, so leading zeros and any punctuation are stored exactly as given; no
        /// format or check-digit test is made.
        /// </summary>
        [Column]
        public string CnpjCpf
        {
            get
            {
                return this._cnpjCpf;
            }
            set
            {
                if (this._cnpjCpf != value)
                {
                    this._cnpjCpf = value;
                    this.SendPropertyChanged("CnpjCpf");
                }
            }
        }

        [Column]
        public string ModeloNFe
        {
            get
            {
                return this._modeloNFe;
            }
            set
            {
                if (this._modeloNFe != value)
                {
                    this._modeloNFe = value;
                    this.SendPropertyChanged("ModeloNFe");
                }
            }
        }

        [Column]
        public string SerieNFe
        {
            get
            {
                return this._serieNFe;
            }
            set
            {
                if (this._serieNFe != value)
                {
                    this._serieNFe = value;
                    this.SendPropertyChanged("SerieNFe");
                }
            }
        }

        /// <summary>
        /// The setter does not compare against NumeroFinalNFe, so a start above the end, such as 50
        /// to 10, is stored as given.
        /// </summary>
        [Column]
        public int NumeroInicialNFe
        {
            get
            {
                return this._numeroInicialNFe;
            }
            set
            {
                if (this._numeroInicialNFe != value)
                {
                    this._numeroInicialNFe = value;
                    this.SendPropertyChanged("NumeroInicialNFe");
                }
            }
        }

        [Column]
        public int NumeroFinalNFe
        {
            get
            {
                return this._numeroFinalNFe;
            }
            set
            {
                if (this._numeroFinalNFe != value)
                {
                    this._numeroFinalNFe = value;
                    this.SendPropertyChanged("NumeroFinalNFe");
                }
            }
        }

        [Column]
        public string Justificativa
        {
            get
            {
                return this._justificativa;
            }
            set
            {
                if (this._justificativa != value)
                {
                    this._justificativa = value;
                    this.SendPropertyChanged("Justificativa");
                }
            }
        }

        /// <summary>
        /// Any text is accepted. The comparison is ordinal and case-sensitive, so values differing
        /// only in letter case count as a change.
        /// </summary>
        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// The whole XML sits in one string. When old and new have the same length, the change test
        /// compares them character by character, so each assignment of a large document costs time
        /// in proportion to its size.
        /// </summary>
        [Column]
        public string ArquivoXml
        {
            get
            {
                return this._arquivoXml;
            }
            set
            {
                if (this._arquivoXml != value)
                {
                    this._arquivoXml = value;
                    this.SendPropertyChanged("ArquivoXml");
                }
            }
        }
    }
}
