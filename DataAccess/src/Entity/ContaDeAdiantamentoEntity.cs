/*
 * Holds one row of the ContaDeAdiantamento table for LINQ to SQL as seven mapped properties over
 * private fields, with Id and TimeStamp overriding members of BasicEntity. Each setter compares
 * the new value with its field before storing it and then calls SendPropertyChanged with the
 * property name. An assignment of an unchanged value stores nothing and calls nothing.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaDeAdiantamento table: the advance account of a holder (supplier or customer) at a company, whose movements are the Adiantamento rows. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaDeAdiantamento")]
    public class ContaDeAdiantamentoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// This is the only Nullable&lt;int&gt; field here, so a row can exist without an
        /// IdTitular. IdEmpresa and IdContaContabil always carry an int, which is 0 when unset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTitular;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;

        /// <summary>
        /// The database assigns Id on insert, so an unsaved instance reads 0.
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
                // object.Equals compares the arrays by reference, not by their bytes.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTitular
        {
            get
            {
                return this._idTitular;
            }
            set
            {
                // The comparison is lifted: null to null raises nothing, while null to 0 or 0 to
                // null stores the value and raises the change.
                if (this._idTitular != value)
                {
                    this._idTitular = value;
                    this.SendPropertyChanged("IdTitular");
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
            // An empty or null Nome is accepted as is.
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

        /// <summary>
        /// Unlike IdContaContabil on ContaCorrenteEntity, this one is not nullable, so every
        /// instance carries a value, defaulting to 0.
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
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                // Ativa starts false on a new instance, so assigning false there raises no change.
                // Only a flip to true, or back, is stored and announced.
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }
    }
}
