/*
 * Holds one stock item as a LINQ to SQL entity deriving from BasicEntity, keyed by a
 * database-generated Id and versioned by TimeStamp. It carries names and codes, activation and
 * behaviour flags, keys to type, group, unit and other lookups, fiscal codes and rates, and cost
 * and stock figures. Every setter compares the new value with its backing field, stores it and
 * then calls SendPropertyChanged with the property name. LINQ to SQL materializes and saves rows
 * through these properties because no Column names a Storage field. No member here validates
 * formats or links one column to another, so each is saved exactly as assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeEstoque table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeEstoque")]
    public class ItemDeEstoqueEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides every backing field from debugger variable windows so only
        /// the properties are listed; runtime behaviour is unaffected.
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
        private int _idTipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGrupo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoReferenciaDescontoFrete;
        /// <summary>
        /// Nullable fields start as null and are saved as SQL NULL. Non-nullable ones start at 0 or
        /// false, so an unset IdTipo, IdGrupo or IdUnidade is saved as 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _exigeRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _estoqueMinimo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deduzirDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenciaAlternativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gTIN;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _controlarEstoquePorLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemHabilitada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemObrigatoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoNcm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origemMercadoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeMedidaTributavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoSped;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoExcecaoIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idServicoISS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _aliquotaIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cest;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idClasseDeIngrediente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _custoUnitarioEstimado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCategoriaDeRacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoAnp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeAnp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcmsAdRem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _codigoNuntec;

        /// <summary>
        /// The database generates the key. LINQ to SQL assigns it here after SubmitChanges inserts
        /// the row and uses it to track instance identity within a DataContext.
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
        /// Row-version column that LINQ to SQL compares on update and delete and reloads after
        /// submit. object.Equals on arrays compares references, so any newly assigned array raises
        /// the change, even one whose bytes match.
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

        /// <summary>
        /// The string setters in this class use the string != operator, an ordinal, case-sensitive
        /// comparison that handles null. "ABC " over "ABC" raises the change because of the
        /// trailing space, and null over null raises nothing.
        /// </summary>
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

        /// <summary>
        /// A new instance reports Ativo false, the bool default, until a value is assigned or
        /// loaded.
        /// </summary>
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

        /// <summary>
        /// IdTipo and IdGrupo are independent non-nullable keys; nothing here checks that the group
        /// belongs to the type.
        /// </summary>
        [Column]
        public int IdTipo
        {
            get
            {
                return this._idTipo;
            }
            set
            {
                if (this._idTipo != value)
                {
                    this._idTipo = value;
                    this.SendPropertyChanged("IdTipo");
                }
            }
        }

        [Column]
        public int IdGrupo
        {
            get
            {
                return this._idGrupo;
            }
            set
            {
                if (this._idGrupo != value)
                {
                    this._idGrupo = value;
                    this.SendPropertyChanged("IdGrupo");
                }
            }
        }

        /// <summary>
        /// Codigo is kept as text, so it is stored without parsing, trimming or padding, exactly as
        /// assigned.
        /// </summary>
        [Column]
        public string Codigo
        {
            get
            {
                return this._codigo;
            }
            set
            {
                if (this._codigo != value)
                {
                    this._codigo = value;
                    this.SendPropertyChanged("Codigo");
                }
            }
        }

        /// <summary>
        /// IdUnidade is non-nullable, while IdUnidadeDeMedidaTributavel further down is Nullable;
        /// setting one never fills the other.
        /// </summary>
        [Column]
        public int IdUnidade
        {
            get
            {
                return this._idUnidade;
            }
            set
            {
                if (this._idUnidade != value)
                {
                    this._idUnidade = value;
                    this.SendPropertyChanged("IdUnidade");
                }
            }
        }

        /// <summary>
        /// Decimals compare by value, so assigning 10.00m over 10m raises nothing and the field
        /// keeps 10m.
        /// </summary>
        [Column]
        public decimal PrecoReferenciaDescontoFrete
        {
            get
            {
                return this._precoReferenciaDescontoFrete;
            }
            set
            {
                if (this._precoReferenciaDescontoFrete != value)
                {
                    this._precoReferenciaDescontoFrete = value;
                    this.SendPropertyChanged("PrecoReferenciaDescontoFrete");
                }
            }
        }

        /// <summary>
        /// IdCultura may be null; null to 3 raises the change, and null to null does not.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCultura
        {
            get
            {
                return this._idCultura;
            }
            set
            {
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }

        /// <summary>
        /// ExigeRequisicao and DeduzirDescontos are plain flags; this class stores them but does
        /// not act on them.
        /// </summary>
        [Column]
        public bool ExigeRequisicao
        {
            get
            {
                return this._exigeRequisicao;
            }
            set
            {
                if (this._exigeRequisicao != value)
                {
                    this._exigeRequisicao = value;
                    this.SendPropertyChanged("ExigeRequisicao");
                }
            }
        }

        /// <summary>
        /// EstoqueMinimo is Nullable, so "no minimum" (null) is distinct from a minimum of 0. Going
        /// from null to 0 raises the change and is saved as 0, not NULL.
        /// </summary>
        [Column]
        public System.Nullable<decimal> EstoqueMinimo
        {
            get
            {
                return this._estoqueMinimo;
            }
            set
            {
                if (this._estoqueMinimo != value)
                {
                    this._estoqueMinimo = value;
                    this.SendPropertyChanged("EstoqueMinimo");
                }
            }
        }

        [Column]
        public bool DeduzirDescontos
        {
            get
            {
                return this._deduzirDescontos;
            }
            set
            {
                if (this._deduzirDescontos != value)
                {
                    this._deduzirDescontos = value;
                    this.SendPropertyChanged("DeduzirDescontos");
                }
            }
        }

        /// <summary>
        /// ReferenciaAlternativa, Aplicacao and GTIN are free strings with no length or format
        /// check here.
        /// </summary>
        [Column]
        public string ReferenciaAlternativa
        {
            get
            {
                return this._referenciaAlternativa;
            }
            set
            {
                if (this._referenciaAlternativa != value)
                {
                    this._referenciaAlternativa = value;
                    this.SendPropertyChanged("ReferenciaAlternativa");
                }
            }
        }

        [Column]
        public string Aplicacao
        {
            get
            {
                return this._aplicacao;
            }
            set
            {
                if (this._aplicacao != value)
                {
                    this._aplicacao = value;
                    this.SendPropertyChanged("Aplicacao");
                }
            }
        }

        [Column]
        public string GTIN
        {
            get
            {
                return this._gTIN;
            }
            set
            {
                if (this._gTIN != value)
                {
                    this._gTIN = value;
                    this.SendPropertyChanged("GTIN");
                }
            }
        }

        /// <summary>
        /// ControlarEstoquePorLote is only stored here; no member of this class reads it.
        /// </summary>
        [Column]
        public bool ControlarEstoquePorLote
        {
            get
            {
                return this._controlarEstoquePorLote;
            }
            set
            {
                if (this._controlarEstoquePorLote != value)
                {
                    this._controlarEstoquePorLote = value;
                    this.SendPropertyChanged("ControlarEstoquePorLote");
                }
            }
        }

        [Column]
        public bool PesagemHabilitada
        {
            get
            {
                return this._pesagemHabilitada;
            }
            set
            {
                if (this._pesagemHabilitada != value)
                {
                    this._pesagemHabilitada = value;
                    this.SendPropertyChanged("PesagemHabilitada");
                }
            }
        }

        /// <summary>
        /// PesagemHabilitada and PesagemObrigatoria are independent. Setting PesagemObrigatoria
        /// true leaves PesagemHabilitada as it was, so the pair can be saved as true and false.
        /// </summary>
        [Column]
        public bool PesagemObrigatoria
        {
            get
            {
                return this._pesagemObrigatoria;
            }
            set
            {
                if (this._pesagemObrigatoria != value)
                {
                    this._pesagemObrigatoria = value;
                    this.SendPropertyChanged("PesagemObrigatoria");
                }
            }
        }

        /// <summary>
        /// CodigoNcm is a string, so digits are kept as typed, leading zeros included, and no
        /// length check is made.
        /// </summary>
        [Column]
        public string CodigoNcm
        {
            get
            {
                return this._codigoNcm;
            }
            set
            {
                if (this._codigoNcm != value)
                {
                    this._codigoNcm = value;
                    this.SendPropertyChanged("CodigoNcm");
                }
            }
        }

        /// <summary>
        /// OrigemMercadoria is a string rather than a numeric or enum type; any text is accepted
        /// and saved.
        /// </summary>
        [Column]
        public string OrigemMercadoria
        {
            get
            {
                return this._origemMercadoria;
            }
            set
            {
                if (this._origemMercadoria != value)
                {
                    this._origemMercadoria = value;
                    this.SendPropertyChanged("OrigemMercadoria");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeMedidaTributavel
        {
            get
            {
                return this._idUnidadeDeMedidaTributavel;
            }
            set
            {
                if (this._idUnidadeDeMedidaTributavel != value)
                {
                    this._idUnidadeDeMedidaTributavel = value;
                    this.SendPropertyChanged("IdUnidadeDeMedidaTributavel");
                }
            }
        }

        /// <summary>
        /// CodigoSped and CodigoExcecaoIpi are optional strings stored as assigned; null and a
        /// value are distinct, and the change from one to the other raises the notification.
        /// </summary>
        [Column]
        public string CodigoSped
        {
            get
            {
                return this._codigoSped;
            }
            set
            {
                if (this._codigoSped != value)
                {
                    this._codigoSped = value;
                    this.SendPropertyChanged("CodigoSped");
                }
            }
        }

        [Column]
        public string CodigoExcecaoIpi
        {
            get
            {
                return this._codigoExcecaoIpi;
            }
            set
            {
                if (this._codigoExcecaoIpi != value)
                {
                    this._codigoExcecaoIpi = value;
                    this.SendPropertyChanged("CodigoExcecaoIpi");
                }
            }
        }

        /// <summary>
        /// IdServicoISS is a Nullable key, so a stock item can be saved without one.
        /// </summary>
        [Column]
        public System.Nullable<int> IdServicoISS
        {
            get
            {
                return this._idServicoISS;
            }
            set
            {
                if (this._idServicoISS != value)
                {
                    this._idServicoISS = value;
                    this.SendPropertyChanged("IdServicoISS");
                }
            }
        }

        /// <summary>
        /// AliquotaIcms is Nullable and can be null, unlike AliquotaIcmsAdRem, which is a
        /// non-nullable decimal that defaults to 0. Readers must handle null here but not there.
        /// </summary>
        [Column]
        public System.Nullable<decimal> AliquotaIcms
        {
            get
            {
                return this._aliquotaIcms;
            }
            set
            {
                if (this._aliquotaIcms != value)
                {
                    this._aliquotaIcms = value;
                    this.SendPropertyChanged("AliquotaIcms");
                }
            }
        }

        [Column]
        public string Cest
        {
            get
            {
                return this._cest;
            }
            set
            {
                if (this._cest != value)
                {
                    this._cest = value;
                    this.SendPropertyChanged("Cest");
                }
            }
        }

        /// <summary>
        /// IdClasseDeIngrediente and IdCategoriaDeRacao are optional keys; each is stored
        /// independently and nothing here requires one when the other is set.
        /// </summary>
        [Column]
        public System.Nullable<int> IdClasseDeIngrediente
        {
            get
            {
                return this._idClasseDeIngrediente;
            }
            set
            {
                if (this._idClasseDeIngrediente != value)
                {
                    this._idClasseDeIngrediente = value;
                    this.SendPropertyChanged("IdClasseDeIngrediente");
                }
            }
        }

        /// <summary>
        /// CustoUnitarioEstimado is Nullable, so "no estimate" stays null, while the decimal
        /// comparison ignores scale: 4.0m over 4m raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<decimal> CustoUnitarioEstimado
        {
            get
            {
                return this._custoUnitarioEstimado;
            }
            set
            {
                if (this._custoUnitarioEstimado != value)
                {
                    this._custoUnitarioEstimado = value;
                    this.SendPropertyChanged("CustoUnitarioEstimado");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCategoriaDeRacao
        {
            get
            {
                return this._idCategoriaDeRacao;
            }
            set
            {
                if (this._idCategoriaDeRacao != value)
                {
                    this._idCategoriaDeRacao = value;
                    this.SendPropertyChanged("IdCategoriaDeRacao");
                }
            }
        }

        /// <summary>
        /// CodigoAnp and NomeAnp are separate strings; assigning one does not update the other.
        /// </summary>
        [Column]
        public string CodigoAnp
        {
            get
            {
                return this._codigoAnp;
            }
            set
            {
                if (this._codigoAnp != value)
                {
                    this._codigoAnp = value;
                    this.SendPropertyChanged("CodigoAnp");
                }
            }
        }

        [Column]
        public string NomeAnp
        {
            get
            {
                return this._nomeAnp;
            }
            set
            {
                if (this._nomeAnp != value)
                {
                    this._nomeAnp = value;
                    this.SendPropertyChanged("NomeAnp");
                }
            }
        }

        /// <summary>
        /// A non-nullable decimal, so a new instance saves 0 here unless a value is assigned.
        /// </summary>
        [Column]
        public decimal AliquotaIcmsAdRem
        {
            get
            {
                return this._aliquotaIcmsAdRem;
            }
            set
            {
                if (this._aliquotaIcmsAdRem != value)
                {
                    this._aliquotaIcmsAdRem = value;
                    this.SendPropertyChanged("AliquotaIcmsAdRem");
                }
            }
        }

        /// <summary>
        /// Unlike the other codes in this class, CodigoNuntec is a Nullable&lt;int&gt;, not a
        /// string; it compares numerically and can be null.
        /// </summary>
        [Column]
        public System.Nullable<int> CodigoNuntec
        {
            get
            {
                return this._codigoNuntec;
            }
            set
            {
                if (this._codigoNuntec != value)
                {
                    this._codigoNuntec = value;
                    this.SendPropertyChanged("CodigoNuntec");
                }
            }
        }
    }
}
