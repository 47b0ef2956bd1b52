/*
 * Maps one row of this table as an object for LINQ to SQL, with a nullable supplier identifier, an
 * active flag and two text columns beside the key and version. Setters write the field and notify
 * through SendPropertyChanged only when the new value differs. The nullable int uses the lifted
 * comparison, the bool compares by value and the text uses string comparison.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Condutor table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Condutor")]
    public class CondutorEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;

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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                // Null holds no supplier value. Going from null to 3 or from 3 to null counts as a
                // change, while null to null does not.
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public bool IsAtivo
        {
            get
            {
                return this._isAtivo;
            }
            set
            {
                // A new object starts with IsAtivo false, so setting false first raises nothing
                // and only setting true notifies.
                if (this._isAtivo != value)
                {
                    this._isAtivo = value;
                    this.SendPropertyChanged("IsAtivo");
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
                // String != compares contents ordinally and case-sensitively: "abc" to "ABC" is a
                // change, "abc" to a new "abc" string is not, and null to an empty string is a
                // change. No formatting is applied, so the same characters with and without
                // punctuation are stored and notified as different values.
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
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
    }
}
