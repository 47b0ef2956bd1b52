/*
 * Maps one row of the Operador table for LINQ to SQL: name, function text, an active flag and
 * three optional int references. Each property wraps a debugger-hidden field, and its setter
 * writes the field and calls the BasicEntity SendPropertyChanged with its own name only when the
 * new value differs. Id is generated by the database and TimeStamp is the row version, and both
 * override members of BasicEntity. Nothing in the class validates values or keeps rules between
 * them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Operador table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Operador")]
    public class OperadorEntity : BasicEntity
    {
        /// <summary>
        /// Hidden in the debugger so each value appears only through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _funcao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFuncionario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _codigoNuntec;

        /// <summary>
        /// The key is generated on insert; before that a new instance holds the int default of 0.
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
        /// Row version compared and refreshed by LINQ to SQL. The setter treats a different array
        /// instance as a change even when the bytes match.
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
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // The string comparison is by content, so reassigning identical text raises
                // nothing.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Funcao
        {
            get
            {
                return this._funcao;
            }
            set
            {
                if (this._funcao != value)
                {
                    this._funcao = value;
                    this.SendPropertyChanged("Funcao");
                }
            }
        }

        /// <summary>
        /// Defaults to false, so a new instance reads inactive until the column is assigned.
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
        /// IdFazenda, IdFuncionario and CodigoNuntec are nullable ints. Null means absent, the
        /// lifted != counts two nulls as equal, and null against any number counts as a change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }

        /// <summary>
        /// Kept independent of Nome and Funcao; setting this id changes no other property.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFuncionario
        {
            get
            {
                return this._idFuncionario;
            }
            set
            {
                if (this._idFuncionario != value)
                {
                    this._idFuncionario = value;
                    this.SendPropertyChanged("IdFuncionario");
                }
            }
        }

        [Column]
        public System.Nullable<int> CodigoNuntec
        {
            get
            {
                return this._codigoNuntec;
            }
            set
            {
                if (this._codigoNuntec != value)
                {
                    this._codigoNuntec = value;
                    this.SendPropertyChanged("CodigoNuntec");
                }
            }
        }
    }
}
