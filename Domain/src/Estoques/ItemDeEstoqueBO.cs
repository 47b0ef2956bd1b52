/*
 * Keeps the editable state of a stock item as a change-notifying business object. Each scalar
 * setter stores a value only when it differs from the current one. It then announces that property
 * and any computed properties that read it. Related records (unit, group, crop, ISS service, feed
 * category) are fetched lazily from the repository and cached until their id changes. Atualiza
 * copies a DTO into the object through those setters and rebuilds the fuel, input, consuming-farm
 * and nutrient parts. Children attached through the Adiciona methods subscribe to this item's
 * PropertyChanged so they follow later changes to its Id and Repositorio, and the Remove methods
 * detach them again.
 */
using Constants.VO;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Racoes;
using Domain.Servicos;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using static Domain.Estoques.ItemDeEstoqueBO.InfoInsumoBO;
using DTO = DataTransfer.DTO;

namespace Domain.Estoques
{
    /// <summary>
    /// Every setter in this class and its nested classes follows one pattern. It returns early when
    /// the new value equals the stored one, otherwise it stores the value and passes its own name,
    /// plus the names of computed properties that depend on it, to NotifyChange. Strings are
    /// compared ordinally, so null and an empty string count as different, while two nulls count as
    /// equal. Assigning the same value again raises nothing.
    /// </summary>
    public class ItemDeEstoqueBO : BasicBO
    {        
        public string Nome
        {
            get { return _nome; }
            set { if (string.Equals(_nome, value, StringComparison.Ordinal)) return; _nome = value; NotifyChange(nameof(Nome)); }
        }

        public bool Ativo
        {
            get { return _ativo; }
            set { if (_ativo == value) return; _ativo = value; NotifyChange(nameof(Ativo)); }
        }

        public int IdGrupo
        {
            get { return _idGrupo; }
            // The cached group is dropped before the notification. A handler that reads
            // GrupoDeEstoque while reacting to this change therefore queries the repository with
            // the new id.
            set { if (_idGrupo == value) return; _idGrupo = value; _grupoDeEstoque = null; NotifyChange(nameof(GrupoDeEstoque), nameof(IdGrupo)); }
        }

        public string Codigo
        {
            get { return _codigo; }
            set { if (string.Equals(_codigo, value, StringComparison.Ordinal)) return; _codigo = value; NotifyChange(nameof(Codigo)); }
        }

        public int IdUnidade
        {
            get { return _idUnidade; }
            // The notification goes out first and the cache is cleared afterwards. Once the setter
            // returns, the next read of Unidade queries the repository for the new id.
            set { if (_idUnidade == value) return; _idUnidade = value; NotifyChange(nameof(Unidade), nameof(IdUnidade)); _unidade = null; }
        }

        public int? IdCultura
        {
            get { return _idCultura; }
            // Setting null is allowed. After that, Cultura returns null without touching the
            // repository.
            set { if (_idCultura == value) return; _idCultura = value; NotifyChange(nameof(Cultura), nameof(IdCultura)); _cultura = null; }
        }

        public bool ExigeRequisicao
        {
            get { return _exigeRequisicao; }
            set { if (_exigeRequisicao == value) return; _exigeRequisicao = value; NotifyChange(nameof(ExigeRequisicao)); }
        }

        public decimal? EstoqueMinimo
        {
            get { return _estoqueMinimo; }
            set { if (_estoqueMinimo == value) return; _estoqueMinimo = value; NotifyChange(nameof(EstoqueMinimo)); }
        }

        public bool DeduzirDescontos
        {
            get { return _deduzirDescontos; }
            set { if (_deduzirDescontos == value) return; _deduzirDescontos = value; NotifyChange(nameof(DeduzirDescontos)); }
        }

        public string ReferenciaAlternativa
        {
            get { return _referenciaAlternativa; }
            set { if (string.Equals(_referenciaAlternativa, value, StringComparison.Ordinal)) return; _referenciaAlternativa = value; NotifyChange(nameof(ReferenciaAlternativa)); }
        }

        public string Aplicacao
        {
            get { return _aplicacao; }
            set { if (string.Equals(_aplicacao, value, StringComparison.Ordinal)) return; _aplicacao = value; NotifyChange(nameof(Aplicacao)); }
        }

        public string CodigoNcm
        {
            get { return _codigoNcm; }
            // CodigoGeneroSped is computed from this field, and IsCodigoNcmChanged and IsChanged
            // compare it with CodigoNcmOriginal. All of them are announced with it so bound views
            // refresh together.
            set { if (string.Equals(_codigoNcm, value, StringComparison.Ordinal)) return; _codigoNcm = value; NotifyChange(nameof(CodigoGeneroSped), nameof(IsCodigoNcmChanged), nameof(IsChanged), nameof(CodigoNcm)); }
        }

        public string GTIN
        {
            get { return _gtin; }
            // Paired with GTINOriginal for change tracking, so the change flags are announced
            // along with the value.
            set { if (string.Equals(_gtin, value, StringComparison.Ordinal)) return; _gtin = value; NotifyChange(nameof(IsGtinChanged), nameof(IsChanged), nameof(GTIN)); }
        }

        public int IdTipo
        {
            get { return _idTipo; }
            // Tipo and IsMedicamento are computed from IdTipo on every read and nothing is cached.
            // Announcing their names is all a listener needs to pick up the new type.
            set { if (_idTipo == value) return; _idTipo = value; NotifyChange(nameof(Tipo), nameof(IsMedicamento), nameof(IdTipo)); }
        }

        public bool ControlarEstoquePorLote
        {
            get { return _controlarEstoquePorLote; }
            set { if (_controlarEstoquePorLote == value) return; _controlarEstoquePorLote = value; NotifyChange(nameof(ControlarEstoquePorLote)); }
        }

        public bool PesagemHabilitada
        {
            get { return _pesagemHabilitada; }
            set { if (_pesagemHabilitada == value) return; _pesagemHabilitada = value; NotifyChange(nameof(PesagemHabilitada)); }
        }

        public bool PesagemObrigatoria
        {
            get { return _pesagemObrigatoria; }
            set { if (_pesagemObrigatoria == value) return; _pesagemObrigatoria = value; NotifyChange(nameof(PesagemObrigatoria)); }
        }

        public decimal PrecoReferenciaDescontoFrete
        {
            get { return _precoReferenciaDescontoFrete; }
            // decimal.Equals ignores scale, so 1.0m equals 1.00m. Assigning 1.00 over a stored 1.0
            // counts as no change, and the stored value keeps its original scale.
            set { if (decimal.Equals(_precoReferenciaDescontoFrete, value)) return; _precoReferenciaDescontoFrete = value; NotifyChange(nameof(PrecoReferenciaDescontoFrete)); }
        }

