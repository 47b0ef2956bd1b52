/*
 * Holds one ContaDeEmail row as a LINQ to SQL mapped object. Each of its eleven properties wraps a
 * private field, and each setter compares the incoming value with the stored one, writes it, and
 * calls SendPropertyChanged (inherited from BasicEntity) with the property's own name. Id and
 * TimeStamp override BasicEntity members and carry the key and row-version mappings, while the
 * other nine are plain columns. No Column attribute names a Storage field, so LINQ to SQL reads
 * and fills values through these property accessors, and materializing a row runs every setter.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaDeEmail table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaDeEmail")]
    public class ContaDeEmailEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger views, so an inspected instance shows only
        /// the properties, which are the members LINQ to SQL maps.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _servidorSMTP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _porta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dominio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _usuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _senha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSslHabilitado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _token;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emailParaResposta;

        /// <summary>
        /// The database generates this key on insert. A new instance holds 0 until LINQ to SQL
        /// writes the generated value back through this setter once the insert is submitted.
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
        /// Row-version column: LINQ to SQL puts the loaded value in the WHERE clause of updates and
        /// deletes to detect a concurrent change, and refreshes it after each insert or update.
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
                // object.Equals on arrays compares references, not contents. Assigning a different
                // array that holds the same bytes raises the change, assigning the very same
                // instance does not, and null against null counts as equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // String inequality compares contents ordinally: replacing "abc" with an equal
                // string raises nothing, "ABC" does, and null differs from an empty string.
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public string ServidorSMTP
        {
            get
            {
                return this._servidorSMTP;
            }
            set
            {
                if (this._servidorSMTP != value)
                {
                    this._servidorSMTP = value;
                    this.SendPropertyChanged("ServidorSMTP");
                }
            }
        }

        [Column]
        public int Porta
        {
            get
            {
                return this._porta;
            }
            set
            {
                // No range check here; 0, negative or any other int is stored and raised as given.
                if (this._porta != value)
                {
                    this._porta = value;
                    this.SendPropertyChanged("Porta");
                }
            }
        }

        [Column]
        public string Dominio
        {
            get
            {
                return this._dominio;
            }
            set
            {
                if (this._dominio != value)
                {
                    this._dominio = value;
                    this.SendPropertyChanged("Dominio");
                }
            }
        }

        [Column]
        public string Usuario
        {
            get
            {
                return this._usuario;
            }
            set
            {
                if (this._usuario != value)
                {
                    this._usuario = value;
                    this.SendPropertyChanged("Usuario");
                }
            }
        }

        [Column]
        public string Senha
        {
            get
            {
                return this._senha;
            }
            set
            {
                // Kept and returned exactly as assigned; nothing in this class alters or masks the
                // text before it is stored or mapped.
                if (this._senha != value)
                {
                    this._senha = value;
                    this.SendPropertyChanged("Senha");
                }
            }
        }

        [Column]
        public bool IsSslHabilitado
        {
            get
            {
                return this._isSslHabilitado;
            }
            set
            {
                // A fresh instance holds false, so assigning false first raises nothing; only a
                // real flip between true and false raises.
                if (this._isSslHabilitado != value)
                {
                    this._isSslHabilitado = value;
                    this.SendPropertyChanged("IsSslHabilitado");
                }
            }
        }

        [Column]
        public string Token
        {
            get
            {
                return this._token;
            }
            set
            {
                if (this._token != value)
                {
                    this._token = value;
                    this.SendPropertyChanged("Token");
                }
            }
        }

        [Column]
        public string EmailParaResposta
        {
            get
            {
                return this._emailParaResposta;
            }
            set
            {
                if (this._emailParaResposta != value)
                {
                    this._emailParaResposta = value;
                    // The name passed is a string literal, so renaming a property without editing
                    // its literal makes the call report the old name. Each setter here passes the
                    // name of its own property.
                    this.SendPropertyChanged("EmailParaResposta");
                }
            }
        }
    }
}
