/*
 * Holds one row of the OrigemDeIntegracao table as a LINQ to SQL entity. The mapping attributes
 * tie each property to a column of the same name. Id is a key the database generates, and
 * TimeStamp is the row version used to detect concurrent updates. Each private field backs one
 * property: the getter returns the field, and the setter writes it and then calls
 * SendPropertyChanged, inherited from BasicEntity, with the property's name. No Column attribute
 * names a Storage field, so LINQ to SQL reads and writes through these properties, and loading a
 * row also passes through the setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrigemDeIntegracao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrigemDeIntegracao")]
    public class OrigemDeIntegracaoEntity : BasicEntity
    {
        /// <summary>
        /// Hides the field from debugger variable windows so only the property shows there. The
        /// same attribute hides every backing field in this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Holds the row-version bytes exactly as they were assigned; this class only stores the
        /// array and compares its reference.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoServidor;
        /// <summary>
        /// Plain int with no range check, so a new entity holds 0 until a row is loaded or the
        /// property is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _porta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoBancoDeDados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _senha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoLinkedServer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeOrdensDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeOrcamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeTaxasAdm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diasVencimentoFaturas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _metodoDeCalculoVencimentoFaturas;
        /// <summary>
        /// The nullable fields from here down map columns that may hold NULL; a missing value stays
        /// null instead of becoming 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoFornecedores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCreditoRebates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCustos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoValorNaoReembolsavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCustoValorNaoReembolsavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTipoDeEntrada;
        /// <summary>
        /// Decimal fields keep the exact value and scale they were given; no rounding happens in
        /// this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _descontoContratualPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _descontoContratualServicos;
        /// <summary>
        /// Both flags start as false on a new entity until a row is loaded or they are set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNotificarFornecedores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNomearXmlComChaveDeAcesso;

        /// <summary>
        /// The database fills the key on insert, so a new entity keeps 0 until it is submitted and
        /// LINQ to SQL writes the generated value back through this setter.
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
                // Comparing first means that assigning the current key again sends no
                // notification.
                if (this._id != value)
                {
                    this._id = value;
                    // The field is written before the notification, so anything that reacts to it
                    // and reads Id sees the new value.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL check this value when it updates or deletes the row and
        /// refresh it after each save. A row changed elsewhere since it was loaded then causes a
        /// conflict instead of being overwritten.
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
                // object.Equals on arrays compares references, not contents: a newly read array
                // with the same bytes still counts as different and raises the change. Two nulls
                // count as equal and raise nothing.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable int, so this column always carries a value on the entity, 0 by default.
        /// </summary>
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

        [Column]
        public string NomeDoServidor
        {
            get
            {
                return this._nomeDoServidor;
            }
            set
            {
                // String inequality is ordinal and case-sensitive: "srv" replacing "srv" raises
                // nothing, while "SRV" replacing "srv" raises the change. Null replacing a string,
                // or a string replacing null, also counts as a change.
                if (this._nomeDoServidor != value)
                {
                    this._nomeDoServidor = value;
                    this.SendPropertyChanged("NomeDoServidor");
                }
            }
        }

        /// <summary>
        /// Any int is accepted here, including zero and negative values; no port range is enforced
        /// by this setter.
        /// </summary>
        [Column]
        public int Porta
        {
            get
            {
                return this._porta;
            }
            set
            {
                if (this._porta != value)
                {
                    this._porta = value;
                    this.SendPropertyChanged("Porta");
                }
            }
        }

        [Column]
        public string NomeDoBancoDeDados
        {
            get
            {
                return this._nomeDoBancoDeDados;
            }
            set
            {
                if (this._nomeDoBancoDeDados != value)
                {
                    this._nomeDoBancoDeDados = value;
                    this.SendPropertyChanged("NomeDoBancoDeDados");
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

        [Column]
        public string Senha
        {
            get
            {
                return this._senha;
            }
            set
            {
                // Compared and stored as given, with the same ordinal string comparison as the
                // other text properties.
                if (this._senha != value)
                {
                    this._senha = value;
                    this.SendPropertyChanged("Senha");
                }
            }
        }

        [Column]
        public string NomeDoLinkedServer
        {
            get
            {
                return this._nomeDoLinkedServer;
            }
            set
            {
                if (this._nomeDoLinkedServer != value)
                {
                    this._nomeDoLinkedServer = value;
                    this.SendPropertyChanged("NomeDoLinkedServer");
                }
            }
        }

        [Column]
        public int NumeroDeOrdensDeServico
        {
            get
            {
                return this._numeroDeOrdensDeServico;
            }
            set
            {
                // The three counters below follow the same pattern: an int column, default 0, with
                // no bounds checked in the setter.
                if (this._numeroDeOrdensDeServico != value)
                {
                    this._numeroDeOrdensDeServico = value;
                    this.SendPropertyChanged("NumeroDeOrdensDeServico");
                }
            }
        }

        [Column]
        public int NumeroDeOrcamentos
        {
            get
            {
                return this._numeroDeOrcamentos;
            }
            set
            {
                if (this._numeroDeOrcamentos != value)
                {
                    this._numeroDeOrcamentos = value;
                    this.SendPropertyChanged("NumeroDeOrcamentos");
                }
            }
        }

        [Column]
        public int NumeroDeTaxasAdm
        {
            get
            {
                return this._numeroDeTaxasAdm;
            }
            set
            {
                if (this._numeroDeTaxasAdm != value)
                {
                    this._numeroDeTaxasAdm = value;
                    this.SendPropertyChanged("NumeroDeTaxasAdm");
                }
            }
        }

        /// <summary>
        /// Stored as a plain day count; the setter does no validation, so zero or negative values
        /// pass through unchanged.
        /// </summary>
        [Column]
        public int DiasVencimentoFaturas
        {
            get
            {
                return this._diasVencimentoFaturas;
            }
            set
            {
                if (this._diasVencimentoFaturas != value)
                {
                    this._diasVencimentoFaturas = value;
                    this.SendPropertyChanged("DiasVencimentoFaturas");
                }
            }
        }

        [Column]
        public string MetodoDeCalculoVencimentoFaturas
        {
            get
            {
                return this._metodoDeCalculoVencimentoFaturas;
            }
            set
            {
                // Case matters in this comparison, so the same text in another case is stored and
                // raises a notification.
                if (this._metodoDeCalculoVencimentoFaturas != value)
                {
                    this._metodoDeCalculoVencimentoFaturas = value;
                    this.SendPropertyChanged("MetodoDeCalculoVencimentoFaturas");
                }
            }
        }

        /// <summary>
        /// The nullable properties below compare with lifted operators.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebito
        {
            get
            {
                return this._idContaDebito;
            }
            set
            {
                // Lifted inequality: null replaced by 7, or 7 replaced by null, raises the change,
                // while null over null or 7 over 7 raises nothing.
                if (this._idContaDebito != value)
                {
                    this._idContaDebito = value;
                    this.SendPropertyChanged("IdContaDebito");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCreditoFornecedores
        {
            get
            {
                return this._idContaCreditoFornecedores;
            }
            set
            {
                if (this._idContaCreditoFornecedores != value)
                {
                    this._idContaCreditoFornecedores = value;
                    this.SendPropertyChanged("IdContaCreditoFornecedores");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCreditoRebates
        {
            get
            {
                return this._idContaCreditoRebates;
            }
            set
            {
                if (this._idContaCreditoRebates != value)
                {
                    this._idContaCreditoRebates = value;
                    this.SendPropertyChanged("IdContaCreditoRebates");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCentroDeCustos
        {
            get
            {
                return this._idCentroDeCustos;
            }
            set
            {
                if (this._idCentroDeCustos != value)
                {
                    this._idCentroDeCustos = value;
                    this.SendPropertyChanged("IdCentroDeCustos");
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
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDebitoValorNaoReembolsavel
        {
            get
            {
                return this._idContaDebitoValorNaoReembolsavel;
            }
            set
            {
                if (this._idContaDebitoValorNaoReembolsavel != value)
                {
                    this._idContaDebitoValorNaoReembolsavel = value;
                    this.SendPropertyChanged("IdContaDebitoValorNaoReembolsavel");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCentroDeCustoValorNaoReembolsavel
        {
            get
            {
                return this._idCentroDeCustoValorNaoReembolsavel;
            }
            set
            {
                if (this._idCentroDeCustoValorNaoReembolsavel != value)
                {
                    this._idCentroDeCustoValorNaoReembolsavel = value;
                    this.SendPropertyChanged("IdCentroDeCustoValorNaoReembolsavel");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdTipoDeEntrada
        {
            get
            {
                return this._idTipoDeEntrada;
            }
            set
            {
                if (this._idTipoDeEntrada != value)
                {
                    this._idTipoDeEntrada = value;
                    this.SendPropertyChanged("IdTipoDeEntrada");
                }
            }
        }

        /// <summary>
        /// Same pattern as the other decimal column below.
        /// </summary>
        [Column]
        public decimal DescontoContratualPecas
        {
            get
            {
                return this._descontoContratualPecas;
            }
            set
            {
                // Decimal inequality compares numeric value, not scale: setting 5.00m over 5.0m
                // raises nothing and leaves 5.0m in the field.
                if (this._descontoContratualPecas != value)
                {
                    this._descontoContratualPecas = value;
                    this.SendPropertyChanged("DescontoContratualPecas");
                }
            }
        }

        [Column]
        public decimal DescontoContratualServicos
        {
            get
            {
                return this._descontoContratualServicos;
            }
            set
            {
                if (this._descontoContratualServicos != value)
                {
                    this._descontoContratualServicos = value;
                    this.SendPropertyChanged("DescontoContratualServicos");
                }
            }
        }

        /// <summary>
        /// Bool columns map straight to the backing field; only a true/false flip raises the
        /// notification.
        /// </summary>
        [Column]
        public bool IsNotificarFornecedores
        {
            get
            {
                return this._isNotificarFornecedores;
            }
            set
            {
                if (this._isNotificarFornecedores != value)
                {
                    this._isNotificarFornecedores = value;
                    this.SendPropertyChanged("IsNotificarFornecedores");
                }
            }
        }

        [Column]
        public bool IsNomearXmlComChaveDeAcesso
        {
            get
            {
                return this._isNomearXmlComChaveDeAcesso;
            }
            set
            {
                if (this._isNomearXmlComChaveDeAcesso != value)
                {
                    this._isNomearXmlComChaveDeAcesso = value;
                    this.SendPropertyChanged("IsNomearXmlComChaveDeAcesso");
                }
            }
        }
    }
}
