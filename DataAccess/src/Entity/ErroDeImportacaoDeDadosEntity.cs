/*
 * Holds one import error row for LINQ to SQL. The row is keyed by a database-generated Id, guarded
 * by a row-version TimeStamp and tied to an import through IdImportacao, and it holds two sequence
 * numbers and a description. Each property is backed by a private field, and its setter stores the
 * value and passes the property name to SendPropertyChanged only when the value differs.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ErroDeImportacaoDeDados table: an error found in an import, with the line it was found on when there is one.
    /// </summary>
    [Table(Name = "ErroDeImportacaoDeDados")]
    public class ErroDeImportacaoDeDadosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idImportacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _sequenciaDoItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoDoErro;

        /// <summary>
        /// The database fills this key on insert and it is read back afterwards; before that, a new
        /// object holds 0.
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
                // Arrays compare by reference, so reassigning an equal copy still raises a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdImportacao
        {
            get
            {
                return this._idImportacao;
            }
            set
            {
                if (this._idImportacao != value)
                {
                    this._idImportacao = value;
                    this.SendPropertyChanged("IdImportacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so a row saved without setting it is stored with 0.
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

        /// <summary>
        /// Nullable, unlike Sequencia: null is a valid stored value, and moving between null and a
        /// number raises a change.
        /// </summary>
        [Column]
        public System.Nullable<int> SequenciaDoItem
        {
            get
            {
                return this._sequenciaDoItem;
            }
            set
            {
                if (this._sequenciaDoItem != value)
                {
                    this._sequenciaDoItem = value;
                    this.SendPropertyChanged("SequenciaDoItem");
                }
            }
        }

        [Column]
        public string DescricaoDoErro
        {
            get
            {
                return this._descricaoDoErro;
            }
            set
            {
                // For strings, object.Equals does a reference check and a null check and then
                // compares values. It therefore behaves like the != used by the other string
                // setters: equal text raises nothing, and null against text raises a change.
                if (!object.Equals(this._descricaoDoErro, value))
                {
                    this._descricaoDoErro = value;
                    this.SendPropertyChanged("DescricaoDoErro");
                }
            }
        }
    }
}
