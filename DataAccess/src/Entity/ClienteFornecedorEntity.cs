/*
 * Gives LINQ to SQL one row type whose columns run from Nome and NomeFantasia through address and
 * phone strings, role flags, account ids and rebate and billing settings to DataDaUltimaRevisao.
 * Every column lives in a private field behind a property whose setter compares the new value with
 * the old using the type's own inequality, then assigns it and calls SendPropertyChanged with the
 * property's name. No Column attribute names a Storage field, so LINQ to SQL materializes and
 * saves through these setters, and loading a row runs the same comparisons. The class enforces no
 * relation between columns: role flags, Cnpj and Cpf, and the account ids are each stored as
 * given, without validation or range checks.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ClienteFornecedor table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ClienteFornecedor")]
    public class ClienteFornecedorEntity : BasicEntity
    {
        /// <summary>
        /// All backing fields are hidden from debugger windows so each value appears once, under
        /// its mapped property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeFantasia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _juridica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _logradouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complemento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cep;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emailNotificacaoPagamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefone;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _fax;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefone1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefone2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isFuncionario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaFuncionario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeLancamentoDosRebates;
        /// <summary>
        /// Both rebate percentages and TaxaDeAdministracao are non-nullable decimals, so they read
        /// 0m until assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeRebateMateriais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeRebateServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idModeloNFServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaDeAdministracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emailNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoIsoDoPais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isProtestar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diasProtesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEnvioAutomaticoNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoSuframa;
        /// <summary>
        /// Nullable&lt;DateTime&gt;, so a row can carry no revision date; the other DateTime-free
        /// columns keep no timestamp of their own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDaUltimaRevisao;

        /// <summary>
        /// The database assigns the key on insert and LINQ to SQL writes it back through this
        /// setter, so a new, unsaved instance reads 0.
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
                    // The name literal must match the property exactly; renaming the property
                    // without this string leaves anything that matches changes by name waiting on
                    // a name that is never raised.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column: LINQ to SQL includes it in update and delete conditions to notice a row
        /// changed since it was read, and refreshes it after submit.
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
                // object.Equals on two arrays is reference equality: replacing the array with a
                // copy of identical bytes still counts as a change, while altering the held array
                // in place raises nothing.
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
                // String inequality is ordinal and case-sensitive: "ACME" to "Acme" is a change,
                // null to "" is a change, and no trimming or length check happens.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string NomeFantasia
        {
            get
            {
                return this._nomeFantasia;
            }
            set
            {
                // Stored independently of Nome; either may be null or empty while the other is
                // set.
                if (this._nomeFantasia != value)
                {
                    this._nomeFantasia = value;
                    this.SendPropertyChanged("NomeFantasia");
                }
            }
        }

        [Column]
        public bool Juridica
        {
            get
            {
                return this._juridica;
            }
            set
            {
                // Setting the same bool twice raises once; changing Juridica neither clears nor
                // requires Cnpj or Cpf, which keep their last values.
                if (this._juridica != value)
                {
                    this._juridica = value;
                    this.SendPropertyChanged("Juridica");
                }
            }
        }

        [Column]
        public string Cnpj
        {
            get
            {
                return this._cnpj;
            }
            set
            {
                // Stored exactly as given, with or without separators, so "1.2" and "12" are
                // different values and both raise when assigned over each other.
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
                // Kept alongside Cnpj; both may hold values at once, since neither setter reads
                // the other or Juridica.
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
                }
            }
        }

        [Column]
        public string Rg
        {
            get
            {
                return this._rg;
            }
            set
            {
                if (this._rg != value)
                {
                    // Plain string, compared as exact text like the other identifier columns.
                    this._rg = value;
                    this.SendPropertyChanged("Rg");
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
                    // InscricaoEstadual, InscricaoMunicipal and InscricaoSuframa are three
                    // separate strings; setting one never touches the others.
                    this._inscricaoEstadual = value;
                    this.SendPropertyChanged("InscricaoEstadual");
                }
            }
        }

        [Column]
        public string Logradouro
        {
            get
            {
                return this._logradouro;
            }
            set
            {
                if (this._logradouro != value)
                {
                    // Logradouro, Numero, Complemento and Bairro are independent strings, so a
                    // partial address can be saved.
                    this._logradouro = value;
                    this.SendPropertyChanged("Logradouro");
                }
            }
        }

        [Column]
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    // Numero is text, so "12A" stores as given and "012" differs from "12".
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public string Complemento
        {
            get
            {
                return this._complemento;
            }
            set
            {
                if (this._complemento != value)
                {
                    // May be null or empty; an assignment is raised only when the text actually
                    // differs.
                    this._complemento = value;
                    this.SendPropertyChanged("Complemento");
                }
            }
        }

        [Column]
        public int IdMunicipio
        {
            get
            {
                return this._idMunicipio;
            }
            set
            {
                // Plain int, so it always carries a value: 0 until assigned or loaded, with no
                // check that the id refers to an existing row.
                if (this._idMunicipio != value)
                {
                    this._idMunicipio = value;
                    this.SendPropertyChanged("IdMunicipio");
                }
            }
        }

        [Column]
        public string Cep
        {
            get
            {
                return this._cep;
            }
            set
            {
                if (this._cep != value)
                {
                    // Held as text, so leading zeros survive: "01000" and "1000" are different
                    // values.
                    this._cep = value;
                    this.SendPropertyChanged("Cep");
                }
            }
        }

        [Column]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (this._email != value)
                {
                    // Email, EmailNotificacaoPagamentos and EmailNFe are separate columns; none
                    // falls back to another here, and their format is not checked.
                    this._email = value;
                    this.SendPropertyChanged("Email");
                }
            }
        }

        [Column]
        public string EmailNotificacaoPagamentos
        {
            get
            {
                return this._emailNotificacaoPagamentos;
            }
            set
            {
                if (this._emailNotificacaoPagamentos != value)
                {
                    // Compared ordinally, so a case-only change to the address is stored and
                    // raised.
                    this._emailNotificacaoPagamentos = value;
                    this.SendPropertyChanged("EmailNotificacaoPagamentos");
                }
            }
        }

        [Column]
        public string Telefone
        {
            get
            {
                return this._telefone;
            }
            set
            {
                if (this._telefone != value)
                {
                    // Telefone, Fax, Telefone1 and Telefone2 are four independent strings; each
                    // setter compares only its own field.
                    this._telefone = value;
                    this.SendPropertyChanged("Telefone");
                }
            }
        }

        [Column]
        public string Fax
        {
            get
            {
                return this._fax;
            }
            set
            {
                if (this._fax != value)
                {
                    this._fax = value;
                    this.SendPropertyChanged("Fax");
                }
            }
        }

        [Column]
        public string Telefone1
        {
            get
            {
                return this._telefone1;
            }
            set
            {
                if (this._telefone1 != value)
                {
                    // A value equal to Telefone is still stored here; duplicates across the phone
                    // columns are not detected.
                    this._telefone1 = value;
                    this.SendPropertyChanged("Telefone1");
                }
            }
        }

        [Column]
        public string Telefone2
        {
            get
            {
                return this._telefone2;
            }
            set
            {
                if (this._telefone2 != value)
                {
                    this._telefone2 = value;
                    this.SendPropertyChanged("Telefone2");
                }
            }
        }

        [Column]
        public bool IsCliente
        {
            get
            {
                return this._isCliente;
            }
            set
            {
                if (this._isCliente != value)
                {
                    // IsCliente, IsFornecedor and IsFuncionario may all be true or all false at
                    // once; nothing here keeps them exclusive or ties them to the matching IdConta
                    // columns.
                    this._isCliente = value;
                    this.SendPropertyChanged("IsCliente");
                }
            }
        }

        [Column]
        public bool IsFornecedor
        {
            get
            {
                return this._isFornecedor;
            }
            set
            {
                if (this._isFornecedor != value)
                {
                    this._isFornecedor = value;
                    this.SendPropertyChanged("IsFornecedor");
                }
            }
        }

        [Column]
        public bool IsFuncionario
        {
            get
            {
                return this._isFuncionario;
            }
            set
            {
                if (this._isFuncionario != value)
                {
                    this._isFuncionario = value;
                    this.SendPropertyChanged("IsFuncionario");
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
                    // Plain bool, false until assigned, so a new instance starts with Ativo false
                    // unless it is set.
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCliente
        {
            get
            {
                return this._idContaCliente;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null to null raises nothing, null to 0
                // raises, and 7 to 7 raises nothing.
                if (this._idContaCliente != value)
                {
                    this._idContaCliente = value;
                    this.SendPropertyChanged("IdContaCliente");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaFornecedor
        {
            get
            {
                return this._idContaFornecedor;
            }
            set
            {
                if (this._idContaFornecedor != value)
                {
                    // Can stay set while IsFornecedor is false; the flag and the id are written
                    // separately.
                    this._idContaFornecedor = value;
                    this.SendPropertyChanged("IdContaFornecedor");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaFuncionario
        {
            get
            {
                return this._idContaFuncionario;
            }
            set
            {
                if (this._idContaFuncionario != value)
                {
                    // Same nullable rule as the other account ids: clearing it to null is a change
                    // only if a number was held.
                    this._idContaFuncionario = value;
                    this.SendPropertyChanged("IdContaFuncionario");
                }
            }
        }

        [Column]
        public string Bairro
        {
            get
            {
                return this._bairro;
            }
            set
            {
                if (this._bairro != value)
                {
                    // Free text with no normalisation; "Centro" and "centro" count as different.
                    this._bairro = value;
                    this.SendPropertyChanged("Bairro");
                }
            }
        }

        [Column]
        public string InscricaoMunicipal
        {
            get
            {
                return this._inscricaoMunicipal;
            }
            set
            {
                if (this._inscricaoMunicipal != value)
                {
                    this._inscricaoMunicipal = value;
                    this.SendPropertyChanged("InscricaoMunicipal");
                }
            }
        }

        [Column]
        public string FormaDeLancamentoDosRebates
        {
            get
            {
                return this._formaDeLancamentoDosRebates;
            }
            set
            {
                if (this._formaDeLancamentoDosRebates != value)
                {
                    // Free-form string; no list of allowed values is checked before storing.
                    this._formaDeLancamentoDosRebates = value;
                    this.SendPropertyChanged("FormaDeLancamentoDosRebates");
                }
            }
        }

        [Column]
        public decimal PercentagemDeRebateMateriais
        {
            get
            {
                return this._percentagemDeRebateMateriais;
            }
            set
            {
                // decimal inequality compares numeric value and ignores scale: assigning 5.00m
                // over 5.0m is no change, so the field keeps 5.0m, its scale, and raises nothing.
                if (this._percentagemDeRebateMateriais != value)
                {
                    this._percentagemDeRebateMateriais = value;
                    this.SendPropertyChanged("PercentagemDeRebateMateriais");
                }
            }
        }

        [Column]
        public decimal PercentagemDeRebateServicos
        {
            get
            {
                return this._percentagemDeRebateServicos;
            }
            set
            {
                // No range check: -1 or 250 are stored and raised like any other value.
                if (this._percentagemDeRebateServicos != value)
                {
                    this._percentagemDeRebateServicos = value;
                    this.SendPropertyChanged("PercentagemDeRebateServicos");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdModeloNFServicos
        {
            get
            {
                return this._idModeloNFServicos;
            }
            set
            {
                // Nullable id; null leaves the column empty, and any number is stored without a
                // lookup.
                if (this._idModeloNFServicos != value)
                {
                    this._idModeloNFServicos = value;
                    this.SendPropertyChanged("IdModeloNFServicos");
                }
            }
        }

        [Column]
        public decimal TaxaDeAdministracao
        {
            get
            {
                return this._taxaDeAdministracao;
            }
            set
            {
                // Non-nullable decimal, 0m until set; equality ignores trailing zeros, as for the
                // rebate percentages.
                if (this._taxaDeAdministracao != value)
                {
                    this._taxaDeAdministracao = value;
                    this.SendPropertyChanged("TaxaDeAdministracao");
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
                // Stored as given; nothing here interprets the text or limits it to known values.
                if (this._formaDeCobranca != value)
                {
                    this._formaDeCobranca = value;
                    this.SendPropertyChanged("FormaDeCobranca");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDeReceita
        {
            get
            {
                return this._idContaDeReceita;
            }
            set
            {
                if (this._idContaDeReceita != value)
                {
                    // Independent of IdContaCliente; both nullable ids may be set, one, or
                    // neither.
                    this._idContaDeReceita = value;
                    this.SendPropertyChanged("IdContaDeReceita");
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
                    // Nullable foreign id, null by default on a new instance.
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public string EmailNFe
        {
            get
            {
                return this._emailNFe;
            }
            set
            {
                if (this._emailNFe != value)
                {
                    // Separate from Email, so an empty EmailNFe is stored as empty even when Email
                    // has a value.
                    this._emailNFe = value;
                    this.SendPropertyChanged("EmailNFe");
                }
            }
        }

        [Column]
        public string CodigoIsoDoPais
        {
            get
            {
                return this._codigoIsoDoPais;
            }
            set
            {
                if (this._codigoIsoDoPais != value)
                {
                    // Compared as exact text, so "xx" and "XX" differ; no length or case
                    // normalisation happens.
                    this._codigoIsoDoPais = value;
                    this.SendPropertyChanged("CodigoIsoDoPais");
                }
            }
        }

        [Column]
        public bool IsProtestar
        {
            get
            {
                return this._isProtestar;
            }
            set
            {
                if (this._isProtestar != value)
                {
                    // IsProtestar and DiasProtesto are stored independently: DiasProtesto keeps
                    // its number, default 0, even while IsProtestar is false.
                    this._isProtestar = value;
                    this.SendPropertyChanged("IsProtestar");
                }
            }
        }

        [Column]
        public int DiasProtesto
        {
            get
            {
                return this._diasProtesto;
            }
            set
            {
                if (this._diasProtesto != value)
                {
                    // No range check; 0 and negative counts are stored like any other int.
                    this._diasProtesto = value;
                    this.SendPropertyChanged("DiasProtesto");
                }
            }
        }

        [Column]
        public bool IsEnvioAutomaticoNFSe
        {
            get
            {
                return this._isEnvioAutomaticoNFSe;
            }
            set
            {
                if (this._isEnvioAutomaticoNFSe != value)
                {
                    // Plain bool defaulting to false; an assignment that leaves it unchanged
                    // raises nothing.
                    this._isEnvioAutomaticoNFSe = value;
                    this.SendPropertyChanged("IsEnvioAutomaticoNFSe");
                }
            }
        }

        [Column]
        public string InscricaoSuframa
        {
            get
            {
                return this._inscricaoSuframa;
            }
            set
            {
                if (this._inscricaoSuframa != value)
                {
                    // Stored as text; null and "" are distinct values here, so switching between
                    // them raises.
                    this._inscricaoSuframa = value;
                    this.SendPropertyChanged("InscricaoSuframa");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDaUltimaRevisao
        {
            get
            {
                return this._dataDaUltimaRevisao;
            }
            set
            {
                // Lifted DateTime comparison: null against any date is a change, while two dates
                // with equal ticks but different Kind count as equal, so the old Kind is kept.
                if (this._dataDaUltimaRevisao != value)
                {
                    this._dataDaUltimaRevisao = value;
                    this.SendPropertyChanged("DataDaUltimaRevisao");
                }
            }
        }
    }
}
