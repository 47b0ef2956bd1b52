/*
 * Holds one row of the ContratoDeServicos table for LINQ to SQL, with each column exposed as a
 * property over a private field. A setter compares the incoming value with the stored one. If they
 * are equal it does nothing; otherwise it stores the value and then calls SendPropertyChanged from
 * BasicEntity with the property name. The database assigns Id on insert. TimeStamp is the version
 * column LINQ to SQL uses for optimistic concurrency on update and delete. IdEmpresa,
 * IdUnidadeDeNegocio, IdCliente and IdRepresentante are plain int ids with no navigation
 * properties. IdRepresentante and DataDoUltimoReajuste are nullable, and every string property
 * accepts null.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContratoDeServicos table (service contracts with a customer, billed by their items). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContratoDeServicos")]
    public class ContratoDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// These backing fields are hidden from debugger variable windows so that only the
        /// properties appear. A new entity starts with 0 in the int fields, DateTime.MinValue in
        /// the dates, false in Ativo and null in the strings and nullable fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataContratacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRepresentante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataTermino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoProjeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoDoProjeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoIndiceDeReajuste;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoUltimoReajuste;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;

        /// <summary>
        /// The database generates this key on insert and LINQ to SQL reads it back. A new entity
        /// shows 0 until then.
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
                    // The field is assigned first, so any handler reached through
                    // SendPropertyChanged that reads Id gets the new value.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// The version column is compared in the WHERE clause of each update and delete, then
        /// refreshed after the write. A stale value makes the write fail with a change conflict.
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
                // Arrays are compared by reference here. A different array with identical bytes is
                // still treated as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataContratacao
        {
            get
            {
                return this._dataContratacao;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind. Replacing a Local value with a Utc
                // value of the same ticks raises no notice and keeps the old Kind.
                if (this._dataContratacao != value)
                {
                    this._dataContratacao = value;
                    this.SendPropertyChanged("DataContratacao");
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

        [Column]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// This is a nullable column. Null means no IdRepresentante is set.
        /// </summary>
        [Column]
        public System.Nullable<int> IdRepresentante
        {
            get
            {
                return this._idRepresentante;
            }
            set
            {
                // The lifted != makes null and null equal and null and 3 different. So clearing a
                // set value raises the notice, and clearing it again does not.
                if (this._idRepresentante != value)
                {
                    this._idRepresentante = value;
                    this.SendPropertyChanged("IdRepresentante");
                }
            }
        }

        [Column]
        public string NumeroContrato
        {
            get
            {
                return this._numeroContrato;
            }
            set
            {
                // object.Equals on two strings ends in string equality, which is ordinal and
                // case-sensitive. "A" replacing "a" raises a change. An equal string from another
                // instance does not. Null and "" count as different, so setting "" over null
                // raises a notice.
                if (!object.Equals(this._numeroContrato, value))
                {
                    this._numeroContrato = value;
                    this.SendPropertyChanged("NumeroContrato");
                }
            }
        }

        /// <summary>
        /// DataInicio and DataTermino are stored independently, and this class does not compare
        /// them with each other.
        /// </summary>
        [Column]
        public System.DateTime DataInicio
        {
            get
            {
                return this._dataInicio;
            }
            set
            {
                if (this._dataInicio != value)
                {
                    this._dataInicio = value;
                    this.SendPropertyChanged("DataInicio");
                }
            }
        }

        [Column]
        public System.DateTime DataTermino
        {
            get
            {
                return this._dataTermino;
            }
            set
            {
                if (this._dataTermino != value)
                {
                    this._dataTermino = value;
                    this.SendPropertyChanged("DataTermino");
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
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public string NomeDoProjeto
        {
            get
            {
                return this._nomeDoProjeto;
            }
            set
            {
                if (!object.Equals(this._nomeDoProjeto, value))
                {
                    this._nomeDoProjeto = value;
                    this.SendPropertyChanged("NomeDoProjeto");
                }
            }
        }

        [Column]
        public string SituacaoDoProjeto
        {
            get
            {
                return this._situacaoDoProjeto;
            }
            set
            {
                if (!object.Equals(this._situacaoDoProjeto, value))
                {
                    this._situacaoDoProjeto = value;
                    this.SendPropertyChanged("SituacaoDoProjeto");
                }
            }
        }

        [Column]
        public string NomeDoIndiceDeReajuste
        {
            get
            {
                return this._nomeDoIndiceDeReajuste;
            }
            set
            {
                if (!object.Equals(this._nomeDoIndiceDeReajuste, value))
                {
                    this._nomeDoIndiceDeReajuste = value;
                    this.SendPropertyChanged("NomeDoIndiceDeReajuste");
                }
            }
        }

        /// <summary>
        /// Null means no date is stored.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDoUltimoReajuste
        {
            get
            {
                return this._dataDoUltimoReajuste;
            }
            set
            {
                // When both sides hold a date, the lifted != compares ticks. When only one side is
                // null they differ, and two nulls are equal.
                if (this._dataDoUltimoReajuste != value)
                {
                    this._dataDoUltimoReajuste = value;
                    this.SendPropertyChanged("DataDoUltimoReajuste");
                }
            }
        }

        [Column]
        public string FormaDeCobranca
        {
            get
            {
                return this._formaDeCobranca;
            }
            set
            {
                if (!object.Equals(this._formaDeCobranca, value))
                {
                    this._formaDeCobranca = value;
                    this.SendPropertyChanged("FormaDeCobranca");
                }
            }
        }

        [Column]
        public string Observacao
        {
            get
            {
                return this._observacao;
            }
            set
            {
                // This uses the same ordinal comparison as the other string setters. Changing only
                // letter case or whitespace counts as a change.
                if (!object.Equals(this._observacao, value))
                {
                    this._observacao = value;
                    this.SendPropertyChanged("Observacao");
                }
            }
        }
    }
}
