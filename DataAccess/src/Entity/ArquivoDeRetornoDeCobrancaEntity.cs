/*
 * Carries one ArquivoDeRetornoDeCobranca row for LINQ to SQL through its properties. Each setter
 * compares with its field, stores a differing value and then calls SendPropertyChanged with the
 * property name. DataDaGravacao is kept as a string while DataDaImportacao is a DateTime, so the
 * first is compared as text and the second as a point in time.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ArquivoDeRetornoDeCobranca table: a collection return file imported for a bank account. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ArquivoDeRetornoDeCobranca")]
    public class ArquivoDeRetornoDeCobrancaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dataDaGravacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaImportacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;

        /// <summary>
        /// A database-generated key, written back after SubmitChanges and 0 before.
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
        /// LINQ to SQL uses this version column for the conflict check on UPDATE and DELETE and
        /// refreshes it after each submit.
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
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
                }
            }
        }

        /// <summary>
        /// Sequencia is a plain int that this class neither assigns nor compares with other rows,
        /// so two rows for the same IdContaCorrente may hold the same number unless the database
        /// refuses it.
        /// </summary>
        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }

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

        [Column]
        public string DataDaGravacao
        {
            get
            {
                return this._dataDaGravacao;
            }
            set
            {
                // The value is compared as text and no date is parsed, so the same date written
                // with a different separator or padding counts as a change and is stored as given.
                if (this._dataDaGravacao != value)
                {
                    this._dataDaGravacao = value;
                    this.SendPropertyChanged("DataDaGravacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so a new entity holds DateTime.MinValue here until set.
        /// </summary>
        [Column]
        public System.DateTime DataDaImportacao
        {
            get
            {
                return this._dataDaImportacao;
            }
            set
            {
                // DateTime equality compares ticks only: a value that differs just in Kind is
                // treated as unchanged and is not stored.
                if (this._dataDaImportacao != value)
                {
                    this._dataDaImportacao = value;
                    this.SendPropertyChanged("DataDaImportacao");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                // IdUsuario is a required int with no Association declared, so this class does not
                // check it against any other table.
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }
    }
}
