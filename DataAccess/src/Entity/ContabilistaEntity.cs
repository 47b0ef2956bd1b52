/*
 * Holds one Contabilista row for LINQ to SQL through sixteen properties, each over a private
 * field, with setters that store a new value and call SendPropertyChanged from BasicEntity using
 * the property's own name only when it differs. Id and TimeStamp override BasicEntity members and
 * carry the generated key and row version. Twelve columns are strings, IdMunicipio is a
 * non-nullable int and Ativo is a bool. Every string is stored exactly as given; no formatting or
 * checking of Cpf, Cnpj, Cep or Email happens in this class.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Contabilista table: the accountants (name, registration, address and contacts) named in the income-tax books. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Contabilista")]
    public class ContabilistaEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger views so only the mapped properties appear
        /// when an instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _crc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cep;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _logradouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoImovel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDoEndereco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefone;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fax;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL writes it back through the
        /// setter; before that a new instance reads 0.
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
        /// Row version: LINQ to SQL sends the loaded value with updates and deletes to detect a
        /// concurrent change, and refreshes it after each write.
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
                // Array equality here is by reference, so a different array with identical bytes
                // raises the change and the same instance does not.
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Cpf
        {
            get
            {
                return this._cpf;
            }
            set
            {
                // Compared as text, so "123" against "0123", or the same digits with and without
                // punctuation, count as different values and raise the change.
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
                }
            }
        }

        [Column]
        public string Crc
        {
            get
            {
                return this._crc;
            }
            set
            {
                if (this._crc != value)
                {
                    this._crc = value;
                    this.SendPropertyChanged("Crc");
                }
            }
        }

        [Column]
        public string Cnpj
        {
            get
            {
                return this._cnpj;
            }
            set
            {
                // Independent of Cpf: both, either or neither may hold a value, and setting one
                // never clears the other.
                if (this._cnpj != value)
                {
                    this._cnpj = value;
                    this.SendPropertyChanged("Cnpj");
                }
            }
        }

        [Column]
        public string Cep
        {
            get
            {
                return this._cep;
            }
            set
            {
                if (this._cep != value)
                {
                    // Held as text, so leading zeros survive, and "01234" against "1234" counts as
                    // a change.
                    this._cep = value;
                    this.SendPropertyChanged("Cep");
                }
            }
        }

        [Column]
        public string Logradouro
        {
            get
            {
                return this._logradouro;
            }
            set
            {
                if (this._logradouro != value)
                {
                    this._logradouro = value;
                    this.SendPropertyChanged("Logradouro");
                }
            }
        }

        /// <summary>
        /// A string rather than a number, so non-digit text is stored as given and no numeric check
        /// applies.
        /// </summary>
        [Column]
        public string NumeroDoImovel
        {
            get
            {
                return this._numeroDoImovel;
            }
            set
            {
                if (this._numeroDoImovel != value)
                {
                    this._numeroDoImovel = value;
                    this.SendPropertyChanged("NumeroDoImovel");
                }
            }
        }

        [Column]
        public string ComplementoDoEndereco
        {
            get
            {
                return this._complementoDoEndereco;
            }
            set
            {
                if (this._complementoDoEndereco != value)
                {
                    this._complementoDoEndereco = value;
                    this.SendPropertyChanged("ComplementoDoEndereco");
                }
            }
        }

        [Column]
        public string Bairro
        {
            get
            {
                return this._bairro;
            }
            set
            {
                if (this._bairro != value)
                {
                    this._bairro = value;
                    this.SendPropertyChanged("Bairro");
                }
            }
        }

        [Column]
        public string Telefone
        {
            get
            {
                return this._telefone;
            }
            set
            {
                if (this._telefone != value)
                {
                    this._telefone = value;
                    this.SendPropertyChanged("Telefone");
                }
            }
        }

        [Column]
        public string Fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                if (this._fax != value)
                {
                    this._fax = value;
                    this.SendPropertyChanged("Fax");
                }
            }
        }

        [Column]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                // Stored without any format check; ordinal comparison means a change in letter
                // case alone raises the change.
                if (this._email != value)
                {
                    this._email = value;
                    this.SendPropertyChanged("Email");
                }
            }
        }

        [Column]
        public int IdMunicipio
        {
            get
            {
                return this._idMunicipio;
            }
            set
            {
                // Not nullable, so a new instance holds 0 until set, and LINQ to SQL throws when
                // it loads a row whose column is NULL.
                if (this._idMunicipio != value)
                {
                    this._idMunicipio = value;
                    this.SendPropertyChanged("IdMunicipio");
                }
            }
        }

        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                // Defaults to false on a new instance; only a flip between true and false raises.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }
    }
}
