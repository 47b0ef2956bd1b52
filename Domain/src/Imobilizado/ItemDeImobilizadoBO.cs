/*
 * Models one fixed-asset item as a set of properties that raise change notifications, and links it
 * to its components, which are items of the same type. Setters skip the notification when the
 * value does not change. Where a computed property depends on the changed value, the setter also
 * names that property. From the acquisition date and an instalment count, the item derives a
 * monthly CIAP schedule. It loads its accounting account and depreciation cost centre on first
 * read through the repository and caches them until their Ids change. Atualiza copies a DTO onto
 * the item and rebuilds its component list. Through the PropertyChanged subscription made when a
 * component is added, each component follows later changes to its parent's Id and repository.
 */
using Domain.ContabilidadeGerencial;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Imobilizado
{
    public class ItemDeImobilizadoBO : BasicBO
    {
        public int? IdItemPrincipal
        {
            get => _IdItemPrincipal;
            // Every setter in this class uses the same guard: an assignment equal to the current
            // value returns before OnPropertyChanged, so re-setting a value raises no event. A
            // change to IdItemPrincipal also names IsComponente, because that property is computed
            // from it.
            set
            {
                if (_IdItemPrincipal == value) return;
                _IdItemPrincipal = value;
                OnPropertyChanged(nameof(IsComponente), nameof(IdItemPrincipal));
            }
        }

        public int IdEmpresa
        {
            get { return _IdEmpresa; }
            set
            {
                if (_IdEmpresa == value) return;
                _IdEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        public int IdCategoria
        {
            get { return _IdCategoria; }
            set
            {
                if (_IdCategoria == value) return;
                _IdCategoria = value;
                OnPropertyChanged(nameof(IdCategoria));
            }
        }

        public string Codigo
        {
            get { return _Codigo; }
            set
            {
                // String comparison with == is by content, so assigning a different string
                // instance with the same text counts as no change.
                if (_Codigo == value) return;
                _Codigo = value;
                OnPropertyChanged(nameof(Codigo));
            }
        }

        public string CodigoDeFrota
        {
            get { return _CodigoDeFrota; }
            set
            {
                if (_CodigoDeFrota == value) return;
                _CodigoDeFrota = value;
                OnPropertyChanged(nameof(CodigoDeFrota));
            }
        }

        public string Descricao
        {
            get { return _Descricao; }
            set
            {
                if (_Descricao == value) return;
                _Descricao = value;
                OnPropertyChanged(nameof(Descricao));
            }
        }

        public string Marca
        {
            get { return _Marca; }
            set
            {
                if (_Marca == value) return;
                _Marca = value;
                OnPropertyChanged(nameof(Marca));
            }
        }

        public string Modelo
        {
            get { return _Modelo; }
            set
            {
                if (_Modelo == value) return;
                _Modelo = value;
                OnPropertyChanged(nameof(Modelo));
            }
        }

        public string NumeroDeSerie
        {
            get { return _NumeroDeSerie; }
            set
            {
                if (_NumeroDeSerie == value) return;
                _NumeroDeSerie = value;
                OnPropertyChanged(nameof(NumeroDeSerie));
            }
        }

        public string Chassi
        {
            get { return _Chassi; }
            set
            {
                if (_Chassi == value) return;
                _Chassi = value;
                OnPropertyChanged(nameof(Chassi));
            }
        }

        public int AnoDeFabricacao
        {
            get { return _AnoDeFabricacao; }
            set
            {
                if (_AnoDeFabricacao == value) return;
                _AnoDeFabricacao = value;
                OnPropertyChanged(nameof(AnoDeFabricacao));
            }
        }

        public DateTime DataDeAquisicao
        {
            get => _DataDeAquisicao;
            set
            {
                // All three CIAP properties are computed from the acquisition date, so they are
                // named here along with the date itself.
                if (_DataDeAquisicao == value) return;
                _DataDeAquisicao = value;
                OnPropertyChanged(
                    nameof(DataPrimeiraParcelaCiap),
                    nameof(DataUltimaParcelaCiap),
                    nameof(ParcelasCiap),
                    nameof(DataDeAquisicao));
            }
        }

        public DateTime? DataDaReforma
        {
            get => _DataDaReforma;
            set
            {
                if (_DataDaReforma == value) return;
                _DataDaReforma = value;
                OnPropertyChanged(nameof(DataDaReforma));
            }
        }

        public int IdContaContabil
        {
            get
            {
                // Backing field for the account loaded by ContaContabil; it is kept apart from the
                // cached object so the two can be reset independently.
                return idContaContabil;
            }
            set
            {
                if (idContaContabil == value)
                    return;

                idContaContabil = value;
                // The cached account is cleared before the notification is raised, so a handler
                // that reads ContaContabil while the notification runs loads the new account.
                contaContabil = null;
                OnPropertyChanged(
                    nameof(ContaContabil),
                    nameof(IdContaContabil));
            }
        }

        public int IdUnidadeDeMedida
        {
            get { return _IdUnidadeDeMedida; }
            set
            {
                if (_IdUnidadeDeMedida == value) return;
                _IdUnidadeDeMedida = value;
                OnPropertyChanged(nameof(IdUnidadeDeMedida));
            }
        }

        public decimal Quantidade
        {
            get { return _Quantidade; }
            set
            {
                if (_Quantidade == value) return;
                _Quantidade = value;
                OnPropertyChanged(nameof(Quantidade));
            }
        }

        public string Localizacao
        {
            get { return _Localizacao; }
            set
            {
                if (_Localizacao == value) return;
                _Localizacao = value;
                OnPropertyChanged(nameof(Localizacao));
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get { return _IdUnidadeDeNegocio; }
            set
            {
                if (_IdUnidadeDeNegocio == value) return;
                _IdUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(IdUnidadeDeNegocio));
            }
        }

        public int? IdFazenda
        {
            get { return _IdFazenda; }
            set
            {
                if (_IdFazenda == value) return;
                _IdFazenda = value;
                OnPropertyChanged(nameof(IdFazenda));
            }
        }

        public decimal ValorDeAquisicao
        {
            get { return _ValorDeAquisicao; }
            set
            {
                if (_ValorDeAquisicao == value) return;
                _ValorDeAquisicao = value;
                OnPropertyChanged(nameof(ValorDeAquisicao));
            }
        }

        public decimal ValorAtual
        {
            get { return _ValorAtual; }
            set
            {
                if (_ValorAtual == value) return;
                _ValorAtual = value;
                OnPropertyChanged(nameof(ValorAtual));
            }
        }

        public bool Ativo
        {
            get { return _Ativo; }
            set
            {
                if (_Ativo == value) return;
                _Ativo = value;
                OnPropertyChanged(nameof(Ativo));
            }
        }

        public string Observacoes
        {
            get { return _Observacoes; }
            set
            {
                if (_Observacoes == value) return;
                _Observacoes = value;
                OnPropertyChanged(nameof(Observacoes));
            }
        }

        public bool ConsomeCombustivel
        {
            get { return _ConsomeCombustivel; }
            set
            {
                if (_ConsomeCombustivel == value) return;
                _ConsomeCombustivel = value;
                // IsPossuiHorimetroOdometro depends on both this flag and UnidadeDeTrabalho, so
                // each of the two setters names it.
                OnPropertyChanged(
                    nameof(IsPossuiHorimetroOdometro),
                    nameof(ConsomeCombustivel));
            }
        }

        public string UnidadeDeTrabalho
        {
            get { return _UnidadeDeTrabalho; }
            set
            {
                if (_UnidadeDeTrabalho == value) return;
                _UnidadeDeTrabalho = value;
                OnPropertyChanged(
                    nameof(IsPossuiHorimetroOdometro),
                    nameof(UnidadeDeTrabalho));
            }
        }

        public string TipoDeUso
        {
            get { return _TipoDeUso; }
            set
            {
                if (_TipoDeUso == value) return;
                _TipoDeUso = value;
                OnPropertyChanged(nameof(TipoDeUso));
            }
        }

        public int? Potencia
        {
            get { return _Potencia; }
            set
            {
                if (_Potencia == value) return;
                _Potencia = value;
                OnPropertyChanged(nameof(Potencia));
            }
        }

        public string Capacidade
        {
            get { return _Capacidade; }
            set
            {
                if (_Capacidade == value) return;
                _Capacidade = value;
                OnPropertyChanged(nameof(Capacidade));
            }
        }

        public string Cor
        {
            get { return _Cor; }
            set
            {
                if (_Cor == value) return;
                _Cor = value;
                OnPropertyChanged(nameof(Cor));
            }
        }

        public string Placa
        {
            get { return _Placa; }
            set
            {
                if (_Placa == value) return;
                _Placa = value;
                OnPropertyChanged(nameof(Placa));
            }
        }

        public string Renavam
        {
            get { return _Renavam; }
            set
            {
                if (_Renavam == value) return;
                _Renavam = value;
                OnPropertyChanged(nameof(Renavam));
            }
        }

        public string Adquirido
        {
            get { return _Adquirido; }
            set
            {
                if (_Adquirido == value) return;
                _Adquirido = value;
                OnPropertyChanged(nameof(Adquirido));
            }
        }

        public string CpfCnpj
        {
            get { return _CpfCnpj; }
            set
            {
                if (_CpfCnpj == value) return;
                _CpfCnpj = value;
                OnPropertyChanged(nameof(CpfCnpj));
            }
        }

        public decimal? ValorDeMercado
        {
            get { return _ValorDeMercado; }
            set
            {
                if (_ValorDeMercado == value) return;
                _ValorDeMercado = value;
                OnPropertyChanged(nameof(ValorDeMercado));
            }
        }

        public string FrequenciaDeDepreciacao
        {
            get => _FrequenciaDeDepreciacao;
            set
            {
                if (_FrequenciaDeDepreciacao == value) return;
                _FrequenciaDeDepreciacao = value;
                // IsDepreciacaoAnual is a plain comparison against this string, so any change to
                // it can flip that flag.
                OnPropertyChanged(
                    nameof(IsDepreciacaoAnual),
                    nameof(FrequenciaDeDepreciacao));
            }
        }

        public int? VidaUtil
        {
            get { return _VidaUtil; }
            set
            {
                if (_VidaUtil == value) return;
                _VidaUtil = value;
                OnPropertyChanged(nameof(VidaUtil));
            }
        }

        public decimal? TaxaDeValorResidual
        {
            get => _TaxaDeValorResidual;
            set
            {
                if (_TaxaDeValorResidual == value) return;
                _TaxaDeValorResidual = value;
                OnPropertyChanged(nameof(TaxaDeValorResidual));
            }
        }

        public int? IdContaContabilDepreciacao
        {
            get => _IdContaContabilDepreciacao;
            set
            {
                if (_IdContaContabilDepreciacao == value) return;
                _IdContaContabilDepreciacao = value;
                // Unlike IdCentroDeCustoDepreciacao, this Id has no cached object, so its setter
                // has nothing to clear.
                OnPropertyChanged(nameof(IdContaContabilDepreciacao));
            }
        }

        public int? IdCentroDeCustoDepreciacao
        {
            get
            {
                return idCentroDeCustoDepreciacao;
            }
            set
            {
                if (idCentroDeCustoDepreciacao == value)
                    return;

                idCentroDeCustoDepreciacao = value;
                // Same order as IdContaContabil: the cached cost centre is dropped before the
                // notification, so the next read of CentroDeCustoDepreciacao looks it up again by
                // the new Id.
                centroDeCustoDepreciacao = null;
                OnPropertyChanged(
                    nameof(CentroDeCustoDepreciacao),
                    nameof(IdCentroDeCustoDepreciacao));
            }
        }

        public string RelacaoDePosse
        {
            get => _RelacaoDePosse;
            set
            {
                if (_RelacaoDePosse == value) return;
                _RelacaoDePosse = value;
                OnPropertyChanged(nameof(RelacaoDePosse));
            }
        }

        public int? NumeroParcelasCiap
        {
            get => _NumeroParcelasCiap;
            set
            {
                if (_NumeroParcelasCiap == value) return;
                _NumeroParcelasCiap = value;
                // Setting the count to null makes all three CIAP properties return null, and any
                // other count changes the schedule, so all of them are named.
                OnPropertyChanged(
                    nameof(DataPrimeiraParcelaCiap),
                    nameof(DataUltimaParcelaCiap),
                    nameof(ParcelasCiap),
                    nameof(NumeroParcelasCiap));
            }
        }

        public int? IdInscricaoEstadual
        {
            get => _IdInscricaoEstadual;
            set
            {
                if (_IdInscricaoEstadual == value) return;
                _IdInscricaoEstadual = value;
                OnPropertyChanged(nameof(IdInscricaoEstadual));
            }
        }

        public string Funcao
        {
            get => _Funcao;
            set
            {
                if (_Funcao == value) return;
                _Funcao = value;
                OnPropertyChanged(nameof(Funcao));
            }
        }

        public int? IdItemDeNotaFiscalDeFornecedor
        {
            get => _IdItemDeNotaFiscalDeFornecedor;
            set
            {
                if (_IdItemDeNotaFiscalDeFornecedor == value) return;
                _IdItemDeNotaFiscalDeFornecedor = value;
                OnPropertyChanged(nameof(IdItemDeNotaFiscalDeFornecedor));
            }
        }

        public string DescricaoDetalhada
        {
            get => _DescricaoDetalhada;
            set
            {
                if (_DescricaoDetalhada == value) return;
                _DescricaoDetalhada = value;
                OnPropertyChanged(nameof(DescricaoDetalhada));
            }
        }

        public int? CodigoNuntec
        {
            get => _CodigoNuntec;
            set
            {
                if (_CodigoNuntec == value) return;
                _CodigoNuntec = value;
                OnPropertyChanged(nameof(CodigoNuntec));
            }
        }

        public string TipoDeContratacao
        {
            get => _TipoDeContratacao;
            set
            {
                if (_TipoDeContratacao == value) return;
                _TipoDeContratacao = value;
                OnPropertyChanged(nameof(TipoDeContratacao));
            }
        }

        public int? IdProprietario
        {
            get => _IdProprietario;
            set
            {
                if (_IdProprietario == value) return;
                _IdProprietario = value;
                OnPropertyChanged(nameof(IdProprietario));
            }
        }

        public DateTime? DataDeEntrada
        {
            get => _DataDeEntrada;
            set
            {
                if (_DataDeEntrada == value) return;
                _DataDeEntrada = value;
                OnPropertyChanged(nameof(DataDeEntrada));
            }
        }

        public int? NumeroNotaFiscalDeEntrada
        {
            get => _NumeroNotaFiscalDeEntrada;
            set
            {
                if (_NumeroNotaFiscalDeEntrada == value) return;
                _NumeroNotaFiscalDeEntrada = value;
                OnPropertyChanged(nameof(NumeroNotaFiscalDeEntrada));
            }
        }

        public string SerieNotaFiscalDeEntrada
        {
            get => _SerieNotaFiscalDeEntrada;
            set
            {
                if (_SerieNotaFiscalDeEntrada == value) return;
                _SerieNotaFiscalDeEntrada = value;
                OnPropertyChanged(nameof(SerieNotaFiscalDeEntrada));
            }
        }

        public DateTime? DataDeSaida
        {
            get => _DataDeSaida;
            set
            {
                if (_DataDeSaida == value) return;
                _DataDeSaida = value;
                OnPropertyChanged(nameof(DataDeSaida));
            }
        }

        public int? NumeroNotaFiscalDeSaida
        {
            get => _NumeroNotaFiscalDeSaida;
            set
            {
                if (_NumeroNotaFiscalDeSaida == value) return;
                _NumeroNotaFiscalDeSaida = value;
                OnPropertyChanged(nameof(NumeroNotaFiscalDeSaida));
            }
        }

        public string SerieNotaFiscalDeSaida
        {
            get => _SerieNotaFiscalDeSaida;
            set
            {
                if (_SerieNotaFiscalDeSaida == value) return;
                _SerieNotaFiscalDeSaida = value;
                OnPropertyChanged(nameof(SerieNotaFiscalDeSaida));
            }
        }

        /// <summary>
        /// True for any item with a parent Id, including Id 0, because only HasValue is tested.
        /// </summary>
        public bool IsComponente => IdItemPrincipal.HasValue;

        /// <summary>
        /// Both unit strings are matched exactly and with case, so "hora" or "KM" give false even
        /// when ConsomeCombustivel is true.
        /// </summary>
        public bool IsPossuiHorimetroOdometro => ConsomeCombustivel &&
            (UnidadeDeTrabalho == "Hora" || UnidadeDeTrabalho == "Km");

        /// <summary>
        /// Exact, case-sensitive match; a null frequency gives false.
        /// </summary>
        public bool IsDepreciacaoAnual => FrequenciaDeDepreciacao == "Anual";

        /// <summary>
        /// Takes the date UltimoDiaDoMes gives for the acquisition month and year, then adds one
        /// month. DateTime.AddMonths keeps the day when it fits and otherwise moves it to the
        /// month's last day: from 31 January it gives 28 or 29 February, but from 28 February it
        /// gives 28 March. Null when no instalment count is set, whatever the date.
        /// </summary>
        public DateTime? DataPrimeiraParcelaCiap =>
            NumeroParcelasCiap == null ? null :
            DataDeAquisicao.Month.UltimoDiaDoMes(DataDeAquisicao.Year)
                .AddMonths(1);

        public DateTime? DataUltimaParcelaCiap
        {
            get
            {
                if (NumeroParcelasCiap == null)
                    return null;

                // The count minus one is added to day 1 of the first instalment's month, so month
                // lengths cannot shift the day. For example, a first instalment in February with 3
                // instalments gives a month value of April, which is then passed to UltimoDiaDoMes.
                var primeiraParcela = new DateTime(
                    DataPrimeiraParcelaCiap.Value.Year,
                    DataPrimeiraParcelaCiap.Value.Month,
                    1);
                // With a count of 1 the offset is zero, so the last instalment falls in the same
                // month as the first.
                var ultimaParcela = primeiraParcela.AddMonths(
                    NumeroParcelasCiap.Value - 1);
                return (DateTime?)ultimaParcela.Month
                    .UltimoDiaDoMes(ultimaParcela.Year);
            }
        }

        /// <summary>
        /// A new list is built on every read, so changes made to the returned list are not kept by
        /// the item. Each entry pairs the instalment number, starting at 1, with its date.
        /// </summary>
        public List<Tuple<int, DateTime>> ParcelasCiap
        {
            get
            {
                if (NumeroParcelasCiap == null)
                    return null;
                var parcelas = new List<Tuple<int, DateTime>>();
                var dataParcela = DataPrimeiraParcelaCiap.Value;
                // A count of zero or below skips the loop and returns an empty list rather than
                // null.
                for (int i = 1; i <= NumeroParcelasCiap.Value; i++)
                {
                    var parcelaCiap = new Tuple<int, DateTime>(i, dataParcela);
                    parcelas.Add(parcelaCiap);
                    // Each date comes from the previous one, not from the first date, so once a
                    // short month shortens the day, later instalments keep that day. For example,
                    // 31 January, then 28 February, then 28 March.
                    dataParcela = dataParcela.AddMonths(1);
                }
                return parcelas;
            }
        }

        /// <summary>
        /// Loaded on the first read and then served from the contaContabil field until
        /// IdContaContabil changes and clears it.
        /// </summary>
        public ContaContabilBO ContaContabil
        {
            get
            {
                if (contaContabil != null) return contaContabil;
                contaContabil = repositorio.ContasContabeis.ConsultaConta(
                    idContaContabil);
                // A missing account is an error here rather than a null result, so every read with
                // an unknown Id throws.
                if (contaContabil == null)
                    throw new Exception("Conta contábil não encontrada!");
                // The loaded account gets this item's repository, so it can look up its own
                // related data.
                contaContabil.Repositorio = repositorio;
                return contaContabil;
            }
        }

        /// <summary>
        /// Cached in the same way as ContaContabil. The difference is that a missing Id returns
        /// null rather than throwing, because the Id is optional.
        /// </summary>
        public CentroDeCustoBO CentroDeCustoDepreciacao
        {
            get
            {
                if (centroDeCustoDepreciacao != null)
                    return centroDeCustoDepreciacao;

                // Checked before the repository, so an item with no cost centre can be read
                // without any repository set.
                if (!idCentroDeCustoDepreciacao.HasValue)
                    return null;

                if (repositorio == null)
                    throw new Exception(
                        "Falha ao acessar o repositório de centros de custos!");
                centroDeCustoDepreciacao = repositorio
                    .CentrosDeCustos
                    .Consulta(idCentroDeCustoDepreciacao.Value);
                // The repository is passed on to the loaded cost centre, in the same way as for
                // the account.
                centroDeCustoDepreciacao.Repositorio = repositorio;
                return centroDeCustoDepreciacao;
            }
        }

        public ItemDeImobilizadoBO()
        {
        }

        /// <summary>
        /// Only an unsaved component (Id 0) is pointed at this item; one already saved keeps the
        /// IdItemPrincipal it has. The component keeps its own repository if it has one and
        /// otherwise takes this item's. After the subscription, changes to this item's Id or
        /// Repository reach the component through ItemPrincipalChanged. Adding the same object
        /// twice lists it twice and subscribes it twice.
        /// </summary>
        public void AdicionaComponente(ItemDeImobilizadoBO componente)
        {
            if (componente.Id == 0)
                componente.IdItemPrincipal = Id;
            componente.Repositorio = componente.Repositorio ?? repositorio;
            // This subscription is what keeps an unsaved parent and its new components in step:
            // when the parent later gets its Id, each component's IdItemPrincipal follows.
            PropertyChanged += componente.ItemPrincipalChanged;
            Componentes.Add(componente);
        }

        /// <summary>
        /// Applies AdicionaComponente to each element in order, with the same rules for unsaved
        /// components and repositories.
        /// </summary>
        public void AdicionaComponentes(
            IEnumerable<ItemDeImobilizadoBO> componentes)
        {
            foreach (var componente in componentes)
                AdicionaComponente(componente);
        }

        /// <summary>
        /// Detaches the handler first, so a removed component no longer follows this item.
        /// List.Remove drops only the first match, so a component added twice needs two calls.
        /// </summary>
        public void RemoveComponente(ItemDeImobilizadoBO componente)
        {
            PropertyChanged -= componente.ItemPrincipalChanged;
            Componentes.Remove(componente);
        }

        public void RemoveComponentes()
        {
            // A copy is iterated because RemoveComponente changes Componentes; changing the list
            // while enumerating it directly would throw InvalidOperationException.
            var componentesAserRemovidos = Componentes.ToList();
            foreach (var componente in componentesAserRemovidos)
                RemoveComponente(componente);
        }

        /// <summary>
        /// The list reference cannot be replaced, but its contents can. Adding to it directly
        /// bypasses the subscription and repository handling in AdicionaComponente.
        /// </summary>
        public List<ItemDeImobilizadoBO> Componentes { get; } =
            new List<ItemDeImobilizadoBO>();

        /// <summary>
        /// Every field is assigned through its property, so each real change raises its
        /// notifications and clears the matching cache. Id is not copied; only TimeStamp comes over
        /// with the data fields. The component list is then rebuilt from the DTO, and each
        /// component applies this same method to its own components.
        /// </summary>
        public void Atualiza(ItemDeImobilizadoDTO itemDTO)
        {
            Adquirido = itemDTO.Adquirido;
            AnoDeFabricacao = itemDTO.AnoDeFabricacao;
            Ativo = itemDTO.Ativo;
            Capacidade = itemDTO.Capacidade;
            Chassi = itemDTO.Chassi;
            Codigo = itemDTO.Codigo;
            CodigoDeFrota = itemDTO.CodigoDeFrota;
            CodigoNuntec = itemDTO.CodigoNuntec;
            ConsomeCombustivel = itemDTO.ConsomeCombustivel;
            Cor = itemDTO.Cor;
            CpfCnpj = itemDTO.CpfCnpj;
            DataDaReforma = itemDTO.DataDaReforma;
            DataDeAquisicao = itemDTO.DataDeAquisicao;
            DataDeEntrada = itemDTO.DataDeEntrada;
            DataDeSaida = itemDTO.DataDeSaida;
            Descricao = itemDTO.Descricao;
            DescricaoDetalhada = itemDTO.DescricaoDetalhada;
            FrequenciaDeDepreciacao = itemDTO.FrequenciaDeDepreciacao;
            Funcao = itemDTO.Funcao;
            IdCategoria = itemDTO.IdCategoria;
            IdCentroDeCustoDepreciacao = itemDTO.IdCentroDeCustoDepreciacao;
            // Going through the property clears the cached ContaContabil if the account Id differs
            // from the current one.
            IdContaContabil = itemDTO.IdContaContabil;
            IdContaContabilDepreciacao = itemDTO.IdContaContabilDepreciacao;
            IdEmpresa = itemDTO.IdEmpresa;
            IdFazenda = itemDTO.IdFazenda;
            IdInscricaoEstadual = itemDTO.IdInscricaoEstadual;
            IdItemDeNotaFiscalDeFornecedor =
                itemDTO.IdItemDeNotaFiscalDeFornecedor;
            // The parent Id comes from the DTO first. AdicionaComponente may change it later only
            // on a component whose Id is still 0.
            IdItemPrincipal = itemDTO.IdItemPrincipal;
            IdProprietario = itemDTO.IdProprietario;
            IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
            IdUnidadeDeNegocio = itemDTO.IdUnidadeDeNegocio;
            Localizacao = itemDTO.Localizacao;
            Marca = itemDTO.Marca;
            Modelo = itemDTO.Modelo;
            NumeroDeSerie = itemDTO.NumeroDeSerie;
            NumeroNotaFiscalDeEntrada = itemDTO.NumeroNotaFiscalDeEntrada;
            NumeroNotaFiscalDeSaida = itemDTO.NumeroNotaFiscalDeSaida;
            NumeroParcelasCiap = itemDTO.NumeroParcelasCiap;
            Observacoes = itemDTO.Observacoes;
            Placa = itemDTO.Placa;
            Potencia = itemDTO.Potencia;
            Quantidade = itemDTO.Quantidade;
            RelacaoDePosse = itemDTO.RelacaoDePosse;
            Renavam = itemDTO.Renavam;
            SerieNotaFiscalDeEntrada = itemDTO.SerieNotaFiscalDeEntrada;
            SerieNotaFiscalDeSaida = itemDTO.SerieNotaFiscalDeSaida;
            TaxaDeValorResidual = itemDTO.TaxaDeValorResidual;
            // TimeStamp is copied along with the data fields; Id is left as it stands on this
            // object.
            TimeStamp = itemDTO.TimeStamp;
            TipoDeUso = itemDTO.TipoDeUso;
            TipoDeContratacao = itemDTO.TipoDeContratacao;
            UnidadeDeTrabalho = itemDTO.UnidadeDeTrabalho;
            ValorAtual = itemDTO.ValorAtual;
            ValorDeAquisicao = itemDTO.ValorDeAquisicao;
            ValorDeMercado = itemDTO.ValorDeMercado;
            VidaUtil = itemDTO.VidaUtil;

            // The existing components are indexed before RemoveComponentes empties the list. This
            // lets matching incoming components reuse the same objects instead of new ones.
            // Unsaved components (Id 0) are left out of the index, so they are never reused.
            var componentesExistentes = Componentes.Where(c => c.Id != 0).ToDictionary(c => c.Id);
            // Every component, existing or not, is detached and removed here, so a saved component
            // missing from the DTO is dropped from this item.
            RemoveComponentes();
            // A null list leaves the item with no components at all, the same as an empty list.
            if (itemDTO.Componentes == null)
                return;
            foreach (var componenteDTO in itemDTO.Componentes)
            {
                // A DTO with Id 0 never matches, because Id 0 was left out of the index, so it
                // always gets a new object.
                var componente = componentesExistentes.ContainsKey(
                    componenteDTO.Id) ?
                    componentesExistentes[componenteDTO.Id] :
                    new ItemDeImobilizadoBO();
                // A new object's Id stays 0, because Atualiza does not copy Id. AdicionaComponente
                // then overrides the DTO's IdItemPrincipal with this item's Id. A reused component
                // keeps the parent Id its DTO gave.
                componente.Atualiza(componenteDTO);
                // A new object has no repository yet, so here it takes this item's repository.
                AdicionaComponente(componente);
            }
        }

        /// <summary>
        /// Handler attached by AdicionaComponente to the parent's PropertyChanged; the sender is
        /// expected to be an ItemDeImobilizadoBO. Only the Id and Repositorio notifications are
        /// acted on; every other property change of the parent is ignored.
        /// </summary>
        public void ItemPrincipalChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Id):
                    // Keeps the parent link current when the parent gets or changes its Id, for
                    // example when it is saved after its components were added.
                    IdItemPrincipal = (sender as ItemDeImobilizadoBO).Id;
                    break;
                case nameof(Repositorio):
                    // Assigns the repositorio member directly, not the Repositorio property that
                    // AdicionaComponente uses.
                    repositorio = (sender as ItemDeImobilizadoBO).Repositorio;
                    break;
            }
        }

        /// <summary>
        /// Backing fields for the properties above; each is written only through its setter's
        /// equality guard, and read by the getter and by the computed properties.
        /// </summary>
        int? _IdItemPrincipal;
        int _IdEmpresa;
        int _IdCategoria;
        string _Codigo;
        string _CodigoDeFrota;
        string _Descricao;
        string _Marca;
        string _Modelo;
        string _NumeroDeSerie;
        string _Chassi;
        int _AnoDeFabricacao;
        DateTime _DataDeAquisicao;
        DateTime? _DataDaReforma;
        /// <summary>
        /// Named in lower case like idCentroDeCustoDepreciacao, the other Id whose setter also
        /// clears a cached object.
        /// </summary>
        int idContaContabil;
        int _IdUnidadeDeMedida;
        decimal _Quantidade;
        string _Localizacao;
        int? _IdUnidadeDeNegocio;
        int? _IdFazenda;
        decimal _ValorDeAquisicao;
        decimal _ValorAtual;
        bool _Ativo;
        string _Observacoes;
        bool _ConsomeCombustivel;
        string _UnidadeDeTrabalho;
        string _TipoDeUso;
        int? _Potencia;
        string _Capacidade;
        string _Cor;
        string _Placa;
        string _Renavam;
        string _Adquirido;
        string _CpfCnpj;
        decimal? _ValorDeMercado;
        string _FrequenciaDeDepreciacao;
        int? _VidaUtil;
        decimal? _TaxaDeValorResidual;
        int? _IdContaContabilDepreciacao;
        int? idCentroDeCustoDepreciacao;
        string _RelacaoDePosse;
        /// <summary>
        /// Null means no CIAP schedule: DataPrimeiraParcelaCiap, DataUltimaParcelaCiap and
        /// ParcelasCiap all return null.
        /// </summary>
        int? _NumeroParcelasCiap;
        int? _IdInscricaoEstadual;
        string _Funcao;
        int? _IdItemDeNotaFiscalDeFornecedor;
        string _DescricaoDetalhada;
        int? _CodigoNuntec;
        string _TipoDeContratacao;
        int? _IdProprietario;
        DateTime? _DataDeEntrada;
        int? _NumeroNotaFiscalDeEntrada;
        string _SerieNotaFiscalDeEntrada;
        DateTime? _DataDeSaida;
        int? _NumeroNotaFiscalDeSaida;
        string _SerieNotaFiscalDeSaida;
        /// <summary>
        /// Cache for ContaContabil; null means not loaded yet, and the IdContaContabil setter
        /// resets it.
        /// </summary>
        ContaContabilBO contaContabil;
        /// <summary>
        /// Cache for CentroDeCustoDepreciacao; the IdCentroDeCustoDepreciacao setter resets it to
        /// null so the next read looks it up again.
        /// </summary>
        CentroDeCustoBO centroDeCustoDepreciacao;
    }
}
