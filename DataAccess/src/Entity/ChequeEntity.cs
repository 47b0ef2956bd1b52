/*
 * Maps one row of the Cheque table for LINQ to SQL. Besides the generated Id and the TimeStamp
 * version column, it has the required integer columns IdSequencia, IdContaCorrente and Numero and
 * a text Situacao. It also has the nullable IdClienteFornecedor, DataDeEmissao and Valor, plus the
 * free-text NomeDoFavorecido. Unlike ChequeAEmitirEntity, where date and amount are required, here
 * both can be NULL. Each setter compares, stores and then calls SendPropertyChanged with the
 * property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Cheque table (the numbered cheques of a sequence, issued or not). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Cheque")]
    public class ChequeEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger display.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Plain int ids: an unset IdSequencia or IdContaCorrente is 0, never NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valor;

        /// <summary>
        /// Assigned by the database on insert and copied back by LINQ to SQL; it reads 0 on an
        /// unsaved instance.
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
        /// LINQ to SQL checks this version column on update to detect a concurrent change to the
        /// row.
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
                // Arrays are compared by reference, so an equal-content copy still counts as a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdSequencia
        {
            get
            {
                return this._idSequencia;
            }
            set
            {
                if (this._idSequencia != value)
                {
                    this._idSequencia = value;
                    this.SendPropertyChanged("IdSequencia");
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

        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // No range or uniqueness check: any int, including 0 or negative, is stored as
                // given.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                // Situacao is free text compared ordinally; the setter accepts any string, so
                // allowed values are not enforced here.
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public string NomeDoFavorecido
        {
            get
            {
                return this._nomeDoFavorecido;
            }
            set
            {
                if (this._nomeDoFavorecido != value)
                {
                    this._nomeDoFavorecido = value;
                    this.SendPropertyChanged("NomeDoFavorecido");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // Lifted DateTime? comparison: null to a date is a change, while two dates with
                // equal ticks but different Kind are not.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Null to 0 is a change under the lifted operator, but 10.0 to 10.00 is not,
                // because decimal equality is numeric.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
