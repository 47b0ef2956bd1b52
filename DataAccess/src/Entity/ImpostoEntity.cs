/*
 * Holds one Imposto row as a LINQ to SQL entity, with each public property standing for the column
 * of the same name. Setters guard with an inequality test, write the private field and pass the
 * property name as a string literal to SendPropertyChanged inherited from BasicEntity. The three
 * account ids are nullable, so a row may leave any of them empty, while IdEmpresa is a plain int.
 * The database assigns Id on insert, and TimeStamp holds the row version that LINQ to SQL compares
 * on update and delete.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Imposto table (the taxes a company computes and withholds, with their rates and accounts). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Imposto")]
    public class ImpostoEntity : BasicEntity
    {
        /// <summary>
        /// Each field is hidden in the debugger, which leaves the property as the only visible view
        /// of the value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _retencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorMinimoRetencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabilRetencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabilDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabilCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _protegido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaFormacaoDePreco;

        /// <summary>
        /// The key is database-generated. On insert LINQ to SQL omits it from the column list and
        /// sets this property from the returned value.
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
        /// LINQ to SQL refreshes the version column after each insert or update. A stale copy then
        /// fails its next update with a change conflict.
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
                // Two arrays with equal bytes are different objects, so object.Equals returns
                // false and a refreshed version is reported even when its bytes match.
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
                // string != compares contents, so setting Nome to the text it already holds raises
                // nothing.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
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
                // A new object starts with Ativo false, so assigning false first raises nothing.
                // Only a switch to true is reported.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public decimal Aliquota
        {
            get
            {
                return this._aliquota;
            }
            set
            {
                // Aliquota, Retencao and AliquotaFormacaoDePreco are decimals with no range check.
                // 0.10 and 0.1 compare equal, so switching between them raises no change and keeps
                // the old scale.
                if (this._aliquota != value)
                {
                    this._aliquota = value;
                    this.SendPropertyChanged("Aliquota");
                }
            }
        }

        [Column]
        public decimal Retencao
        {
            get
            {
                return this._retencao;
            }
            set
            {
                if (this._retencao != value)
                {
                    this._retencao = value;
                    this.SendPropertyChanged("Retencao");
                }
            }
        }

        [Column]
        public decimal ValorMinimoRetencao
        {
            get
            {
                return this._valorMinimoRetencao;
            }
            set
            {
                // ValorMinimoRetencao is only stored here. No amount in this class is compared
                // against it.
                if (this._valorMinimoRetencao != value)
                {
                    this._valorMinimoRetencao = value;
                    this.SendPropertyChanged("ValorMinimoRetencao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaContabilRetencao
        {
            get
            {
                return this._idContaContabilRetencao;
            }
            set
            {
                // For the nullable account ids, null equals null but differs from every number.
                // Changing 7 to null or null to 7 both count as changes.
                if (this._idContaContabilRetencao != value)
                {
                    this._idContaContabilRetencao = value;
                    this.SendPropertyChanged("IdContaContabilRetencao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaContabilDebito
        {
            get
            {
                return this._idContaContabilDebito;
            }
            set
            {
                if (this._idContaContabilDebito != value)
                {
                    this._idContaContabilDebito = value;
                    this.SendPropertyChanged("IdContaContabilDebito");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaContabilCredito
        {
            get
            {
                return this._idContaContabilCredito;
            }
            set
            {
                // IdContaContabilDebito and IdContaContabilCredito are set separately. Nothing
                // here requires them to differ or to both be present.
                if (this._idContaContabilCredito != value)
                {
                    this._idContaContabilCredito = value;
                    this.SendPropertyChanged("IdContaContabilCredito");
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
                // Protegido is stored as given. No member in this class reads it, and it does not
                // block setters on the other properties.
                if (this._protegido != value)
                {
                    this._protegido = value;
                    this.SendPropertyChanged("Protegido");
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
                // Unlike the account ids, IdEmpresa cannot be null. It reads 0 until assigned.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public decimal AliquotaFormacaoDePreco
        {
            get
            {
                return this._aliquotaFormacaoDePreco;
            }
            set
            {
                // AliquotaFormacaoDePreco is independent of Aliquota. Changing one leaves the
                // other as it was.
                if (this._aliquotaFormacaoDePreco != value)
                {
                    this._aliquotaFormacaoDePreco = value;
                    this.SendPropertyChanged("AliquotaFormacaoDePreco");
                }
            }
        }
    }
}