        public string OrigemMercadoria
        {
            get { return _origemMercadoria; }
            // Tracked against OrigemMercadoriaOriginal, like the other fiscal fields that announce
            // IsChanged.
            set { if (string.Equals(_origemMercadoria, value, StringComparison.Ordinal)) return; _origemMercadoria = value; NotifyChange(nameof(IsOrigemMercadoriaChanged), nameof(IsChanged), nameof(OrigemMercadoria)); }
        }

        public int? IdUnidadeDeMedidaTributavel
        {
            get { return _idUnidadeDeMedidaTributavel; }
            set { if (_idUnidadeDeMedidaTributavel == value) return; _idUnidadeDeMedidaTributavel = value; NotifyChange(nameof(IdUnidadeDeMedidaTributavel)); }
        }

        public string CodigoSped
        {
            get { return _codigoSped; }
            // TipoSped is resolved from this code on each read, so only its name has to be
            // announced.
            set { if (string.Equals(_codigoSped, value, StringComparison.Ordinal)) return; _codigoSped = value; NotifyChange(nameof(TipoSped), nameof(CodigoSped)); }
        }

        public string CodigoExcecaoIpi
        {
            get { return _codigoExcecaoIpi; }
            // Tracked against CodigoExcecaoIpiOriginal.
            set { if (string.Equals(_codigoExcecaoIpi, value, StringComparison.Ordinal)) return; _codigoExcecaoIpi = value; NotifyChange(nameof(IsCodigoExcecaoIpiChanged), nameof(IsChanged), nameof(CodigoExcecaoIpi)); }
        }

        public int? IdServicoISS
        {
            get { return _idServicoISS; }
            // Clears the cached service and announces CodigoGeneroSped, because any resolvable ISS
            // service forces that code to "00".
            set { if (_idServicoISS == value) return; _idServicoISS = value; _servicoISS = null; NotifyChange(nameof(ServicoISS), nameof(CodigoGeneroSped), nameof(IdServicoISS)); }
        }

        public decimal? AliquotaIcms
        {
            get { return _aliquotaIcms; }
            set { if (_aliquotaIcms == value) return; _aliquotaIcms = value; NotifyChange(nameof(AliquotaIcms)); }
        }

        public string Cest
        {
            get { return _cest; }
            // Tracked against CestOriginal.
            set { if (string.Equals(_cest, value, StringComparison.Ordinal)) return; _cest = value; NotifyChange(nameof(IsCestChanged), nameof(IsChanged), nameof(Cest)); }
        }

        public int? IdCategoriaDeRacao
        {
            get { return _idCategoriaDeRacao; }
            // Clearing the id to null makes CategoriaDeRacao return null on the next read, without
            // a query.
            set { if (_idCategoriaDeRacao == value) return; _idCategoriaDeRacao = value; NotifyChange(nameof(CategoriaDeRacao), nameof(IdCategoriaDeRacao)); _categoriaDeRacao = null; }
        }

        public int? IdClasseDeIngrediente
        {
            get { return _idClasseDeIngrediente; }
            set { if (_idClasseDeIngrediente == value) return; _idClasseDeIngrediente = value; NotifyChange(nameof(IdClasseDeIngrediente)); }
        }

        public decimal? CustoUnitarioEstimado
        {
            get { return _custoUnitarioEstimado; }
            set { if (_custoUnitarioEstimado == value) return; _custoUnitarioEstimado = value; NotifyChange(nameof(CustoUnitarioEstimado)); }
        }

        public InfoCombustivelBO InfoCombustivel
        {
            get { return _infoCombustivel; }
            // The equality check looks at the object as a whole. Edits to the properties of the
            // current InfoCombustivelBO notify on that object, not here.
            set { if (Equals(_infoCombustivel, value)) return; _infoCombustivel = value; NotifyChange(nameof(InfoCombustivel)); }
        }

        public InfoInsumoBO InfoInsumo
        {
            get { return _infoInsumo; }
            set { if (Equals(_infoInsumo, value)) return; _infoInsumo = value; NotifyChange(nameof(InfoInsumo)); }
        }

        public List<GranjaConsumidoraBO> GranjasConsumidoras
        {
            get { return _granjasConsumidoras; }
            // List equality is by reference. Adding to or removing from the current list raises
            // nothing here; only assigning a different list instance does.
            set { if (Equals(_granjasConsumidoras, value)) return; _granjasConsumidoras = value; NotifyChange(nameof(GranjasConsumidoras)); }
        }

        public NutrientesBO Nutrientes
        {
            get { return _nutrientes; }
            set { if (Equals(_nutrientes, value)) return; _nutrientes = value; NotifyChange(nameof(Nutrientes)); }
        }

        /// <summary>
        /// Read on demand: the first read after construction or after an IdUnidade change asks
        /// repositorio for the unit and caches it. A missing unit throws an Exception with the id
        /// in the message. The item's repositorio is then handed to the unit, replacing any it had.
        /// </summary>
        public UnidadeDeMedidaBO Unidade
        {
            get
            {
                if (_unidade != null)
                    return _unidade;

                // There is no HasValue guard here because IdUnidade is a plain int. An unset id is
                // looked up as 0.
                _unidade = repositorio.UnidadesDeMedida.ConsultaUnidade(_idUnidade);

                if (_unidade == null)
                    throw new Exception(string.Format("Unidade de medida {0} não encontrada!", _idUnidade));

                _unidade.Repositorio = repositorio;

                return _unidade;
            }
        }

        public GrupoDeEstoqueBO GrupoDeEstoque
        {
            get
            {
                if (_grupoDeEstoque != null)
                    return _grupoDeEstoque;

                _grupoDeEstoque = repositorio.GruposDeEstoque.ConsultaGrupo(_idGrupo);

                if (_grupoDeEstoque == null)
                    throw new Exception(string.Format("Grupo de estoque {0} não encontrado!", _idGrupo));

                // Unlike Unidade and Cultura, an existing repository on the loaded group is kept,
                // and this item's repositorio only fills it in when it is null.
                _grupoDeEstoque.Repositorio = _grupoDeEstoque.Repositorio ?? repositorio;

                return _grupoDeEstoque;
            }
        }

        public CulturaBO Cultura
        {
            get
            {
                if (_cultura != null)
                    return _cultura;

                // Without an id this returns null and caches nothing, so every read repeats this
                // check until an id is set.
                if (!_idCultura.HasValue)
                    return null;

                _cultura = repositorio.Culturas.Consulta(_idCultura.Value);

                // An id that the repository cannot resolve is an error rather than a null result.
                if (_cultura == null)
                    throw new Exception(string.Format("Cultura {0} não encontrada!", _idCultura.Value));

                _cultura.Repositorio = repositorio;

                return _cultura;
            }
        }

