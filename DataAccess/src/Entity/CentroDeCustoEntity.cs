/*
 * Maps one row of the CentroDeCusto table for LINQ to SQL. Besides the generated Id, the TimeStamp
 * version column and Nome, it carries plain integer ids such as IdUnidadeDeNegocio, IdEmpresa and
 * IdItemDeEstoque rather than associations. It also has the text columns Tipo, Origem and Periodo,
 * the Ativo flag, and two decimal amounts. The ids and amounts are nullable, so a missing value is
 * kept as NULL instead of 0. Every setter follows the same order: compare, store, then call
 * SendPropertyChanged with the literal property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CentroDeCusto table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "CentroDeCusto")]
    public class CentroDeCustoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger view; the properties are what the mapping
        /// and callers use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        /// <summary>
        /// Nullable backing field: null here stands for a NULL column, which is distinct from an id
        /// of 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _periodo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _capacidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _quantidadeProduzida;

        /// <summary>
        /// On insert the database picks the key and LINQ to SQL copies it back into Id after the
        /// submit, so a new instance reads 0 until then.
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
        /// Version column: LINQ to SQL uses it to detect a row updated elsewhere between load and
        /// submit, and refreshes it afterwards.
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
                // object.Equals on arrays compares references, so a fresh array with the same
                // bytes still triggers the store and the notification.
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
                    // The string passed must match the property name exactly; renaming the
                    // property without this literal would notify under the old name.
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                // Lifted != on int?: null to 0 is a change and null to null is not. Setting 5 when
                // the field already holds 5 skips both the store and SendPropertyChanged.
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                // Ordinal, case-sensitive string comparison; no check restricts which Tipo values
                // are accepted.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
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
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEmpresa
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
        public System.Nullable<int> IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        [Column]
        public string Periodo
        {
            get
            {
                return this._periodo;
            }
            set
            {
                // No format check: any string, including null or empty, is stored as given.
                if (this._periodo != value)
                {
                    this._periodo = value;
                    this.SendPropertyChanged("Periodo");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> Capacidade
        {
            get
            {
                return this._capacidade;
            }
            set
            {
                // Decimal equality is numeric, so replacing 1.0 with 1.00 is no change: the field
                // keeps 1.0 and its scale, and nothing is notified.
                if (this._capacidade != value)
                {
                    this._capacidade = value;
                    this.SendPropertyChanged("Capacidade");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> QuantidadeProduzida
        {
            get
            {
                return this._quantidadeProduzida;
            }
            set
            {
                // Same numeric comparison as Capacidade, but null to 0 is still a change because
                // the lifted operator treats null as unequal to every value.
                if (this._quantidadeProduzida != value)
                {
                    this._quantidadeProduzida = value;
                    this.SendPropertyChanged("QuantidadeProduzida");
                }
            }
        }
    }
}
