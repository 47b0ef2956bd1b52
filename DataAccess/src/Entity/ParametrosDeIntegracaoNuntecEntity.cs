/*
 * Holds the integration's settings row: an on/off flag, a server address, a user name and
 * password, optional account and cost-centre ids for consumption, and an optional date-time of the
 * last fuelling. The nullable columns keep an unset value apart from 0 or DateTime.MinValue and
 * stay null until something is assigned. Each property pairs a hidden field with a
 * compare-then-notify setter, and LINQ to SQL loads and saves the row through those setters, with
 * the database generating Id and maintaining TimeStamp.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParametrosDeIntegracaoNuntec table: the one row of settings of the Nuntec fuel integration. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParametrosDeIntegracaoNuntec")]
    public class ParametrosDeIntegracaoNuntecEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never keeps these fields out of debugger views, including _senha,
        /// which therefore shows only through Senha.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isIntegracaoAtiva;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDoServidor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _senha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabilConsumo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCustosConsumo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDoUltimoAbastecimento;

        /// <summary>
        /// The key comes from the database on insert, and LINQ to SQL writes it back through this
        /// setter.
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
        /// If two data contexts load this row and both save it, the second update finds a newer
        /// version and LINQ to SQL raises a change conflict instead of overwriting the first.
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

        [Column]
        public bool IsIntegracaoAtiva
        {
            get
            {
                return this._isIntegracaoAtiva;
            }
            set
            {
                // The flag is only a stored value. Nothing in this entity requires the other
                // fields to be filled, or empty, whichever way it is set.
                if (this._isIntegracaoAtiva != value)
                {
                    this._isIntegracaoAtiva = value;
                    this.SendPropertyChanged("IsIntegracaoAtiva");
                }
            }
        }

        [Column]
        public string EnderecoDoServidor
        {
            get
            {
                return this._enderecoDoServidor;
            }
            set
            {
                // The ordinal string comparison means a value differing only by a trailing space
                // or by letter case counts as new and is stored.
                if (this._enderecoDoServidor != value)
                {
                    this._enderecoDoServidor = value;
                    this.SendPropertyChanged("EnderecoDoServidor");
                }
            }
        }

        [Column]
        public string NomeDoUsuario
        {
            get
            {
                return this._nomeDoUsuario;
            }
            set
            {
                if (this._nomeDoUsuario != value)
                {
                    this._nomeDoUsuario = value;
                    this.SendPropertyChanged("NomeDoUsuario");
                }
            }
        }

        /// <summary>
        /// Kept as given in a plain string column; the entity applies no transformation on read or
        /// write.
        /// </summary>
        [Column]
        public string Senha
        {
            get
            {
                return this._senha;
            }
            set
            {
                if (this._senha != value)
                {
                    this._senha = value;
                    this.SendPropertyChanged("Senha");
                }
            }
        }

        /// <summary>
        /// The lifted comparison treats null as equal to null but different from 0, so clearing the
        /// account with null raises the change, and 0 stays a distinct stored value.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaContabilConsumo
        {
            get
            {
                return this._idContaContabilConsumo;
            }
            set
            {
                if (this._idContaContabilConsumo != value)
                {
                    this._idContaContabilConsumo = value;
                    this.SendPropertyChanged("IdContaContabilConsumo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCentroDeCustosConsumo
        {
            get
            {
                return this._idCentroDeCustosConsumo;
            }
            set
            {
                // This uses the same lifted test as the account id. The two ids are independent,
                // so one may be set while the other stays null.
                if (this._idCentroDeCustosConsumo != value)
                {
                    this._idCentroDeCustosConsumo = value;
                    this.SendPropertyChanged("IdCentroDeCustosConsumo");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDoUltimoAbastecimento
        {
            get
            {
                return this._dataEHoraDoUltimoAbastecimento;
            }
            set
            {
                // Nullable DateTime equality compares ticks and ignores Kind, so the same tick
                // count marked Utc over a Local value counts as equal; the old Kind stays and
                // nothing is raised.
                if (this._dataEHoraDoUltimoAbastecimento != value)
                {
                    this._dataEHoraDoUltimoAbastecimento = value;
                    this.SendPropertyChanged("DataEHoraDoUltimoAbastecimento");
                }
            }
        }
    }
}
