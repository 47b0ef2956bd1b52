/*
 * Stores a named setting in which Nome, Valor and Descricao are strings, so any setting value is
 * held in text form; this class performs no conversion. Protegido is a plain flag column. The key
 * and the version are managed by the database and LINQ to SQL, and every property is read and
 * written through its setter.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParametroDeSistema table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParametroDeSistema")]
    public class ParametroDeSistemaEntity : BasicEntity
    {
        /// <summary>
        /// The fields stay hidden from the debugger, so inspection shows the properties only.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _protegido;

        /// <summary>
        /// The key is generated on insert. Until then a new instance keeps the default 0.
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
                // Reference comparison on byte[]: an equal-content but distinct array still raises
                // TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// CanBeNull = false only tells LINQ to SQL that the column takes no null. The setter
        /// itself does not reject null.
        /// </summary>
        [Column(CanBeNull = false)]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String inequality is by value, ordinal and case-sensitive: changing "abc" to
                // "ABC" is a change, while a separate string with the same characters is not.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Valor is stored exactly as given, with no trimming or parsing, so " 5" and "5"
                // are distinct values.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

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

        [Column]
        public bool Protegido
        {
            get
            {
                return this._protegido;
            }
            set
            {
                // The flag is stored like the other columns. Nothing in this class reads it or
                // blocks edits to a row marked Protegido.
                if (this._protegido != value)
                {
                    this._protegido = value;
                    this.SendPropertyChanged("Protegido");
                }
            }
        }
    }
}
