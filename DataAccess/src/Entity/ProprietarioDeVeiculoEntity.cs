/*
 * Holds one row of the ProprietarioDeVeiculo table as a LINQ to SQL entity, with two id links, an
 * active flag and several text columns. Each setter changes its backing field and calls the
 * inherited SendPropertyChanged only when the value differs, so assigning an equal value stays
 * silent. Id is generated by the database, and TimeStamp is the version column LINQ to SQL
 * compares on update and delete. Cnpj and Cpf are both mapped, and nothing in this class makes
 * them exclusive or checks their format.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ProprietarioDeVeiculo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ProprietarioDeVeiculo")]
    public class ProprietarioDeVeiculoEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from the debugger, so inspecting an owner shows only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDaFederacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rntrc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeProprietario;

        /// <summary>
        /// This overrides BasicEntity's key, so code written against the base type reads this
        /// table's generated id. The value stays 0 until the database assigns one on insert.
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
        /// object.Equals compares arrays by reference, so a new array holding the same bytes still
        /// counts as changed and raises the notice.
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

        /// <summary>
        /// This is a non-nullable int, so an owner always carries an IdUnidadeDaFederacao value,
        /// which is 0 if never set.
        /// </summary>
        [Column]
        public int IdUnidadeDaFederacao
        {
            get
            {
                return this._idUnidadeDaFederacao;
            }
            set
            {
                if (this._idUnidadeDaFederacao != value)
                {
                    this._idUnidadeDaFederacao = value;
                    this.SendPropertyChanged("IdUnidadeDaFederacao");
                }
            }
        }

        /// <summary>
        /// This link is nullable, so an owner may have no supplier. Switching between null and any
        /// id, including 0, raises the change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        /// <summary>
        /// This is a plain bool column. New instances start false until set, and only a real flip
        /// raises the change.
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

        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                // String != is an ordinal value comparison, so a case difference such as "a" to
                // "A" counts as a change, while equal text does not.
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        /// <summary>
        /// Cnpj and Cpf are independent columns; setting one leaves the other untouched.
        /// </summary>
        [Column]
        public string Cnpj
        {
            get
            {
                return this._cnpj;
            }
            set
            {
                if (this._cnpj != value)
                {
                    this._cnpj = value;
                    this.SendPropertyChanged("Cnpj");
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
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
                }
            }
        }

        /// <summary>
        /// Rntrc, like the other text columns, accepts null, and a move from null to the empty
        /// string counts as a change.
        /// </summary>
        [Column]
        public string Rntrc
        {
            get
            {
                return this._rntrc;
            }
            set
            {
                if (this._rntrc != value)
                {
                    this._rntrc = value;
                    this.SendPropertyChanged("Rntrc");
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
        public string InscricaoEstadual
        {
            get
            {
                return this._inscricaoEstadual;
            }
            set
            {
                if (this._inscricaoEstadual != value)
                {
                    this._inscricaoEstadual = value;
                    this.SendPropertyChanged("InscricaoEstadual");
                }
            }
        }

        /// <summary>
        /// TipoDeProprietario is free text here; nothing ties it to which of Cnpj or Cpf is filled.
        /// </summary>
        [Column]
        public string TipoDeProprietario
        {
            get
            {
                return this._tipoDeProprietario;
            }
            set
            {
                if (this._tipoDeProprietario != value)
                {
                    this._tipoDeProprietario = value;
                    this.SendPropertyChanged("TipoDeProprietario");
                }
            }
        }
    }
}