        public TipoDeEstoqueVO Tipo
        {
            get
            {
                // Resolved through TipoDeEstoqueVO.Tipo on every read with the current IdTipo.
                return TipoDeEstoqueVO.Tipo(IdTipo);
            }
        }

        public TipoSpedDeProdutoVO TipoSped
        {
            get
            {
                // Resolved on every read from CodigoSped, including when CodigoSped is null.
                return TipoSpedDeProdutoVO.Tipo(CodigoSped);
            }
        }

        public ServicoISSBO ServicoISS
        {
            get
            {
                if (_servicoISS != null)
                    return _servicoISS;

                // A null id means no service. CodigoGeneroSped relies on that null to fall through
                // to the NCM.
                if (!_idServicoISS.HasValue)
                    return null;

                _servicoISS = repositorio.ServicosISS.Consulta(_idServicoISS.Value);

                // Unlike the unit and group lookups, this message does not include the id that
                // failed.
                if (_servicoISS == null)
                    throw new Exception("Serviço ISS não encontrado!");

                _servicoISS.Repositorio = repositorio;

                return _servicoISS;
            }
        }

        public CategoriaDeRacaoBO CategoriaDeRacao
        {
            get
            {
                if (_categoriaDeRacao != null)
                    return _categoriaDeRacao;

                if (!_idCategoriaDeRacao.HasValue)
                    return null;

                _categoriaDeRacao = repositorio.CategoriasDeRacoes.ConsultaCategoria(_idCategoriaDeRacao.Value);

                if (_categoriaDeRacao == null)
                    throw new Exception("Categoria de ração não encontrada!");

                // Keeps a repository the category already carries, as GrupoDeEstoque does.
                _categoriaDeRacao.Repositorio = _categoriaDeRacao.Repositorio ?? repositorio;

                return _categoriaDeRacao;
            }
        }

        /// <summary>
        /// The ISS service is checked first. If IdServicoISS is set and the service is found, the
        /// result is "00" whatever the NCM is. If no service is set and CodigoNcm is null, the
        /// result is an empty string. Otherwise it is the two-character prefix that Left(2) takes
        /// from the NCM. Reading this property can therefore trigger the ServicoISS repository
        /// lookup, and it throws when the id is set but not found.
        /// </summary>
        public string CodigoGeneroSped
        {
            get
            {
                if (ServicoISS != null)
                    return "00";

                if (CodigoNcm == null)
                    return string.Empty;

                return CodigoNcm.Left(2);
            }
        }

        public bool IsMedicamento
        {
            get
            {
                // Compares only the stored id with the veterinary-medicine entry, so no repository
                // access is needed.
                return IdTipo == TipoDeEstoqueVO.MedicamentoVeterinario.Id;
            }
        }

        /// <summary>
        /// Caches for the lazy getters above. Each is cleared by the setter of the matching id, and
        /// while one is non-null its getter returns it without a query.
        /// </summary>
        private UnidadeDeMedidaBO _unidade;
        private GrupoDeEstoqueBO _grupoDeEstoque;
        private CulturaBO _cultura;
        private ServicoISSBO _servicoISS;
        private CategoriaDeRacaoBO _categoriaDeRacao;

        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so the debugger shows the
        /// properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGrupo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _exigeRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _estoqueMinimo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deduzirDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenciaAlternativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoNcm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gtin;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _controlarEstoquePorLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemHabilitada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pesagemObrigatoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoReferenciaDescontoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origemMercadoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidadeDeMedidaTributavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoSped;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoExcecaoIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idServicoISS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _aliquotaIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cest;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idCategoriaDeRacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idClasseDeIngrediente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _custoUnitarioEstimado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoCombustivelBO _infoCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoInsumoBO _infoInsumo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GranjaConsumidoraBO> _granjasConsumidoras;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NutrientesBO _nutrientes;

        /// <summary>
        /// Fuel-specific data. Atualiza replaces it with a new instance, or null, on every call
        /// instead of editing it in place.
        /// </summary>
        public class InfoCombustivelBO : BasicBO
        {
            public string CodigoAnp
            {
                get { return _codigoAnp; }
                set { if (string.Equals(_codigoAnp, value, StringComparison.Ordinal)) return; _codigoAnp = value; NotifyChange(nameof(CodigoAnp)); }
            }

            public string NomeAnp
            {
                get { return _nomeAnp; }
                set { if (string.Equals(_nomeAnp, value, StringComparison.Ordinal)) return; _nomeAnp = value; NotifyChange(nameof(NomeAnp)); }
            }

            public decimal AliquotaIcmsAdRem
            {
                get { return _aliquotaIcmsAdRem; }
                // A non-nullable decimal, so an unset rate reads as 0.
                set { if (decimal.Equals(_aliquotaIcmsAdRem, value)) return; _aliquotaIcmsAdRem = value; NotifyChange(nameof(AliquotaIcmsAdRem)); }
            }

            public int? CodigoNuntec
            {
                get { return _codigoNuntec; }
                set { if (_codigoNuntec == value) return; _codigoNuntec = value; NotifyChange(nameof(CodigoNuntec)); }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _codigoAnp;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _nomeAnp;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _aliquotaIcmsAdRem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _codigoNuntec;
        }

        /// <summary>
        /// Container for the two input lists. The parent's Adiciona and Remove methods reach
        /// through it, so an item needs a non-null InfoInsumo with non-null lists before children
        /// can be added.
        /// </summary>
        public class InfoInsumoBO : BasicBO
        {
            public List<PrincipioAtivoBO> PrincipiosAtivos
            {
                get { return _principiosAtivos; }
                // Replacing the list notifies, but Add or Remove on it does not.
                set { if (Equals(_principiosAtivos, value)) return; _principiosAtivos = value; NotifyChange(nameof(PrincipiosAtivos)); }
            }

            public List<IndicacaoDeUsoBO> IndicacoesDeUso
            {
                get { return _indicacoesDeUso; }
                set { if (Equals(_indicacoesDeUso, value)) return; _indicacoesDeUso = value; NotifyChange(nameof(IndicacoesDeUso)); }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<PrincipioAtivoBO> _principiosAtivos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<IndicacaoDeUsoBO> _indicacoesDeUso;
        }

        /// <summary>
        /// One active ingredient linked to its parent through IdItemDeEstoque. That value is kept
        /// in step by ItemDeEstoqueChanged once AdicionaPrincipioAtivo has subscribed it.
        /// </summary>
        public class PrincipioAtivoBO : BasicBO
        {
            public int IdItemDeEstoque
            {
                get { return _idItemDeEstoque; }
                set { if (_idItemDeEstoque == value) return; _idItemDeEstoque = value; NotifyChange(nameof(IdItemDeEstoque)); }
            }

            public string Nome
            {
                get { return _nome; }
                set { if (string.Equals(_nome, value, StringComparison.Ordinal)) return; _nome = value; NotifyChange(nameof(Nome)); }
            }

