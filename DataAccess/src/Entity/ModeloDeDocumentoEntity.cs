/*
 * Maps the ModeloDeDocumento table for LINQ to SQL with a database-generated integer key, a row
 * version and three string columns. The Column attributes give no names, so each column name is
 * taken from the property name. Every property stores its value in a private backing field. Its
 * setter compares the old and new values before it calls the base class's SendPropertyChanged with
 * the property name written as a literal.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ModeloDeDocumento table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ModeloDeDocumento")]
    public class ModeloDeDocumentoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows, so the locals and watch views show the Id property without
        /// a second copy of the same value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;

        /// <summary>
        /// IsDbGenerated leaves this column out of the INSERT and has LINQ to SQL copy the
        /// generated key back, so a new instance reads 0 here until its changes are submitted.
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
                // object.Equals on two byte arrays compares references, not contents, so assigning
                // a new array with identical bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string TipoDeDocumento
        {
            get
            {
                return this._tipoDeDocumento;
            }
            set
            {
                // String inequality compares contents ordinally, so null and "" are distinct, and
                // a switch between them in either direction notifies.
                if (this._tipoDeDocumento != value)
                {
                    this._tipoDeDocumento = value;
                    this.SendPropertyChanged("TipoDeDocumento");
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
        public string Texto
        {
            get
            {
                return this._texto;
            }
            set
            {
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }
    }
}
