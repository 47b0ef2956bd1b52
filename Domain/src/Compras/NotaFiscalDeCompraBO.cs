/*
 * Holds one purchase invoice record and the related records it loads on demand. Its settable
 * fields back properties that ignore writes of an equal value and otherwise raise change
 * notifications, often for dependent derived members as well. Each foreign-key setter also clears
 * the cached related object, so the matching getter queries `repositorio` again on its next read.
 * Most related objects are loaded once and then cached. When an id is set but no record is found,
 * the getter throws; an absent id returns null. Lists and the accounting-classification flattening
 * are built from this note's `Id` and its `Itens`.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Servicos;
using Domain.Vendas;
using Newtonsoft.Json;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO : BasicBO
    {
        #region Atributos persistidos no banco
        /// <summary>
        /// Foreign-key ids. Each nullable one pairs with a cached related object further down, and
        /// its property setter resets that cache when the id changes.
        /// </summary>
        private int? idEmpresa;
        private int? idInscricaoEstadual;
        /// <summary>
        /// Non-nullable, so zero stands for "no supplier". The `Fornecedor` getter returns null for
        /// zero instead of querying.
        /// </summary>
        private int idFornecedor;
        private int? idNotaDeDebito;
        private int? idUnidadeDeNegocio;
        private int? idPesagem;
        /// <summary>
        /// Also non-nullable, but `AnoAgricola` has no zero guard, so a value of zero is still sent
        /// to the repository.
        /// </summary>
        private int idAnoAgricola;
        private int? idRemetente;
        /// <summary>
        /// `DebuggerBrowsable(Never)` hides these backing fields from debugger variable windows, so
        /// only the public properties appear there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _dataDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _informacoesComplementares;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosProdutos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _naturezaDaOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglaDoEstadoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglaDoEstadoDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorImpostosARecuperar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tag1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDasRetencoesPersistidas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoPdf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idArquivoRse;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDocumentoFiscalIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _modalidadeFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dataDoPrimeiroVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idNotaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _situacaoDeCompraSemOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabilDTO _classificacaoContabilDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabilDTO _classificacaoContabilDoCredito;
        #endregion

        #region Atributos para carregar as composições
        /// <summary>
        /// Lazily loaded related objects. A null here means "not loaded yet"; the matching getter
        /// fills it on first read and the id setters put it back to null.
        /// </summary>
        private EmpresaBO empresa;
        private InscricaoEstadualBO inscricaoEstadual;
        private ClienteFornecedorBO fornecedor;
        private ClienteFornecedorBO remetente;
        private NotaDeDebitoBO notaDeDebito;
        private UnidadeDeNegocioBO unidadeDeNegocio;
        private AnoAgricolaBO anoAgricola;
        private PesagemBO pesagem;
        private LancamentoContabilBO lancamentoContabil;
        private LancamentoContabilBO lancamentoContabilDoFrete;
        /// <summary>
        /// Cached accounting rule, filled by `RegraDeContabilizacaoDORNEVO` on its first successful
        /// read and returned as is afterwards.
        /// </summary>
        private RegraDeContabilizacaoDeComprasJMKDTO regraDeContabilizacaoDORNEVO;
        private bool? isConsiderarIcmsARecuperar;
        private bool? isConsiderarIpiARecuperar;
        /// <summary>
        /// Null until first read. Once loaded, the cached list is returned unchanged on later
        /// reads, so rows added or removed elsewhere afterwards are not seen through this object.
        /// </summary>
        private List<IntegracaoDeNotaFiscalDeFornecedorBO> integracoes;
        private List<EntregaDeCompraBO> entregas;
        #endregion

        #region Propriedades persistidas no banco
        /// <summary>
        /// The setter skips everything when the value is equal. Otherwise it stores the id and
        /// drops the cached `empresa`. It announces `Empresa` before `IdEmpresa`, so a listener
        /// reading `Empresa` gets a fresh load for the new id.
        /// </summary>
        public int? IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                empresa = null;
                OnPropertyChanged(nameof(Empresa));
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        public int IdFornecedor
        {
            get { return idFornecedor; }
            set
            {
                if (idFornecedor == value) return;
                idFornecedor = value;
                fornecedor = null;
                OnPropertyChanged(nameof(Fornecedor));
                OnPropertyChanged(nameof(IdFornecedor));
            }
        }

        /// <summary>
        /// Drops the cached `notaDeDebito` so the next `NotaDeDebito` read reloads it. Only
        /// `IdNotaDeDebito` itself is announced here, not the related object.
        /// </summary>
        public int? IdNotaDeDebito
        {
            get { return idNotaDeDebito; }
            set
            {
                if (idNotaDeDebito == value) return;
                idNotaDeDebito = value;
                notaDeDebito = null;
                OnPropertyChanged(nameof(IdNotaDeDebito));
            }
        }

        /// <summary>
        /// Same as above: the cache is cleared but only `IdUnidadeDeNegocio` is announced.
        /// </summary>
        public int? IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                if (idUnidadeDeNegocio == value) return;
                idUnidadeDeNegocio = value;
                unidadeDeNegocio = null;
                OnPropertyChanged(nameof(IdUnidadeDeNegocio));
            }
        }

        /// <summary>
        /// Clears the cached `pesagem` and announces both the related object and the id. With
        /// `int?`, assigning null over a value counts as a change.
        /// </summary>
        public int? IdPesagem
        {
            get { return idPesagem; }
            set
            {
                if (idPesagem == value) return;
                idPesagem = value;
                pesagem = null;
                OnPropertyChanged(nameof(Pesagem));
                OnPropertyChanged(nameof(IdPesagem));
            }
        }

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value) return;
                idAnoAgricola = value;
                anoAgricola = null;
                OnPropertyChanged(nameof(AnoAgricola));
                OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        /// <summary>
        /// `TipoDeEntrada` and the listed flags and values are all read through this id. The setter
        /// therefore re-announces each of them, so bound views refresh every derived member at
        /// once, with the id itself announced last.
        /// </summary>
        public int IdTipoDeEntrada
        {
            get { return _idTipoDeEntrada; }
            set
            {
                if (_idTipoDeEntrada == value) return;
                _idTipoDeEntrada = value;
                OnPropertyChanged(nameof(TipoDeEntrada));
                OnPropertyChanged(nameof(ValorReembolsavel));
                OnPropertyChanged(nameof(IsEntradaDeGestaoDeFrotas));
                OnPropertyChanged(nameof(IsDeveGerarDispensaAutomaticaDeContasAPagar));
                OnPropertyChanged(nameof(IsDevolucaoDeVenda));
                OnPropertyChanged(nameof(IsRemessaOuTransferencia));
                OnPropertyChanged(nameof(IsCompra));
                OnPropertyChanged(nameof(IsFaturamentoAntecipado));
                OnPropertyChanged(nameof(IsDespesasReembolsaveis));
                OnPropertyChanged(nameof(IsAcobertamentoDeCF));
                OnPropertyChanged(nameof(IsOutrasEntradas));
                OnPropertyChanged(nameof(IsServicoRecorrente));
                OnPropertyChanged(nameof(IdTipoDeEntrada));
            }
        }

        public int? IdInscricaoEstadual
        {
            get { return idInscricaoEstadual; }
            set
            {
                if (idInscricaoEstadual == value) return;
                idInscricaoEstadual = value;
                inscricaoEstadual = null;
                OnPropertyChanged(nameof(InscricaoEstadual));
                OnPropertyChanged(nameof(IdInscricaoEstadual));
            }
        }

        /// <summary>
        /// `DateTime` equality compares ticks only, so the same instant with a different `Kind` is
        /// treated as unchanged and raises nothing.
        /// </summary>
        public DateTime DataDeEntrada
        {
            get { return _dataDeEntrada; }
            set
            {
                if (_dataDeEntrada == value) return;
                _dataDeEntrada = value;
                OnPropertyChanged(nameof(DataDeEntrada));
            }
        }

        public DateTime DataDeEmissao
        {
            get { return _dataDeEmissao; }
            set
            {
                if (_dataDeEmissao == value) return;
                _dataDeEmissao = value;
                OnPropertyChanged(nameof(DataDeEmissao));
            }
        }

        public DateTime? DataDeVencimento
        {
            get { return _dataDeVencimento; }
            set
            {
                if (_dataDeVencimento == value) return;
                _dataDeVencimento = value;
                OnPropertyChanged(nameof(DataDeVencimento));
            }
        }

        public int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
            set
            {
                if (_numeroNotaFiscal == value) return;
                _numeroNotaFiscal = value;
                OnPropertyChanged(nameof(NumeroNotaFiscal));
            }
        }

        /// <summary>
        /// The ordinal comparison is case-sensitive and treats two nulls as equal. Replacing null
        /// with an empty string therefore counts as a change and raises a notification.
        /// </summary>
        public string SerieNotaFiscal
        {
            get { return _serieNotaFiscal; }
            set
            {
                if (string.Equals(_serieNotaFiscal, value, StringComparison.Ordinal)) return;
                _serieNotaFiscal = value;
                OnPropertyChanged(nameof(SerieNotaFiscal));
            }
        }

        /// <summary>
        /// A new net value also re-announces `ValorReembolsavel` and `SaldoAIntegrar`, so displays
        /// of those read it again.
        /// </summary>
        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
            set
            {
                if (_valorLiquido == value) return;
                _valorLiquido = value;
                OnPropertyChanged(nameof(ValorReembolsavel));
                OnPropertyChanged(nameof(SaldoAIntegrar));
                OnPropertyChanged(nameof(ValorLiquido));
            }
        }

        public string Observacao
        {
            get { return _observacao; }
            set
            {
                if (string.Equals(_observacao, value, StringComparison.Ordinal)) return;
                _observacao = value;
                OnPropertyChanged(nameof(Observacao));
            }
        }

        /// <summary>
        /// Announces the sanitized variant `InformacoesComplementaresSemCaracteresDeControle` too,
        /// so views showing it are refreshed together with the raw text.
        /// </summary>
        public string InformacoesComplementares
        {
            get { return _informacoesComplementares; }
            set
            {
                if (string.Equals(_informacoesComplementares, value, StringComparison.Ordinal)) return;
                _informacoesComplementares = value;
                OnPropertyChanged(nameof(InformacoesComplementaresSemCaracteresDeControle));
                OnPropertyChanged(nameof(InformacoesComplementares));
            }
        }

        public decimal ValorTotalDosProdutos
        {
            get { return _valorTotalDosProdutos; }
            set
            {
                if (_valorTotalDosProdutos == value) return;
                _valorTotalDosProdutos = value;
                OnPropertyChanged(nameof(ValorTotalDosProdutos));
            }
        }

        public string ChaveDeAcesso
        {
            get { return _chaveDeAcesso; }
            set
            {
                if (string.Equals(_chaveDeAcesso, value, StringComparison.Ordinal)) return;
                _chaveDeAcesso = value;
                OnPropertyChanged(nameof(ChaveDeAcesso));
            }
        }

        public string NaturezaDaOperacao
        {
            get { return _naturezaDaOperacao; }
            set
            {
                if (string.Equals(_naturezaDaOperacao, value, StringComparison.Ordinal)) return;
                _naturezaDaOperacao = value;
                OnPropertyChanged(nameof(NaturezaDaOperacao));
            }
        }

        public string SiglaDoEstadoDeOrigem
        {
            get { return _siglaDoEstadoDeOrigem; }
            set
            {
                if (string.Equals(_siglaDoEstadoDeOrigem, value, StringComparison.Ordinal)) return;
                _siglaDoEstadoDeOrigem = value;
                OnPropertyChanged(nameof(SiglaDoEstadoDeOrigem));
            }
        }

        public string SiglaDoEstadoDeDestino
        {
            get { return _siglaDoEstadoDeDestino; }
            set
            {
                if (string.Equals(_siglaDoEstadoDeDestino, value, StringComparison.Ordinal)) return;
                _siglaDoEstadoDeDestino = value;
                OnPropertyChanged(nameof(SiglaDoEstadoDeDestino));
            }
        }

        public string TipoDeOperacao
        {
            get { return _tipoDeOperacao; }
            set
            {
                if (string.Equals(_tipoDeOperacao, value, StringComparison.Ordinal)) return;
                _tipoDeOperacao = value;
                OnPropertyChanged(nameof(TipoDeOperacao));
            }
        }

        public decimal ValorImpostosARecuperar
        {
            get { return _valorImpostosARecuperar; }
            set
            {
                if (_valorImpostosARecuperar == value) return;
                _valorImpostosARecuperar = value;
                OnPropertyChanged(nameof(ValorImpostosARecuperar));
            }
        }

        public decimal ValorDoDesconto
        {
            get { return _valorDoDesconto; }
            set
            {
                if (_valorDoDesconto == value) return;
                _valorDoDesconto = value;
                OnPropertyChanged(nameof(ValorDoDesconto));
            }
        }

        public string Tag1
        {
            get { return _tag1; }
            set
            {
                if (string.Equals(_tag1, value, StringComparison.Ordinal)) return;
                _tag1 = value;
                OnPropertyChanged(nameof(Tag1));
            }
        }

        public decimal ValorTotalDasRetencoesPersistidas
        {
            get { return _valorTotalDasRetencoesPersistidas; }
            set
            {
                if (_valorTotalDasRetencoesPersistidas == value) return;
                _valorTotalDasRetencoesPersistidas = value;
                OnPropertyChanged(nameof(ValorTotalDasRetencoesPersistidas));
            }
        }

        public int? IdArquivoPdf
        {
            get { return _idArquivoPdf; }
            set
            {
                if (_idArquivoPdf == value) return;
                _idArquivoPdf = value;
                OnPropertyChanged(nameof(IdArquivoPdf));
            }
        }

        public int? IdArquivoXml
        {
            get { return _idArquivoXml; }
            set
            {
                if (_idArquivoXml == value) return;
                _idArquivoXml = value;
                OnPropertyChanged(nameof(IdArquivoXml));
            }
        }

        public int? IdArquivoRSE
        {
            get { return _idArquivoRse; }
            set
            {
                if (_idArquivoRse == value) return;
                _idArquivoRse = value;
                OnPropertyChanged(nameof(IdArquivoRSE));
            }
        }

        /// <summary>
        /// A change of this code also re-announces `IsCfopDeEntradaObrigatorio`, so anything bound
        /// to that flag re-evaluates it.
        /// </summary>
        public string CodigoDocumentoFiscalIcms
        {
            get { return _codigoDocumentoFiscalIcms; }
            set
            {
                if (string.Equals(_codigoDocumentoFiscalIcms, value, StringComparison.Ordinal)) return;
                _codigoDocumentoFiscalIcms = value;
                OnPropertyChanged(nameof(IsCfopDeEntradaObrigatorio));
                OnPropertyChanged(nameof(CodigoDocumentoFiscalIcms));
            }
        }

        public int? ModalidadeFrete
        {
            get { return _modalidadeFrete; }
            set
            {
                if (_modalidadeFrete == value) return;
                _modalidadeFrete = value;
                OnPropertyChanged(nameof(ModalidadeFrete));
            }
        }

        /// <summary>
        /// Same pattern as the other foreign keys: drops the cached `remetente` and announces
        /// `Remetente` before `IdRemetente`.
        /// </summary>
        public int? IdRemetente
        {
            get { return idRemetente; }
            set
            {
                if (idRemetente == value) return;
                idRemetente = value;
                remetente = null;
                OnPropertyChanged(nameof(Remetente));
                OnPropertyChanged(nameof(IdRemetente));
            }
        }

        public DateTime? DataDoPrimeiroVencimento
        {
            get { return _dataDoPrimeiroVencimento; }
            set
            {
                if (_dataDoPrimeiroVencimento == value) return;
                _dataDoPrimeiroVencimento = value;
                OnPropertyChanged(nameof(DataDoPrimeiroVencimento));
            }
        }

        public int? IdNotaMae
        {
            get { return _idNotaMae; }
            set
            {
                if (_idNotaMae == value) return;
                _idNotaMae = value;
                OnPropertyChanged(nameof(IdNotaMae));
            }
        }

        public int? SituacaoDeCompraSemOrdem
        {
            get { return _situacaoDeCompraSemOrdem; }
            set
            {
                if (_situacaoDeCompraSemOrdem == value) return;
                _situacaoDeCompraSemOrdem = value;
                OnPropertyChanged(nameof(SituacaoDeCompraSemOrdem));
            }
        }
        #endregion

        #region Composições
        /// <summary>
        /// Not cached. Each read asks the system parameters for `VALIDA_NOTA_CONTRA_ORDEM` again,
        /// so a change to that parameter takes effect on the next access.
        /// </summary>
        public bool IsValidarNotaContraOrdemDeCompra
        {
            get { return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VALIDA_NOTA_CONTRA_ORDEM"); }
        }

        /// <summary>
        /// Lookup order: cached object first, then zero means none, then a repository query. A
        /// missing row throws. For example, `IdFornecedor` 0 returns null without a query, while an
        /// id with no matching supplier raises "Fornecedor não encontrado!".
        /// </summary>
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                if (fornecedor != null) return fornecedor;
                if (idFornecedor == 0) return null;
                fornecedor = repositorio.ClientesFornecedores.Consulta(IdFornecedor);
                if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
                // Keeps the repository the loaded supplier already carries and only fills it in
                // when it has none.
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                return fornecedor;
            }
        }

        /// <summary>
        /// Both null and zero count as "no company". This getter alone checks that `repositorio`
        /// exists before querying, throwing "Repositório indisponível" instead of a null reference
        /// error.
        /// </summary>
        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null) return empresa;
                if (!idEmpresa.HasValue || idEmpresa.Value == 0) return null;
                if (repositorio == null) throw new Exception("Repositório indisponível");
                empresa = repositorio.Empresas.ConsultaEmpresa(IdEmpresa.Value);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        /// <summary>
        /// There is no "absent id" shortcut, so every uncached read hits the repository. An unknown
        /// year, including id 0, throws "Ano não encontrado!". The loaded object's repository is
        /// always overwritten with this note's.
        /// </summary>
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null) return anoAgricola;
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);
                if (anoAgricola == null) throw new Exception("Ano não encontrado!");
                anoAgricola.Repositorio = repositorio;
                return anoAgricola;
            }
        }

        /// <summary>
        /// Null or zero returns null. Any other id must exist, or "Nota de débito não encontrada!"
        /// is thrown. The loaded note is given this note's repository unconditionally.
        /// </summary>
        public NotaDeDebitoBO NotaDeDebito
        {
            get
            {
                if (notaDeDebito != null) return notaDeDebito;
                if (!idNotaDeDebito.HasValue || idNotaDeDebito.Value == 0) return null;
                notaDeDebito = repositorio.NotasDeDebito.ConsultaNota(idNotaDeDebito.Value);
                if (notaDeDebito == null) throw new Exception("Nota de débito não encontrada!");
                notaDeDebito.Repositorio = repositorio;
                return notaDeDebito;
            }
        }

        /// <summary>
        /// Follows the same null/zero and not-found rules as the other lookups, but leaves the
        /// loaded unit's `Repositorio` untouched.
        /// </summary>
        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                if (!idUnidadeDeNegocio.HasValue || idUnidadeDeNegocio.Value == 0) return null;
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio.Value);
                if (unidadeDeNegocio == null) throw new Exception("Unidade de negócio não encontrada");
                return unidadeDeNegocio;
            }
        }

        /// <summary>
        /// Same null/zero rule and not-found exception. The weighing receives this note's
        /// repository after loading.
        /// </summary>
        public PesagemBO Pesagem
        {
            get
            {
                if (pesagem != null) return pesagem;
                if (!idPesagem.HasValue || idPesagem.Value == 0) return null;
                pesagem = repositorio.Pesagens.ConsultaPesagem(idPesagem.Value);
                if (pesagem == null) throw new Exception("Pesagem não encontrada");
                pesagem.Repositorio = repositorio;
                return pesagem;
            }
        }

        /// <summary>
        /// Looked up by the source name "NotaFiscalDeFornecedor" plus this note's `Id`, not by a
        /// stored foreign key. A missing entry returns null without an exception, and since null is
        /// not cached, each read repeats the query until an entry exists.
        /// </summary>
        public LancamentoContabilBO LancamentoContabil
        {
            get
            {
                if (lancamentoContabil != null) return lancamentoContabil;
                lancamentoContabil = repositorio.LancamentosContabeis.Consulta("NotaFiscalDeFornecedor", Id);
                if (lancamentoContabil != null)
                    lancamentoContabil.Repositorio = lancamentoContabil.Repositorio ?? repositorio;
                return lancamentoContabil;
            }
        }

        /// <summary>
        /// Same lookup as `LancamentoContabil`, keyed by "FreteDeCompra" and this note's `Id`. A
        /// null result is returned and queried again on the next read.
        /// </summary>
        public LancamentoContabilBO LancamentoContabilDoFrete
        {
            get
            {
                if (lancamentoContabilDoFrete != null) return lancamentoContabilDoFrete;
                lancamentoContabilDoFrete = repositorio.LancamentosContabeis.Consulta("FreteDeCompra", Id);
                if (lancamentoContabilDoFrete != null)
                    lancamentoContabilDoFrete.Repositorio = repositorio;
                return lancamentoContabilDoFrete;
            }
        }

        /// <summary>
        /// Computed on every read from `IdTipoDeEntrada`. That is why the id setter announces this
        /// property when the id changes.
        /// </summary>
        public TipoDeEntradaVO TipoDeEntrada
        {
            get { return TipoDeEntradaVO.Tipo(IdTipoDeEntrada); }
        }

        /// <summary>
        /// `is null` tests the reference directly, bypassing any overloaded equality operator on
        /// the DTO. The rule needs `IdClienteVinculado`: an unlinked note throws, and so does a
        /// client with no rule. Once found, the rule stays cached.
        /// </summary>
        public RegraDeContabilizacaoDeComprasJMKDTO RegraDeContabilizacaoDORNEVO
        {
            get
            {
                if (!(regraDeContabilizacaoDORNEVO is null)) return regraDeContabilizacaoDORNEVO;
                if (!IdClienteVinculado.HasValue) throw new Exception("Nota não vinculada a cliente!");
                regraDeContabilizacaoDORNEVO = repositorio.ParametrosDeIntegracaoFrotas.ConsultaRegraDeContabilizacaoDeCompras(IdClienteVinculado.Value);
                if (regraDeContabilizacaoDORNEVO is null) throw new Exception("Regra de contabilização não encontrada!");
                return regraDeContabilizacaoDORNEVO;
            }
        }

        /// <summary>
        /// Only a null id means "none". An id of zero is still queried and throws if no record has
        /// it, unlike `Empresa`, which treats zero as absent.
        /// </summary>
        public InscricaoEstadualBO InscricaoEstadual
        {
            get
            {
                if (inscricaoEstadual != null) return inscricaoEstadual;
                if (!idInscricaoEstadual.HasValue) return null;
                inscricaoEstadual = repositorio.InscricoesEstaduais.Consulta(idInscricaoEstadual.Value);
                if (inscricaoEstadual == null) throw new Exception("Inscrição estadual não encontrada!");
                inscricaoEstadual.Repositorio = repositorio;
                return inscricaoEstadual;
            }
        }

        /// <summary>
        /// `object.Equals` returns true for two nulls and otherwise defers to the DTO's own
        /// `Equals`. Assigning an equal classification therefore raises no notification.
        /// </summary>
        public ClassificacaoContabilDTO ClassificacaoContabilDoDesconto
        {
            get { return _classificacaoContabilDoDesconto; }
            set
            {
                if (Equals(_classificacaoContabilDoDesconto, value)) return;
                _classificacaoContabilDoDesconto = value;
                OnPropertyChanged(nameof(ClassificacaoContabilDoDesconto));
            }
        }

        public ClassificacaoContabilDTO ClassificacaoContabilDoCredito
        {
            get { return _classificacaoContabilDoCredito; }
            set
            {
                if (Equals(_classificacaoContabilDoCredito, value)) return;
                _classificacaoContabilDoCredito = value;
                OnPropertyChanged(nameof(ClassificacaoContabilDoCredito));
            }
        }

        /// <summary>
        /// Uses the same supplier lookup as `Fornecedor`, but only a null id means "none"; zero is
        /// queried. The loaded sender always gets this note's repository.
        /// </summary>
        public ClienteFornecedorBO Remetente
        {
            get
            {
                if (remetente != null) return remetente;
                if (!idRemetente.HasValue) return null;
                remetente = repositorio.ClientesFornecedores.Consulta(idRemetente.Value);
                if (remetente == null) throw new Exception("Remetente não encontrado!");
                remetente.Repositorio = repositorio;
                return remetente;
            }
        }

        /// <summary>
        /// Loaded by this note's `Id` and passed to `repositorio.Associa` before caching. An empty
        /// list is cached too, so it is not queried again.
        /// </summary>
        public List<IntegracaoDeNotaFiscalDeFornecedorBO> Integracoes
        {
            get
            {
                if (integracoes != null) return integracoes;
                integracoes = repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ListaIntegracoesDaNota(Id);
                repositorio.Associa(integracoes);
                return integracoes;
            }
        }

        /// <summary>
        /// Same loading and caching rule as `Integracoes`, using the deliveries linked to this
        /// note's `Id`.
        /// </summary>
        public List<EntregaDeCompraBO> Entregas
        {
            get
            {
                if (entregas != null) return entregas;
                entregas = repositorio.EntregasDeCompras.ListaEntregasDeNotaFiscalDeCompra(Id);
                repositorio.Associa(entregas);
                return entregas;
            }
        }

        /// <summary>
        /// Flattens the classification lines of every note item into one new list, built afresh on
        /// each read and kept in item order. For example, two items, the first classified with 3
        /// lines and the second with no classification, yield 3 entries.
        /// </summary>
        public List<ClassificacaoContabilDTO.Item> ItensDaClassificacaoContabil
        {
            get
            {
                var itensDaClassificacao = new List<ClassificacaoContabilDTO.Item>();
                // A null `Itens` gives an empty list, so callers can always enumerate the result.
                if (Itens == null) return itensDaClassificacao;
                foreach (Item item in Itens)
                {
                    var classificacao = item.ClassificacaoContabil;
                    // Items with no classification, or a classification whose line list is null or
                    // empty, are skipped instead of throwing.
                    if (!(classificacao is null) && classificacao.Itens != null && classificacao.Itens.Any())
                        itensDaClassificacao.AddRange(classificacao.Itens);
                }
                return itensDaClassificacao;
            }
        }
        #endregion
    }
}
