/*
 * Holds one GrupoDeEstoque row as a LINQ to SQL entity. It carries a name, a class text, an active
 * flag and four account-style ids, of which only IdContaContabil is required. Each setter compares
 * against its private field, stores a differing value, then calls the inherited
 * SendPropertyChanged with the property name. The field is set before the call, so listeners read
 * the new value. Id and TimeStamp override BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the GrupoDeEstoque table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "GrupoDeEstoque")]
    public class GrupoDeEstoqueEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _classe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCustoDespesa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaMercadoriasAReceber;

        /// <summary>
        /// The key is generated by the database on insert and copied back into this property by
        /// LINQ to SQL.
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
        /// This version column lets LINQ to SQL detect a concurrent change on update or delete.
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
                // object.Equals on arrays is a reference check. Equal contents in another array
                // still notify.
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
        public string Classe
        {
            get
            {
                return this._classe;
            }
            set
            {
                // The string comparison is ordinal, so "A" to "a" counts as a change.
                if (this._classe != value)
                {
                    this._classe = value;
                    this.SendPropertyChanged("Classe");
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
                // A new entity starts as false until Ativo is set.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaOrcamento
        {
            get
            {
                return this._idContaOrcamento;
            }
            set
            {
                // This id is optional. The lifted != sees null and 0 as different, so clearing
                // from 0 to null notifies.
                if (this._idContaOrcamento != value)
                {
                    this._idContaOrcamento = value;
                    this.SendPropertyChanged("IdContaOrcamento");
                }
            }
        }

        /// <summary>
        /// Unlike the other ids here, this one is a plain int. It can never be null, and a new
        /// entity holds zero until it is assigned.
        /// </summary>
        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCustoDespesa
        {
            get
            {
                return this._idCustoDespesa;
            }
            set
            {
                // This id is optional. Null to null raises nothing, and null to 7 raises one
                // change.
                if (this._idCustoDespesa != value)
                {
                    this._idCustoDespesa = value;
                    this.SendPropertyChanged("IdCustoDespesa");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaMercadoriasAReceber
        {
            get
            {
                return this._idContaMercadoriasAReceber;
            }
            set
            {
                // Nullable like IdContaOrcamento and IdCustoDespesa, so absence is stored as null
                // rather than zero.
                if (this._idContaMercadoriasAReceber != value)
                {
                    this._idContaMercadoriasAReceber = value;
                    this.SendPropertyChanged("IdContaMercadoriasAReceber");
                }
            }
        }
    }
}