            public string Concentracao
            {
                get { return _concentracao; }
                set { if (string.Equals(_concentracao, value, StringComparison.Ordinal)) return; _concentracao = value; NotifyChange(nameof(Concentracao)); }
            }

            /// <summary>
            /// Subscribed to the parent's PropertyChanged, so the sender must be an
            /// ItemDeEstoqueBO. When the parent announces Id, the new id is copied here. For
            /// example, a parent whose Id goes from 0 to 42 leaves this child with IdItemDeEstoque
            /// 42. When it announces Repositorio, the repository is copied. Any other property name
            /// is ignored.
            /// </summary>
            public void ItemDeEstoqueChanged(object sender, PropertyChangedEventArgs e) {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdItemDeEstoque = (sender as ItemDeEstoqueBO).Id;
                        break;
                    case nameof(Repositorio):
                        // Writes the inherited repositorio field directly, so whatever the
                        // Repositorio setter does on this child is bypassed.
                        repositorio = (sender as ItemDeEstoqueBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idItemDeEstoque;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _nome;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _concentracao;
        }

        /// <summary>
        /// One recommended use of an input on a crop, with an optional dose range and application
        /// limits. Both dose bounds are nullable and stored exactly as given.
        /// </summary>
        public class IndicacaoDeUsoBO : BasicBO
        {
            public int IdItemDeEstoque
            {
                get { return _idItemDeEstoque; }
                set { if (_idItemDeEstoque == value) return; _idItemDeEstoque = value; NotifyChange(nameof(IdItemDeEstoque)); }
            }

            public int IdCultura
            {
                get { return _idCultura; }
                set { if (_idCultura == value) return; _idCultura = value; NotifyChange(nameof(IdCultura)); }
            }

            public string NomeComumDoAlvoBiologico
            {
                get { return _nomeComumDoAlvoBiologico; }
                set { if (string.Equals(_nomeComumDoAlvoBiologico, value, StringComparison.Ordinal)) return; _nomeComumDoAlvoBiologico = value; NotifyChange(nameof(NomeComumDoAlvoBiologico)); }
            }

            public string NomeCientificoDoAlvoBiologico
            {
                get { return _nomeCientificoDoAlvoBiologico; }
                set { if (string.Equals(_nomeCientificoDoAlvoBiologico, value, StringComparison.Ordinal)) return; _nomeCientificoDoAlvoBiologico = value; NotifyChange(nameof(NomeCientificoDoAlvoBiologico)); }
            }

            public decimal? MenorDose
            {
                get { return _menorDose; }
                set { if (_menorDose == value) return; _menorDose = value; NotifyChange(nameof(MenorDose)); }
            }

            public decimal? MaiorDose
            {
                get { return _maiorDose; }
                set { if (_maiorDose == value) return; _maiorDose = value; NotifyChange(nameof(MaiorDose)); }
            }

            public int? UnidadeDeDosagem
            {
                get { return _unidadeDeDosagem; }
                set { if (_unidadeDeDosagem == value) return; _unidadeDeDosagem = value; NotifyChange(nameof(UnidadeDeDosagem)); }
            }

            public int? VolumeDeCalda
            {
                get { return _volumeDeCalda; }
                set { if (_volumeDeCalda == value) return; _volumeDeCalda = value; NotifyChange(nameof(VolumeDeCalda)); }
            }

            public int? MaximoDeAplicacoes
            {
                get { return _maximoDeAplicacoes; }
                set { if (_maximoDeAplicacoes == value) return; _maximoDeAplicacoes = value; NotifyChange(nameof(MaximoDeAplicacoes)); }
            }

            public int? IntervaloEntreAplicacoes
            {
                get { return _intervaloEntreAplicacoes; }
                set { if (_intervaloEntreAplicacoes == value) return; _intervaloEntreAplicacoes = value; NotifyChange(nameof(IntervaloEntreAplicacoes)); }
            }

            public int? Carencia
            {
                get { return _carencia; }
                set { if (_carencia == value) return; _carencia = value; NotifyChange(nameof(Carencia)); }
            }

            /// <summary>
            /// Same handler as in PrincipioAtivoBO. It copies the parent's Id and Repositorio when
            /// the parent announces them and requires the sender to be an ItemDeEstoqueBO.
            /// </summary>
            public void ItemDeEstoqueChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdItemDeEstoque = (sender as ItemDeEstoqueBO).Id;
                        break;
                    case nameof(Repositorio):
                        repositorio = (sender as ItemDeEstoqueBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idItemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idCultura;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _nomeComumDoAlvoBiologico;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _nomeCientificoDoAlvoBiologico;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _menorDose;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? _maiorDose;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _unidadeDeDosagem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _volumeDeCalda;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _maximoDeAplicacoes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _intervaloEntreAplicacoes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? _carencia;
        }

        /// <summary>
        /// Links the item to one farm by id. AdicionaGranjaConsumidora attaches it and subscribes
        /// its handler.
        /// </summary>
        public class GranjaConsumidoraBO : BasicBO
        {
            public int IdItemDeEstoque
            {
                get { return _idItemDeEstoque; }
                set { if (_idItemDeEstoque == value) return; _idItemDeEstoque = value; NotifyChange(nameof(IdItemDeEstoque)); }
            }

            public int IdGranja
            {
                get { return _idGranja; }
                set { if (_idGranja == value) return; _idGranja = value; NotifyChange(nameof(IdGranja)); }
            }

            /// <summary>
            /// Keeps IdItemDeEstoque and repositorio in step with the parent once subscribed.
            /// </summary>
            public void ItemDeEstoqueChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdItemDeEstoque = (sender as ItemDeEstoqueBO).Id;
                        break;
                    case nameof(Repositorio):
                        repositorio = (sender as ItemDeEstoqueBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idItemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idGranja;
        }

        /// <summary>
        /// Nutrient percentages for the item. Every Perc property is a non-nullable decimal
        /// defaulting to 0, so an absent value cannot be told apart from zero.
        /// </summary>
        public class NutrientesBO : BasicBO
        {
            public int IdItemDeEstoque
            {
                get { return _idItemDeEstoque; }
                set { if (_idItemDeEstoque == value) return; _idItemDeEstoque = value; NotifyChange(nameof(IdItemDeEstoque)); }
            }

            public decimal PercN
            {
                get { return _percN; }
                // As with the other decimal setters, values that differ only in scale, such as
                // 2.5m and 2.50m, count as equal and raise nothing.
                set { if (decimal.Equals(_percN, value)) return; _percN = value; NotifyChange(nameof(PercN)); }
            }

            public decimal PercP
            {
                get { return _percP; }
                set { if (decimal.Equals(_percP, value)) return; _percP = value; NotifyChange(nameof(PercP)); }
            }

            public decimal PercK
            {
                get { return _percK; }
                set { if (decimal.Equals(_percK, value)) return; _percK = value; NotifyChange(nameof(PercK)); }
            }

            public decimal PercCa
            {
                get { return _percCa; }
                set { if (decimal.Equals(_percCa, value)) return; _percCa = value; NotifyChange(nameof(PercCa)); }
            }

            public decimal PercMg
            {
                get { return _percMg; }
                set { if (decimal.Equals(_percMg, value)) return; _percMg = value; NotifyChange(nameof(PercMg)); }
            }

            public decimal PercS
            {
                get { return _percS; }
                set { if (decimal.Equals(_percS, value)) return; _percS = value; NotifyChange(nameof(PercS)); }
            }

            public decimal PercB
            {
                get { return _percB; }
                set { if (decimal.Equals(_percB, value)) return; _percB = value; NotifyChange(nameof(PercB)); }
            }

            public decimal PercZn
            {
                get { return _percZn; }
                set { if (decimal.Equals(_percZn, value)) return; _percZn = value; NotifyChange(nameof(PercZn)); }
            }

            public decimal PercFe
            {
                get { return _percFe; }
                set { if (decimal.Equals(_percFe, value)) return; _percFe = value; NotifyChange(nameof(PercFe)); }
            }

            public decimal PercCu
            {
                get { return _percCu; }
                set { if (decimal.Equals(_percCu, value)) return; _percCu = value; NotifyChange(nameof(PercCu)); }
            }

            public decimal PercMn
            {
                get { return _percMn; }
                set { if (decimal.Equals(_percMn, value)) return; _percMn = value; NotifyChange(nameof(PercMn)); }
            }

            public decimal PercMo
            {
                get { return _percMo; }
                set { if (decimal.Equals(_percMo, value)) return; _percMo = value; NotifyChange(nameof(PercMo)); }
            }

            public decimal PercCo
            {
                get { return _percCo; }
                set { if (decimal.Equals(_percCo, value)) return; _percCo = value; NotifyChange(nameof(PercCo)); }
            }

            public decimal PercMo1
            {
                get { return _percMo1; }
                set { if (decimal.Equals(_percMo1, value)) return; _percMo1 = value; NotifyChange(nameof(PercMo1)); }
            }

            public decimal PercC
            {
                get { return _percC; }
                set { if (decimal.Equals(_percC, value)) return; _percC = value; NotifyChange(nameof(PercC)); }
            }

            public decimal PercCn
            {
                get { return _percCn; }
                set { if (decimal.Equals(_percCn, value)) return; _percCn = value; NotifyChange(nameof(PercCn)); }
            }

            public decimal PercNa
            {
                get { return _percNa; }
                set { if (decimal.Equals(_percNa, value)) return; _percNa = value; NotifyChange(nameof(PercNa)); }
            }

            public decimal PercCOT
            {
                get { return _percCOT; }
                set { if (decimal.Equals(_percCOT, value)) return; _percCOT = value; NotifyChange(nameof(PercCOT)); }
            }

            public decimal PercP2O
            {
                get { return _percP2O; }
                set { if (decimal.Equals(_percP2O, value)) return; _percP2O = value; NotifyChange(nameof(PercP2O)); }
            }

            public decimal PercSi
            {
                get { return _percSi; }
                set { if (decimal.Equals(_percSi, value)) return; _percSi = value; NotifyChange(nameof(PercSi)); }
            }

            public decimal PercP2O5
            {
                get { return _percP2O5; }
                set { if (decimal.Equals(_percP2O5, value)) return; _percP2O5 = value; NotifyChange(nameof(PercP2O5)); }
            }

            public decimal PercEHT
            {
                get { return _percEHT; }
                set { if (decimal.Equals(_percEHT, value)) return; _percEHT = value; NotifyChange(nameof(PercEHT)); }
            }

            public decimal PercAh
            {
                get { return _percAh; }
                set { if (decimal.Equals(_percAh, value)) return; _percAh = value; NotifyChange(nameof(PercAh)); }
            }

            public decimal PercAf
            {
                get { return _percAf; }
                set { if (decimal.Equals(_percAf, value)) return; _percAf = value; NotifyChange(nameof(PercAf)); }
            }

            public decimal PercCaO
            {
                get { return _percCaO; }
                set { if (decimal.Equals(_percCaO, value)) return; _percCaO = value; NotifyChange(nameof(PercCaO)); }
            }

            public decimal PercK2O
            {
                get { return _percK2O; }
                set { if (decimal.Equals(_percK2O, value)) return; _percK2O = value; NotifyChange(nameof(PercK2O)); }
            }

            public decimal PercMa
            {
                get { return _percMa; }
                set { if (decimal.Equals(_percMa, value)) return; _percMa = value; NotifyChange(nameof(PercMa)); }
            }

            public decimal PercSO4
            {
                get { return _percSO4; }
                set { if (decimal.Equals(_percSO4, value)) return; _percSO4 = value; NotifyChange(nameof(PercSO4)); }
            }

            public decimal PercMgO
            {
                get { return _percMgO; }
                set { if (decimal.Equals(_percMgO, value)) return; _percMgO = value; NotifyChange(nameof(PercMgO)); }
            }

            public decimal PercIS
            {
                get { return _percIS; }
                set { if (decimal.Equals(_percIS, value)) return; _percIS = value; NotifyChange(nameof(PercIS)); }
            }

            /// <summary>
            /// Same Id and Repositorio forwarding as the other children, and it likewise requires
            /// the sender to be an ItemDeEstoqueBO.
            /// </summary>
            public void ItemDeEstoqueChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdItemDeEstoque = (sender as ItemDeEstoqueBO).Id;
                        break;
                    case nameof(Repositorio):
                        repositorio = (sender as ItemDeEstoqueBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _idItemDeEstoque;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percN;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percP;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percK;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCa;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMg;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percB;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percZn;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percFe;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCu;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMn;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMo1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percC;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCn;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percNa;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCOT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percP2O;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percSi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percP2O5;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percEHT;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percAh;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percAf;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percCaO;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percK2O;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMa;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percSO4;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percMgO;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _percIS;
        }

        /// <summary>
        /// Baseline values for the five tracked fiscal fields. The Is...Changed properties compare
        /// the current values against them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoNcmOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _gtinOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoExcecaoIpiOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cestOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origemMercadoriaOriginal;

        public string CodigoNcmOriginal
        {
            get { return _codigoNcmOriginal; }
            // Changing a baseline flips the matching flag just as changing the current value does,
            // so both sides announce the flag and IsChanged.
            set { if (string.Equals(_codigoNcmOriginal, value, StringComparison.Ordinal)) return; _codigoNcmOriginal = value; NotifyChange(nameof(IsCodigoNcmChanged), nameof(IsChanged), nameof(CodigoNcmOriginal)); }
        }

        public string GTINOriginal
        {
            get { return _gtinOriginal; }
            set { if (string.Equals(_gtinOriginal, value, StringComparison.Ordinal)) return; _gtinOriginal = value; NotifyChange(nameof(IsGtinChanged), nameof(IsChanged), nameof(GTINOriginal)); }
        }

        public string CodigoExcecaoIpiOriginal
        {
            get { return _codigoExcecaoIpiOriginal; }
            set { if (string.Equals(_codigoExcecaoIpiOriginal, value, StringComparison.Ordinal)) return; _codigoExcecaoIpiOriginal = value; NotifyChange(nameof(IsCodigoExcecaoIpiChanged), nameof(IsChanged), nameof(CodigoExcecaoIpiOriginal)); }
        }

        public string CestOriginal
        {
            get { return _cestOriginal; }
            set { if (string.Equals(_cestOriginal, value, StringComparison.Ordinal)) return; _cestOriginal = value; NotifyChange(nameof(IsCestChanged), nameof(IsChanged), nameof(CestOriginal)); }
        }

        public string OrigemMercadoriaOriginal
        {
            get { return _origemMercadoriaOriginal; }
            set { if (string.Equals(_origemMercadoriaOriginal, value, StringComparison.Ordinal)) return; _origemMercadoriaOriginal = value; NotifyChange(nameof(IsOrigemMercadoriaChanged), nameof(IsChanged), nameof(OrigemMercadoriaOriginal)); }
        }

        /// <summary>
        /// True when any of the five fiscal fields differs from its baseline. For example, with NCM
        /// and its original both set to the same code but GTIN null and GTINOriginal empty,
        /// IsGtinChanged is true and so IsChanged is true.
        /// </summary>
        public bool IsChanged
        {
            get { return IsCodigoNcmChanged || IsGtinChanged || IsCodigoExcecaoIpiChanged || IsCestChanged || IsOrigemMercadoriaChanged; }
        }

        public bool IsCodigoNcmChanged
        {
            // String != compares values ordinally, so differences in case or a null against an
            // empty string count as changes.
            get { return CodigoNcm != CodigoNcmOriginal; }
        }

        public bool IsGtinChanged
        {
            get { return GTIN != GTINOriginal; }
        }

        public bool IsCodigoExcecaoIpiChanged
        {
            get { return CodigoExcecaoIpi != CodigoExcecaoIpiOriginal; }
        }

        public bool IsCestChanged
        {
            get { return Cest != CestOriginal; }
        }

        public bool IsOrigemMercadoriaChanged
        {
            get { return OrigemMercadoria != OrigemMercadoriaOriginal; }
        }

        /// <summary>
        /// Builds a name-change record for the item. If the DTO carries the same name it returns
        /// null. Otherwise the record covers a period ending today and starting where the previous
        /// record ended, at the item's inclusion date, or at the first day of the current month.
        /// Nothing is saved here; the caller receives the unsaved object.
        /// </summary>
        public AlteracaoItemSpedBO DetectaAlteracaoSped(DTO.ItemDeEstoqueDTO itemDTO) {
            // Compares against the name still stored in this object. Called after Atualiza, the
            // names already match and the result is null.
            if (itemDTO.Nome == this.Nome)
                return null;

            // Default start is day 1 of the current month. For example, on the 17th of a month
            // this gives the 1st of that month at midnight.
            var dataInicio = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Every recorded change for this item is loaded with the newest DataAlteracao first.
            // The new period then begins at the DataFinal of that latest record.
            var listaAlt = repositorio.AlteracoesItensSped.ListaAlteracoes(this.Id).OrderByDescending(a => a.DataAlteracao).ToList();
            if (listaAlt.Any()) dataInicio = listaAlt.First().DataFinal;
            else
            {
                // With no earlier change, the date of the item's inclusion transaction is used,
                // with its time of day dropped by Date. If no such transaction exists, the month
                // start stays.
                var addProdSpedTran = repositorio.TransacoesRealizadas.Consulta("ITENS DE ESTOQUE", "INCLUSÃO", this.Id);
                if (addProdSpedTran != null)
                    dataInicio = addProdSpedTran.DataEHora.Date;
            }


            // The record ends today and keeps the current name, cut to 60 characters by Truncate,
            // as the previous description.
            var alterItemSpedBO = new AlteracaoItemSpedBO()
            {
                DataAlteracao = DateTime.Today,
                DataFinal = DateTime.Today,
                DataInicial = dataInicio,
                DescricaoAnterior = this.Nome.Truncate(60),
                IdItemDeEstoque = this.Id
            };

            return alterItemSpedBO;
        }

        /// <summary>
        /// Copies a DTO into this item. Scalars go through the setters, so only fields that
        /// actually differ raise notifications and clear their related caches. The nested parts are
        /// then rebuilt: fuel data is replaced, input lists are refilled, farms are cleared and
        /// re-added, and nutrients are updated in place.
        /// </summary>
        public void Atualiza(DTO.ItemDeEstoqueDTO itemDTO)
        {
            AliquotaIcms = itemDTO.AliquotaIcms;
            Aplicacao = itemDTO.Aplicacao;
            Ativo = itemDTO.Ativo;
            Cest = itemDTO.Cest;
            Codigo = itemDTO.Codigo;
            CodigoExcecaoIpi = itemDTO.CodigoExcecaoIpi;
            CodigoNcm = itemDTO.CodigoNcm;
            CodigoSped = itemDTO.CodigoSped;
            ControlarEstoquePorLote = itemDTO.ControlarEstoquePorLote;            
            DeduzirDescontos = itemDTO.DeduzirDescontos;
            ExigeRequisicao = itemDTO.ExigeRequisicao;
            EstoqueMinimo = itemDTO.EstoqueMinimo;
            GTIN = itemDTO.GTIN;
            // A DTO without a category yields null here, which makes CategoriaDeRacao return null
            // afterwards.
            IdCategoriaDeRacao = itemDTO.CategoriaDeRacao?.Id;
            IdClasseDeIngrediente = itemDTO.IdClasseDeIngrediente;
            IdCultura = itemDTO.IdCultura;
            IdGrupo = itemDTO.IdGrupo;
            IdServicoISS = itemDTO.IdServicoISS;
            IdTipo = itemDTO.IdTipo;
            IdUnidade = itemDTO.IdUnidade;
            IdUnidadeDeMedidaTributavel = itemDTO.IdUnidadeDeMedidaTributavel;            
            Nome = itemDTO.Nome;
            OrigemMercadoria = itemDTO.OrigemMercadoria;
            PesagemHabilitada = itemDTO.PesagemHabilitada;
            PesagemObrigatoria = itemDTO.PesagemObrigatoria;
            PrecoReferenciaDescontoFrete = itemDTO.PrecoReferenciaDescontoFrete;
            ReferenciaAlternativa = itemDTO.ReferenciaAlternativa;
            // TimeStamp is copied unchanged from the DTO.
            TimeStamp = itemDTO.TimeStamp;

            // A fresh InfoCombustivelBO is built from the DTO, or the property becomes null when
            // the DTO has no fuel data.
            InfoCombustivel = itemDTO.InfoCombustivel != null ? new InfoCombustivelBO
            {
                AliquotaIcmsAdRem = itemDTO.InfoCombustivel.AliquotaIcmsAdRem,
                CodigoAnp = itemDTO.InfoCombustivel.CodigoAnp,                
                CodigoNuntec = itemDTO.InfoCombustivel.CodigoNuntec,
                NomeAnp = itemDTO.InfoCombustivel.NomeAnp
            } : null;

            if (itemDTO.InfoInsumo == null)
                InfoInsumo = null;
            else
            {
                // New lists are created up front because AdicionaPrincipioAtivo and
                // AdicionaIndicacaoDeUso call Add on them without a null check.
                InfoInsumo = new InfoInsumoBO
                {
                    PrincipiosAtivos = new List<PrincipioAtivoBO>(),
                    IndicacoesDeUso = new List<IndicacaoDeUsoBO>()
                };

                RemovePrincipiosAtivos();
                if (itemDTO.InfoInsumo?.PrincipiosAtivos != null)
                    foreach (var principioAtivoDTO in itemDTO.InfoInsumo.PrincipiosAtivos)
                    {
                        // The IdItemDeEstoque taken from the DTO is overwritten by
                        // AdicionaPrincipioAtivo with this item's Id.
                        var principioAtivo = new PrincipioAtivoBO
                        {
                            Concentracao = principioAtivoDTO.Concentracao,
                            Id = principioAtivoDTO.Id,
                            IdItemDeEstoque = principioAtivoDTO.IdItemDeEstoque,
                            Nome = principioAtivoDTO.Nome
                        };
                        // Attaching here also hands over repositorio and subscribes the child to
                        // this item's changes.
                        AdicionaPrincipioAtivo(principioAtivo);
                    }

                RemoveIndicacoesDeUso();
                if (itemDTO.InfoInsumo?.IndicacoesDeUso != null)
                    foreach (var indicacaoDeUsoDTO in itemDTO.InfoInsumo.IndicacoesDeUso)
                    {
                        // As with active ingredients, IdItemDeEstoque from the DTO is replaced
                        // with this item's Id once the entry is attached.
                        var indicacaoDeUso = new IndicacaoDeUsoBO
                        {
                            Carencia = indicacaoDeUsoDTO.Carencia,
                            Id = indicacaoDeUsoDTO.Id,
                            IdCultura = indicacaoDeUsoDTO.IdCultura,
                            IdItemDeEstoque = indicacaoDeUsoDTO.IdItemDeEstoque,
                            IntervaloEntreAplicacoes = indicacaoDeUsoDTO.IntervaloEntreAplicacoes,
                            MaiorDose = indicacaoDeUsoDTO.MaiorDose,
                            MenorDose = indicacaoDeUsoDTO.MenorDose,
                            MaximoDeAplicacoes = indicacaoDeUsoDTO.MaximoDeAplicacoes,
                            NomeCientificoDoAlvoBiologico = indicacaoDeUsoDTO.NomeCientificoDoAlvoBiologico,
                            NomeComumDoAlvoBiologico = indicacaoDeUsoDTO.NomeComumDoAlvoBiologico,
                            UnidadeDeDosagem = indicacaoDeUsoDTO.UnidadeDeDosagem,
                            VolumeDeCalda = indicacaoDeUsoDTO.VolumeDeCalda
                        };
                        AdicionaIndicacaoDeUso(indicacaoDeUso);
                    }
            }

            // Every farm currently attached is unsubscribed and removed before the DTO's farms are
            // added. A null DTO list leaves the item with an empty list, or with none if it never
            // had one.
            RemoveGranjasConsumidoras();
            if (itemDTO.GranjasConsumidoras != null)
                foreach (var granjaConsumidoraDTO in itemDTO.GranjasConsumidoras)
                {
                    var granjaConsumidora = new GranjaConsumidoraBO
                    {
                        Id = granjaConsumidoraDTO.Id,
                        IdGranja = granjaConsumidoraDTO.IdGranja,
                        IdItemDeEstoque = granjaConsumidoraDTO.IdItemDeEstoque
                    };
                    AdicionaGranjaConsumidora(granjaConsumidora);
                }

            // A null in the DTO drops the nutrients. Otherwise the existing instance is reused, so
            // its setters announce only the percentages that change.
            if (itemDTO.Nutrientes == null)
                Nutrientes = null;
            else
            {
                if (Nutrientes == null)
                    Nutrientes = new NutrientesBO();

                // Id and IdItemDeEstoque are taken from the DTO here; nothing afterwards
                // overwrites them with this item's Id.
                Nutrientes.Id = itemDTO.Nutrientes.Id;
                Nutrientes.IdItemDeEstoque = itemDTO.Nutrientes.IdItemDeEstoque;
                Nutrientes.PercN = itemDTO.Nutrientes.PercN;
                Nutrientes.PercP = itemDTO.Nutrientes.PercP;
                Nutrientes.PercK = itemDTO.Nutrientes.PercK;
                Nutrientes.PercCa = itemDTO.Nutrientes.PercCa;
                Nutrientes.PercMg = itemDTO.Nutrientes.PercMg;
                Nutrientes.PercS = itemDTO.Nutrientes.PercS;
                Nutrientes.PercB = itemDTO.Nutrientes.PercB;
                Nutrientes.PercZn = itemDTO.Nutrientes.PercZn;
                Nutrientes.PercFe = itemDTO.Nutrientes.PercFe;
                Nutrientes.PercCu = itemDTO.Nutrientes.PercCu;
                Nutrientes.PercMn = itemDTO.Nutrientes.PercMn;
                Nutrientes.PercMo = itemDTO.Nutrientes.PercMo;
                Nutrientes.PercCo = itemDTO.Nutrientes.PercCo;
                Nutrientes.PercMo1 = itemDTO.Nutrientes.PercMo1;
                Nutrientes.PercC = itemDTO.Nutrientes.PercC;
                Nutrientes.PercCn = itemDTO.Nutrientes.PercCn;
                Nutrientes.PercNa = itemDTO.Nutrientes.PercNa;
                Nutrientes.PercCOT = itemDTO.Nutrientes.PercCOT;
                Nutrientes.PercP2O = itemDTO.Nutrientes.PercP2O;
                Nutrientes.PercSi = itemDTO.Nutrientes.PercSi;
                Nutrientes.PercP2O5 = itemDTO.Nutrientes.PercP2O5;
                Nutrientes.PercEHT = itemDTO.Nutrientes.PercEHT;
                Nutrientes.PercAh = itemDTO.Nutrientes.PercAh;
                Nutrientes.PercAf = itemDTO.Nutrientes.PercAf;
                Nutrientes.PercCaO = itemDTO.Nutrientes.PercCaO;
                Nutrientes.PercK2O = itemDTO.Nutrientes.PercK2O;
                Nutrientes.PercMa = itemDTO.Nutrientes.PercMa;
                Nutrientes.PercSO4 = itemDTO.Nutrientes.PercSO4;
                Nutrientes.PercMgO = itemDTO.Nutrientes.PercMgO;
                Nutrientes.PercIS = itemDTO.Nutrientes.PercIS;
            }
        }

        /// <summary>
        /// Requires InfoInsumo and its PrincipiosAtivos list to be non-null, otherwise the Add
        /// throws. The child receives this item's repositorio and Id and is subscribed to
        /// PropertyChanged. Adding the same object twice gives two list entries and two
        /// subscriptions.
        /// </summary>
        public void AdicionaPrincipioAtivo(PrincipioAtivoBO principioAtivo)
        {            
            InfoInsumo.PrincipiosAtivos.Add(principioAtivo);
            principioAtivo.Repositorio = repositorio;
            principioAtivo.IdItemDeEstoque = Id;
            PropertyChanged += principioAtivo.ItemDeEstoqueChanged;
        }

        /// <summary>
        /// Adds each element in order through AdicionaPrincipioAtivo. A null sequence throws when
        /// enumerated.
        /// </summary>
        public void AdicionaPrincipiosAtivos(IEnumerable<PrincipioAtivoBO> principiosAtivos)
        {
            foreach (var principioAtivo in principiosAtivos)
            {
                AdicionaPrincipioAtivo(principioAtivo);
            }
        }

        /// <summary>
        /// The handler is detached first, so the removed child stops following Id and Repositorio
        /// changes. List.Remove drops only the first matching entry and does nothing when it is
        /// absent.
        /// </summary>
        public void RemovePrincipioAtivo(PrincipioAtivoBO principioAtivo)
        {
            PropertyChanged -= principioAtivo.ItemDeEstoqueChanged;

            InfoInsumo.PrincipiosAtivos.Remove(principioAtivo);
        }

        /// <summary>
        /// Iterates over a copy because RemovePrincipioAtivo changes the list, and changing a List
        /// during its own enumeration throws InvalidOperationException.
        /// </summary>
        public void RemovePrincipiosAtivos()
        {
            if (InfoInsumo?.PrincipiosAtivos == null)
                return;

            var principiosAtivos = InfoInsumo.PrincipiosAtivos.ToList();
            foreach (var principioAtivo in principiosAtivos)
            {
                RemovePrincipioAtivo(principioAtivo);
            }
        }

        /// <summary>
        /// Has the same preconditions and effects as AdicionaPrincipioAtivo, but for
        /// IndicacoesDeUso.
        /// </summary>
        public void AdicionaIndicacaoDeUso(IndicacaoDeUsoBO indicacaoDeUso)
        {
            InfoInsumo.IndicacoesDeUso.Add(indicacaoDeUso);
            indicacaoDeUso.Repositorio = repositorio;
            indicacaoDeUso.IdItemDeEstoque = Id;
            PropertyChanged += indicacaoDeUso.ItemDeEstoqueChanged;
        }

        /// <summary>
        /// Adds each element through AdicionaIndicacaoDeUso; a null sequence throws when
        /// enumerated.
        /// </summary>
        public void AdicionaIndicacoesDeUso(IEnumerable<IndicacaoDeUsoBO> indicacoesDeUso)
        {
            foreach (var indicacaoDeUso in indicacoesDeUso)
            {
                AdicionaIndicacaoDeUso(indicacaoDeUso);
            }
        }

        /// <summary>
        /// Unsubscribes before removing; an entry that is not in the list is simply not found.
        /// </summary>
        public void RemoveIndicacaoDeUso(IndicacaoDeUsoBO indicacaoDeUso)
        {
            PropertyChanged -= indicacaoDeUso.ItemDeEstoqueChanged;

            InfoInsumo.IndicacoesDeUso.Remove(indicacaoDeUso);
        }

        /// <summary>
        /// Works on a snapshot for the same reason as RemovePrincipiosAtivos. It does nothing when
        /// there is no InfoInsumo or no list.
        /// </summary>
        public void RemoveIndicacoesDeUso()
        {
            if (InfoInsumo?.IndicacoesDeUso == null)
                return;

            var indicacoesDeUso = InfoInsumo.IndicacoesDeUso.ToList();
            foreach (var indicacaoDeUso in indicacoesDeUso)
            {
                RemoveIndicacaoDeUso(indicacaoDeUso);
            }
        }

        /// <summary>
        /// Unlike the input lists, the farm list is created on demand, so this works on an item
        /// that has none yet.
        /// </summary>
        public void AdicionaGranjaConsumidora(GranjaConsumidoraBO granjaConsumidora)
        {
            if (GranjasConsumidoras == null)
                GranjasConsumidoras = new List<GranjaConsumidoraBO>();

            GranjasConsumidoras.Add(granjaConsumidora);
            granjaConsumidora.Repositorio = repositorio;
            granjaConsumidora.IdItemDeEstoque = Id;
            PropertyChanged += granjaConsumidora.ItemDeEstoqueChanged;
        }

        /// <summary>
        /// Adds each farm through AdicionaGranjaConsumidora; a null sequence throws when
        /// enumerated.
        /// </summary>
        public void AdicionaGranjasConsumidoras(IEnumerable<GranjaConsumidoraBO> granjasConsumidoras)
        {
            foreach (var granjaConsumidora in granjasConsumidoras)
            {
                AdicionaGranjaConsumidora(granjaConsumidora);
            }
        }

        /// <summary>
        /// Detaching happens even when there is no list, so a farm subscribed earlier still stops
        /// receiving updates.
        /// </summary>
        public void RemoveGranjaConsumidora(GranjaConsumidoraBO granjaConsumidora)
        {
            PropertyChanged -= granjaConsumidora.ItemDeEstoqueChanged;

            if (GranjasConsumidoras == null)
                return;

            GranjasConsumidoras.Remove(granjaConsumidora);
        }

        /// <summary>
        /// Takes a snapshot before removing so the loop does not modify the list it is enumerating.
        /// The list object itself stays in place, emptied.
        /// </summary>
        public void RemoveGranjasConsumidoras()
        {
            if (GranjasConsumidoras == null)
                return;

            var granjasConsumidoras = GranjasConsumidoras.ToList();
            foreach (var granjaConsumidora in granjasConsumidoras)
            {
                RemoveGranjaConsumidora(granjaConsumidora);
            }
        }
    }
}
