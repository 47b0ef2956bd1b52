/*
 * Models an invoice that bundles items drawn from several kinds of source document (sales notes,
 * grain loads, debit notes, service receipts), along with its discounts and its receivable
 * installments (duplicatas). Atualiza copies a FaturaDTO into the object and merges child rows by
 * key. It can then rebuild the installments and their business-unit and note-number links, spread
 * order-price differences over the installments, and check contract prices. Related records
 * (client, standard invoice, sales notes, debit notes, delivery confirmations, accounting entry)
 * are read lazily through repositorio and cached in private fields.
 * ContabilizaFaturaDeNotasFiscaisDeSaida turns an invoice of sales notes into a balanced
 * accounting entry. Items, discounts and installments subscribe to this object's PropertyChanged
 * as they are attached.
 */
using Constants.Enums;
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Graos;
using Domain.interfaces;
using Domain.Servicos;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Vendas
{
  public partial class FaturaBO : BasicBO, IEqualityComparer<FaturaBO>
  {
    private int idCliente;
    private int? idFaturaPadrao;
    /// <summary>
    /// Cache filled by the Cliente getter; the IdCliente setter sets it back to null so the next
    /// read reloads the client for the new id.
    /// </summary>
    private ClienteFornecedorBO cliente;
    /// <summary>
    /// Cache filled by the FaturaPadrao getter; the IdFaturaPadrao setter nulls it so a changed id
    /// forces a reload.
    /// </summary>
    private FaturaPadraoBO faturaPadrao;
    /// <summary>
    /// Filled by SetNFSaida the first time NotasFiscaisDeSaida is read while the invoice has at
    /// least one sales-note item.
    /// </summary>
    private List<NotaFiscalDeSaidaBO> notasFiscaisDeSaida;
    /// <summary>
    /// Filled on first read of ConfirmacoesDeEntrega from the sales-note ids current at that
    /// moment.
    /// </summary>
    private List<ConfirmacaoDeEntregaBO> confirmacoesDeEntrega;
    /// <summary>
    /// Filled on first read of NotasDeDebito when the invoice has debit-note items.
    /// </summary>
    private List<NotaDeDebitoBO> notasDeDebito;
    /// <summary>
    /// A null repository result is not kept, so each read of LancamentoContabil queries again until
    /// an entry exists.
    /// </summary>
    private LancamentoContabilBO lancamentoContabil;
    /// <summary>
    /// Backing fields for the change-tracked properties below: each setter returns early when the
    /// new value equals the stored one, so FoiAlterado only reports real changes.
    /// </summary>
    private int? __IdAnoAgricola;
    private int __IdEmpresa;
    private int? __IdImovelRural;
    private int? __IdUnidadeDeNegocio;
    private DateTime __DataDeEmissao;
    private decimal __ValorTotalBruto;
    private decimal __ValorLiquidoDosItens;
    private decimal __ValorTotalLiquido;
    private decimal __ValorDescontoComercial;
    private decimal __ValorDescontoCalculado;
    private decimal __BaseDeCalculoDosDescontos;
    private string __Observacoes;
    private string __TipoDeFatura;
    private decimal __ValorDoFrete;
    private decimal __ValorDevolucoes;

    public int? IdAnoAgricola { get => __IdAnoAgricola; set { if (__IdAnoAgricola == value) return; __IdAnoAgricola = value; FoiAlterado(JsonLabels.IdAnoAgricola); } }
    public int IdEmpresa { get => __IdEmpresa; set { if (__IdEmpresa == value) return; __IdEmpresa = value; FoiAlterado(JsonLabels.IdEmpresa); } }
    public int? IdImovelRural { get => __IdImovelRural; set { if (__IdImovelRural == value) return; __IdImovelRural = value; FoiAlterado(JsonLabels.IdImovelRural); } }
    public int? IdUnidadeDeNegocio { get => __IdUnidadeDeNegocio; set { if (__IdUnidadeDeNegocio == value) return; __IdUnidadeDeNegocio = value; FoiAlterado(JsonLabels.IdUnidadeDeNegocio); } }
    /// <summary>
    /// The list reference cannot be replaced. Attach items through AdicionaItem so each one
    /// receives IdFatura, the repository and the PropertyChanged subscription.
    /// </summary>
    public List<FaturaBO.Item> Itens { get; } = new List<FaturaBO.Item>();

    public int IdCliente
    {
      get { return idCliente; }
      // Reports both the Cliente and IdCliente labels and drops the cached client, so the Cliente
      // getter looks up the new id.
      set { if (idCliente == value) return; idCliente = value; FoiAlterado(JsonLabels.Cliente); FoiAlterado(JsonLabels.IdCliente); this.cliente = null; }
    }

    public int? IdFaturaPadrao
    {
      get { return this.idFaturaPadrao; }
      // Same pattern as IdCliente: both labels are reported and the cached standard invoice is
      // cleared.
      set { if (this.idFaturaPadrao == value) return; this.idFaturaPadrao = value; FoiAlterado(JsonLabels.FaturaPadrao); FoiAlterado(JsonLabels.IdFaturaPadrao); this.faturaPadrao = null; }
    }

    public DateTime DataDeEmissao { get => __DataDeEmissao; set { if (__DataDeEmissao == value) return; __DataDeEmissao = value; FoiAlterado(JsonLabels.DataDeEmissao); } }
    public decimal ValorTotalBruto { get => __ValorTotalBruto; set { if (__ValorTotalBruto == value) return; __ValorTotalBruto = value; FoiAlterado(JsonLabels.ValorTotalBruto); } }
    public decimal ValorLiquidoDosItens { get => __ValorLiquidoDosItens; set { if (__ValorLiquidoDosItens == value) return; __ValorLiquidoDosItens = value; FoiAlterado(JsonLabels.ValorLiquidoDosItens); } }
    public decimal ValorTotalLiquido { get => __ValorTotalLiquido; set { if (__ValorTotalLiquido == value) return; __ValorTotalLiquido = value; FoiAlterado(JsonLabels.ValorTotalLiquido); } }
    public decimal ValorDescontoComercial { get => __ValorDescontoComercial; set { if (__ValorDescontoComercial == value) return; __ValorDescontoComercial = value; FoiAlterado(JsonLabels.ValorDescontoComercial); } }
    public decimal ValorDescontoCalculado { get => __ValorDescontoCalculado; set { if (__ValorDescontoCalculado == value) return; __ValorDescontoCalculado = value; FoiAlterado(JsonLabels.ValorDescontoCalculado); } }
    public List<FaturaBO.Desconto> Descontos { get; } = new List<FaturaBO.Desconto>();
    /// <summary>
    /// The installment list; Atualiza and AtualizaDuplicatas clear it and rebuild it from a DTO.
    /// </summary>
    public List<FaturaBO.Duplicata> Duplicatas { get; } = new List<FaturaBO.Duplicata>();
    public decimal BaseDeCalculoDosDescontos { get => __BaseDeCalculoDosDescontos; set { if (__BaseDeCalculoDosDescontos == value) return; __BaseDeCalculoDosDescontos = value; FoiAlterado(JsonLabels.BaseDeCalculoDosDescontos); } }

    /// <summary>
    /// Also reports DescricaoDosProdutos as changed, because that derived text returns Observacoes
    /// whenever it is not blank.
    /// </summary>
    public string Observacoes { get => __Observacoes; set { if (__Observacoes == value) return; __Observacoes = value; FoiAlterado(JsonLabels.DescricaoDosProdutos); FoiAlterado(JsonLabels.Observacoes); } }

    public string TipoDeFatura { get => __TipoDeFatura; set { if (__TipoDeFatura == value) return; __TipoDeFatura = value; FoiAlterado(JsonLabels.TipoDeFatura); } }
    public decimal ValorDoFrete { get => __ValorDoFrete; set { if (__ValorDoFrete == value) return; __ValorDoFrete = value; FoiAlterado(JsonLabels.ValorDoFrete); } }
    public decimal ValorDevolucoes { get => __ValorDevolucoes; set { if (__ValorDevolucoes == value) return; __ValorDevolucoes = value; FoiAlterado(JsonLabels.ValorDevolucoes); } }

    public List<int> IdsNotasFiscais
    {
      // Recomputed from Itens on every read: distinct IdOrigem values of items whose TipoDeOrigem
      // is exactly the sales-note text. For example, items with origins 7, 7 and 9 give [7, 9].
      get { return Itens.Where((FaturaBO.Item i) => i.TipoDeOrigem == "NF DE SAÍDA").Select((FaturaBO.Item i) => i.IdOrigem).Distinct().ToList(); }
    }

    public List<int> IdsRomaneios
    {
      // Same as IdsNotasFiscais, but for items that come from grain loads.
      get { return Itens.Where((FaturaBO.Item i) => i.TipoDeOrigem == "CARGA DE GRÃOS").Select((FaturaBO.Item i) => i.IdOrigem).Distinct().ToList(); }
    }

    /// <summary>
    /// Stops at the first debit-note item; with no items, or a null list, the result is false.
    /// </summary>
    public bool ContemNotasDeDebito()
    {
      if (Itens == null)
        return false;
      foreach (FaturaBO.Item item in Itens)
      {
        if (item.TipoDeOrigem == "NOTA DE DÉBITO")
          return true;
      }
      return false;
    }

    public bool ContemRecibosDeServicos()
    {
      if (Itens == null)
        return false;
      foreach (FaturaBO.Item item in Itens)
      {
        if (item.TipoDeOrigem == "RECIBO DE SERVIÇOS")
          return true;
      }
      return false;
    }

    /// <summary>
    /// Builds the whole id list on each call just to test whether it is empty.
    /// </summary>
    public bool IsContemNotasFiscais => IdsNotasFiscais.Any();

    public bool IsContemRomaneios => IdsRomaneios.Any();

    public List<int> IdsNotasDeDebito()
    {
      // Has no Distinct, unlike IdsNotasFiscais, so two items from the same debit note yield that
      // id twice.
      return Itens != null ? Itens.Where(i => i.TipoDeOrigem == "NOTA DE DÉBITO").Select(i => i.IdOrigem).ToList() : new List<int>();
    }

        public string DescricaoDosProdutos {
            get {
                // Non-blank Observacoes wins. Otherwise the text is built by grouping note items
                // by specification; that returns null when there are no note items or the text
                // exceeds 150 characters, and then the grouping by stock item id is used.
                if (!string.IsNullOrWhiteSpace(Observacoes)) return Observacoes;
                return DescricaoDosProdutosNotasFiscais() ?? DescricaoDosProdutosItens();
            }
        }

    public decimal ValorTotalDasDuplicatas
    {
      get
      {
        try
        {
          // Any exception raised while summing the principals yields 0 instead of propagating.
          return this.Duplicatas.Select(d => d.ValorPrincipal).Sum();
        }
        catch
        {
          return 0M;
        }
      }
    }

    public List<int> IdsContasAReceber
    {
      get
      {
        // Installments with IdContaAReceber of zero or less are left out, so only those linked to
        // a receivable contribute ids.
        return this.Duplicatas.Where(d => d.IdContaAReceber > 0).Select(d => d.IdContaAReceber).ToList();
      }
    }

    public List<NotaDeDebitoBO> NotasDeDebito
    {
      get
      {
        // A cached list is returned even if Itens has changed since it was loaded.
        if (notasDeDebito != null)
          return notasDeDebito;
        // When there are no debit-note items, a fresh empty list is returned and not cached, so
        // later reads check Itens again.
        if (!ContemNotasDeDebito())
          return new List<NotaDeDebitoBO>();
        List<int> idsNotasDeDebito = Itens.Where(i => i.TipoDeOrigem == "NOTA DE DÉBITO").Select(i => i.IdOrigem).ToList();
        this.notasDeDebito = this.repositorio.NotasDeDebito.ListaNotas(idsNotasDeDebito);
        return notasDeDebito;
      }
    }

    /// <summary>
    /// If the cache is null, SetNFSaida loads and caches the notes. It returns null, and caches
    /// nothing, when the invoice has no sales-note items.
    /// </summary>
    public List<NotaFiscalDeSaidaBO> NotasFiscaisDeSaida => notasFiscaisDeSaida ?? SetNFSaida();

    public List<NotaFiscalDeSaidaBO.Item> ItensDasNotasFiscaisDeSaida
    {
      get
      {
        // Returns null rather than an empty list when there are no notes; both description
        // builders check for null and for empty.
        if (NotasFiscaisDeSaida == null || !NotasFiscaisDeSaida.Any())
          return null;
        List<NotaFiscalDeSaidaBO.Item> itemList = new List<NotaFiscalDeSaidaBO.Item>();
        // Flattens the items of every note, in note order.
        foreach (NotaFiscalDeSaidaBO notaFiscalDeSaida in NotasFiscaisDeSaida)
          itemList.AddRange(notaFiscalDeSaida.Itens);
        return itemList;
      }
    }

    public List<ConfirmacaoDeEntregaBO> ConfirmacoesDeEntrega
    {
      get
      {
        if (this.confirmacoesDeEntrega != null)
          return this.confirmacoesDeEntrega;
        // The result is cached even when empty, because only null triggers a reload.
        this.confirmacoesDeEntrega = this.repositorio.ConfirmacoesDeEntrega.ListaConfirmacoesDasNotas(this.IdsNotasFiscais);
        this.repositorio.Associa(this.confirmacoesDeEntrega);
        return confirmacoesDeEntrega;
      }
    }

    public ClienteFornecedorBO Cliente
    {
      get
      {
        if (this.cliente != null)
          return this.cliente;
        // Throws, quoting the id, rather than returning null when the client does not exist.
        this.cliente = this.repositorio.ClientesFornecedores.Consulta(this.idCliente);
        if (this.cliente == null)
          throw new Exception(string.Format("Cliente {0} não encontrado!", this.idCliente));
        // Keeps a repository the client already has and fills it in only when it is missing.
        this.cliente.Repositorio = this.cliente.Repositorio ?? this.repositorio;
        return cliente;
      }
    }

    public FaturaPadraoBO FaturaPadrao
    {
      get
      {
        if (this.faturaPadrao != null)
          return this.faturaPadrao;
        // With no standard-invoice id the getter returns null; a null lookup for a set id throws
        // instead.
        if (!this.idFaturaPadrao.HasValue)
          return null;
        this.faturaPadrao = this.repositorio.FaturasPadrao.Consulta(this.idFaturaPadrao.Value);
        if (this.faturaPadrao == null)
          throw new Exception(string.Format("Fatura padrão {0} não encontrada!", this.idFaturaPadrao.Value));
        // Unlike Cliente and LancamentoContabil, this overwrites any repository the standard
        // invoice already has.
        this.faturaPadrao.Repositorio = this.repositorio;
        return faturaPadrao;
      }
    }

    public LancamentoContabilBO LancamentoContabil
    {
      get
      {
        if (this.lancamentoContabil != null)
          return this.lancamentoContabil;
        // Looks up the entry by origin "Fatura" plus this invoice's Id, the same pair
        // ContabilizaFaturaDeNotasFiscaisDeSaida stamps on the entry it builds.
        this.lancamentoContabil = this.repositorio.LancamentosContabeis.Consulta("Fatura", this.Id);
        if (this.lancamentoContabil == null)
          return null;
        this.lancamentoContabil.Repositorio = this.lancamentoContabil.Repositorio ?? this.repositorio;
        return lancamentoContabil;
      }
    }

    /// <summary>
    /// Applies a DTO to this invoice. It resolves the crop year, copies the scalars, merges items
    /// and discounts by Id, and, when no installment change is attached, rebuilds the installments
    /// and their links. It then spreads order-price differences and, for "Vendas" invoices, checks
    /// fixed contract prices. Needs repositorio to be set.
    /// </summary>
    public void Atualiza(FaturaDTO faturaDTO, UsuarioDTO usuario)
    {
      IAnoAgricolaRepository anosAgricolas = this.repositorio.AnosAgricolas;
      int? idAnoAgricola = faturaDTO.IdAnoAgricola;
      // Looks up the requested crop year by id (0 when the DTO has none); if none is found, the
      // repository finds or creates one for the emission date.
      AnoAgricolaBO anoAgricola = anosAgricolas.ConsultaAno(idAnoAgricola.GetValueOrDefault()) ?? this.repositorio.AnosAgricolas.ConsultaOuCriaAno(faturaDTO.DataDeEmissao);
      // An Id of 0 marks a year that has not been saved: it is saved and committed at once so the
      // invoice gets a real id, and the cache is cleared so later lookups see it.
      if (anoAgricola.Id == 0)
      {
        this.repositorio.AnosAgricolas.SalvaAno(anoAgricola);
        this.repositorio.SubmitChanges();
        this.repositorio.AnosAgricolas.LimpaCache();
      }
      anoAgricola.Repositorio = anoAgricola.Repositorio ?? this.repositorio;
      // The scalars go through the change-tracked setters, so only the values that actually differ
      // raise FoiAlterado.
      this.BaseDeCalculoDosDescontos = faturaDTO.BaseDeCalculoDosDescontos;
      this.DataDeEmissao = faturaDTO.DataDeEmissao;
      this.Id = faturaDTO.Id;
      // Stores the resolved year's id, not the DTO value, so a missing or unknown year is replaced
      // by the one found or created above.
      this.IdAnoAgricola = new int?(anoAgricola.Id);
      this.IdCliente = faturaDTO.IdCliente;
      this.IdEmpresa = faturaDTO.IdEmpresa;
      this.IdFaturaPadrao = faturaDTO.IdFaturaPadrao;
      this.IdImovelRural = faturaDTO.IdImovelRural;
      this.IdUnidadeDeNegocio = faturaDTO.IdUnidadeDeNegocio;
      this.Observacoes = faturaDTO.Observacoes;
      this.TimeStamp = faturaDTO.TimeStamp;
      this.TipoDeFatura = faturaDTO.TipoDeFatura;
      this.ValorDescontoCalculado = faturaDTO.ValorDescontoCalculado;
      this.ValorDescontoComercial = faturaDTO.ValorDescontoComercial;
      this.ValorDevolucoes = faturaDTO.ValorDevolucoes;
      this.ValorDoFrete = faturaDTO.ValorDoFrete;
      this.ValorLiquidoDosItens = faturaDTO.ValorLiquidoDosItens;
      this.ValorTotalBruto = faturaDTO.ValorTotalBruto;
      this.ValorTotalLiquido = faturaDTO.ValorTotalLiquido;
      // Existing items are indexed by Id before the list is cleared. A DTO row with a known Id
      // updates the same object, an unknown Id creates a new Item, and items absent from the DTO
      // are dropped. ToDictionary throws if two current items share an Id.
      Dictionary<int, FaturaBO.Item> itensPorId = this.Itens.ToDictionary(i => i.Id);
      this.Itens.Clear();
      foreach (FaturaDTO.Item item in faturaDTO.Itens)
      {
        FaturaBO.Item itemDaFatura = itensPorId.ContainsKey(item.Id) ? itensPorId[item.Id] : new FaturaBO.Item();
        itemDaFatura.Especificacao = item.Especificacao;
        itemDaFatura.Id = item.Id;
        itemDaFatura.IdContrato = item.IdContrato;
        itemDaFatura.IdFatura = item.IdFatura;
        itemDaFatura.IdOrigem = item.IdOrigem;
        itemDaFatura.PrecoUnitario = item.PrecoUnitario;
        itemDaFatura.Quantidade = item.Quantidade;
        itemDaFatura.TipoDeOrigem = item.TipoDeOrigem;
        itemDaFatura.UnidadeDeMedida = item.UnidadeDeMedida;
        itemDaFatura.ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos;
        itemDaFatura.ValorDaBaseDeCalculoDasRetencoes = item.ValorDaBaseDeCalculoDasRetencoes;
        itemDaFatura.ValorBruto = item.ValorBruto;
        itemDaFatura.ValorLiquido = item.ValorLiquido;
        // AdicionaItem then overwrites IdFatura with this.Id and subscribes the item to
        // PropertyChanged again.
        AdicionaItem(itemDaFatura);
      }
      // Discounts are merged by Id in the same way as items, with the same duplicate-Id exception.
      Dictionary<int, FaturaBO.Desconto> descontosPorId = this.Descontos.ToDictionary(d => d.Id);
      this.Descontos.Clear();
      foreach (FaturaDTO.Desconto desconto in faturaDTO.Descontos)
      {
        FaturaBO.Desconto descontoDaFatura = descontosPorId.ContainsKey(desconto.Id) ? descontosPorId[desconto.Id] : new FaturaBO.Desconto();
        descontoDaFatura.Id = desconto.Id;
        descontoDaFatura.IdContaContabil = desconto.IdContaContabil;
        descontoDaFatura.IdFatura = desconto.IdFatura;
        descontoDaFatura.NomeDoDesconto = desconto.NomeDoDesconto;
        descontoDaFatura.Percentagem = desconto.Percentagem;
        descontoDaFatura.Valor = desconto.Valor;
        AdicionaDesconto(descontoDaFatura);
      }
      // Installments are rebuilt from the DTO only when no AlteracaoDeDuplicatas is attached;
      // otherwise the current list is kept as it is.
      if (faturaDTO.AlteracaoDeDuplicatas == null)
      {
        // Matched by IdContaAReceber rather than Id; ToDictionary throws if two current
        // installments share that value.
        Dictionary<int, FaturaBO.Duplicata> duplicatasPorIdContaAReceber = this.Duplicatas.ToDictionary(d => d.IdContaAReceber);
        this.Duplicatas.Clear();
        foreach (FaturaDTO.Duplicata duplicata in faturaDTO.Duplicatas)
        {
          FaturaBO.Duplicata duplicataDaFatura = duplicatasPorIdContaAReceber.ContainsKey(duplicata.IdContaAReceber) ? duplicatasPorIdContaAReceber[duplicata.IdContaAReceber] : new FaturaBO.Duplicata();
          // The time part of the due date is dropped.
          duplicataDaFatura.DataVencimento = duplicata.DataVencimento.Date;
          duplicataDaFatura.IdContaAReceber = duplicata.IdContaAReceber;
          duplicataDaFatura.IdFatura = duplicata.IdFatura;
          duplicataDaFatura.IdPrevisao = duplicata.IdPrevisao;
          duplicataDaFatura.IdUnidadeDeNegocio = duplicata.IdUnidadeDeNegocio;
          duplicataDaFatura.NFEntrada = duplicata.NFEntrada;
          duplicataDaFatura.NumeroDocumento = duplicata.NumeroDocumento;
          duplicataDaFatura.NumeroParcela = duplicata.NumeroParcela;
          // The DTO's Valor becomes the installment principal.
          duplicataDaFatura.ValorPrincipal = duplicata.Valor;
          duplicataDaFatura.ValorRecebido = duplicata.ValorRecebido;
          // Runs after Itens has been replaced, so each installment gets the description of the
          // new items, or Observacoes when it is set.
          duplicataDaFatura.Observacoes = this.DescricaoDosProdutos;
          // Installments are added directly rather than through AdicionaDuplicata, so their
          // Repositorio is not assigned here.
          this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(duplicataDaFatura.FaturaChanged);
          this.Duplicatas.Add(duplicataDaFatura);
        }
        if (this.IsContemNotasFiscais)
        {
          // A fresh repository load, separate from the cached NotasFiscaisDeSaida.
          List<NotaFiscalDeSaidaBO> notasFiscaisDeSaida = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
          // Any entry-type note aborts with an exception, and the fields and lists already changed
          // above stay changed on this object.
          if ((notasFiscaisDeSaida != null ? (notasFiscaisDeSaida.Any(n => n.TipoDeNotaFiscal == TipoDeNotaFiscalVO.Entrada.Id) ? 1 : 0) : 0) != 0)
            throw new Exception("Operação não permitida para notas fiscais de entrada!");
          // Picks the business unit: the invoice's own unit if set, otherwise the credit-coding
          // unit of the first item of the first note, otherwise none. For example, with no unit on
          // the invoice and that first item coded to unit 12, unit 12 is looked up.
          int? idUnidade = this.IdUnidadeDeNegocio;
          int? idUnidadeEncontrada;
          if (idUnidade.HasValue)
            idUnidadeEncontrada = idUnidade;
          else if (notasFiscaisDeSaida != null && notasFiscaisDeSaida.Any())
          {
            // First() throws if the first note has no items.
            idUnidade = notasFiscaisDeSaida.First().Itens.First().CodificacaoDoCredito?.IdUnidadeDeNegocio;
            idUnidadeEncontrada = idUnidade;
          }
          else
            idUnidadeEncontrada = new int?();
          idUnidade = idUnidadeEncontrada;
          UnidadeDeNegocioBO unidadeDeNegocio = !idUnidade.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidade.Value);
          // Each installment gets the found unit's IdUnidadeMae, or null when no unit was
          // resolved.
          this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
          this.vinculaDuplicatasANFsDeSaida(notasFiscaisDeSaida);
          // Entry-note numbers come from the delivery confirmations of these sales notes.
          List<ConfirmacaoDeEntregaBO> entregasConfirmacoes = this.IdsNotasFiscais.Any() ? this.repositorio.ConfirmacoesDeEntrega.ListaConfirmacoesDasNotas(this.IdsNotasFiscais) : null;
          this.vinculaDuplicatasANFsDeEntrada(entregasConfirmacoes);
        }
        // If the invoice has both notes and grain loads, this pass runs second. It always rewrites
        // the unit, and it overwrites the note numbers only when the loads carry them.
        if (this.IsContemRomaneios)
        {
          List<RomaneioBO> romaneios = this.repositorio.Romaneios.Lista(this.IdsRomaneios);
          int? idUnidadeDeNegocio = this.IdUnidadeDeNegocio;
          // For grain loads only the invoice's own unit is used; there is no fallback.
          UnidadeDeNegocioBO unidadeDeNegocio = !idUnidadeDeNegocio.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(this.IdUnidadeDeNegocio.Value);
          this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
          this.vinculaDuplicatasANFsDeSaida(romaneios);
          this.vinculaDuplicatasANFsDeEntrada(romaneios);
        }
      }
      // Runs whether or not the installments were rebuilt, but only with sales-note items, at
      // least one installment, and at least one note tied to an order (IdPedido).
      if (this.IsContemNotasFiscais && this.Duplicatas.Any() && this.NotasFiscaisDeSaida.Any(n => n.IdPedido.HasValue))
      {
        List<NotaFiscalDeSaidaBO> notasDePedidos = this.NotasFiscaisDeSaida.Where(n => n.IdPedido.HasValue).ToList();
        decimal valorDosPedidos = notasDePedidos.Sum(n => n.Pedido.ValorTotal);
        decimal valorDasNotas = notasDePedidos.Sum(n => n.ValorLiquido);
        // The order totals minus the notes' net values: a positive difference becomes surcharges
        // and a negative one becomes discounts. For example, orders 1,100 and notes 1,000 give
        // acrescimos 100 and descontos 0.
        decimal diferenca = valorDosPedidos - valorDasNotas;
        decimal acrescimos = diferenca > 0M ? diferenca : 0M;
        decimal descontos = diferenca < 0M ? -diferenca : 0M;
        // Surcharges and discounts already received on these receivables are subtracted, so only
        // the remainder is spread.
        List<RecebimentoDeTituloBO> recebimentos = this.IdsContasAReceber.Any() ? this.repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(this.IdsContasAReceber) : new List<RecebimentoDeTituloBO>();
        decimal acrescimosRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDeOutrosAcrescimos) : 0M;
        decimal descontosRecebidos = recebimentos.Any() ? recebimentos.Sum(r => r.ValorDosDescontos) : 0M;
        decimal acrescimosARatear = acrescimos - acrescimosRecebidos;
        decimal descontosARatear = descontos - descontosRecebidos;
        // The test uses the gross amounts, so a fully received difference still writes its zero or
        // negative remainder onto the installments.
        if (acrescimos > 0M || descontos > 0M)
        {
          foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
          {
            // Each installment takes a share weighted by its principal, rounded to cents. For
            // example, a remainder of 100 over principals 300 and 700 gives 30 and 70.
            decimal proporcao = duplicata.ValorPrincipal / this.ValorTotalDasDuplicatas;
            duplicata.ValorDosAcrescimosAReceber = Math.Round(acrescimosARatear * proporcao, 2);
            duplicata.ValorDosDescontosAAplicar = Math.Round(descontosARatear * proporcao, 2);
          }
          // The rounding leftover goes to the last installment so the shares add up exactly. For
          // example, 100 over three equal principals gives 33.33 each, and the last gets +0.01,
          // making 33.34.
          decimal sobraDosAcrescimos = acrescimosARatear - this.Duplicatas.Sum(d => d.ValorDosAcrescimosAReceber);
          decimal sobraDosDescontos = descontosARatear - this.Duplicatas.Sum(d => d.ValorDosDescontosAAplicar);
          this.Duplicatas.Last().ValorDosAcrescimosAReceber += sobraDosAcrescimos;
          this.Duplicatas.Last().ValorDosDescontosAAplicar += sobraDosDescontos;
        }
      }
      // The contract price check applies only when TipoDeFatura is exactly "Vendas"; any other
      // type ends the method here.
      if (!(this.TipoDeFatura == "Vendas"))
        return;
      // If a permission record exists for the user's profile and the functionality code given
      // here, price mismatches are accepted.
      PermissaoPorFuncionalidadeBO permissao = this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 879);
      foreach (FaturaBO.Item item in this.Itens.Where(i => i.IdContrato.HasValue))
      {
        // Only fixed-price contracts are checked. Prices per kg are compared at 4 decimals, so
        // 1.23456 and 1.23459 both round to 1.2346 and pass.
        if (item.ContratoDeVenda.Tipo != Constants.Constants.TipoDeContratoDeVendaDeGraos.PrecoFixo)
        {
        }
        else if (Math.Round(item.PrecoPorKg, 4) != Math.Round(item.ContratoDeVenda.PrecoPorKg, 4) && permissao == null)
          throw new Exception("O preço unitário informado difere do preço que consta no contrato!");
      }
    }

    /// <summary>
    /// Replaces the installments with the proposed ones, then re-links unit and note numbers as
    /// Atualiza does. It copies only the due date, parcel number and value, stamps IdFatura from
    /// this.Id, and does not spread order-price differences.
    /// </summary>
    public void AtualizaDuplicatas(AlteracaoDeDuplicatasDTO alteracao)
    {
      Dictionary<int, FaturaBO.Duplicata> duplicatasPorIdContaAReceber = this.Duplicatas.ToDictionary(d => d.IdContaAReceber);
      this.Duplicatas.Clear();
      foreach (AlteracaoDeDuplicatasDTO.DuplicataDTO duplicataDto in alteracao.DuplicatasPropostas)
      {
        // The proposed row's Id is treated as IdContaAReceber. A matched installment keeps its
        // other fields, such as ValorRecebido and NFEntrada, unless they are relinked below.
        FaturaBO.Duplicata duplicata = duplicatasPorIdContaAReceber.ContainsKey(duplicataDto.Id) ? duplicatasPorIdContaAReceber[duplicataDto.Id] : new FaturaBO.Duplicata();
        duplicata.DataVencimento = duplicataDto.DataVencimento.Date;
        duplicata.IdContaAReceber = duplicataDto.Id;
        duplicata.IdFatura = this.Id;
        duplicata.NumeroParcela = duplicataDto.NumeroParcela;
        duplicata.ValorPrincipal = duplicataDto.Valor;
        duplicata.Observacoes = this.DescricaoDosProdutos;
        this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(duplicata.FaturaChanged);
        this.Duplicatas.Add(duplicata);
      }
      // The same note check, unit resolution and number linking as in Atualiza, repeated for the
      // proposed installments.
      if (this.IsContemNotasFiscais)
      {
        List<NotaFiscalDeSaidaBO> notasFiscaisDeSaida = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
        if ((notasFiscaisDeSaida != null ? (notasFiscaisDeSaida.Any(n => n.TipoDeNotaFiscal == TipoDeNotaFiscalVO.Entrada.Id) ? 1 : 0) : 0) != 0)
          throw new Exception("Operação não permitida para notas fiscais de entrada!");
        int? idUnidade = this.IdUnidadeDeNegocio;
        int? idUnidadeEncontrada;
        if (idUnidade.HasValue)
          idUnidadeEncontrada = idUnidade;
        else if (notasFiscaisDeSaida != null && notasFiscaisDeSaida.Any())
        {
          idUnidade = notasFiscaisDeSaida.First().Itens.First().CodificacaoDoCredito?.IdUnidadeDeNegocio;
          idUnidadeEncontrada = idUnidade;
        }
        else
          idUnidadeEncontrada = new int?();
        idUnidade = idUnidadeEncontrada;
        UnidadeDeNegocioBO unidadeDeNegocio = !idUnidade.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidade.Value);
        this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
        this.vinculaDuplicatasANFsDeSaida(notasFiscaisDeSaida);
        List<ConfirmacaoDeEntregaBO> entregasConfirmacoes = this.IdsNotasFiscais.Any() ? this.repositorio.ConfirmacoesDeEntrega.ListaConfirmacoesDasNotas(this.IdsNotasFiscais) : null;
        this.vinculaDuplicatasANFsDeEntrada(entregasConfirmacoes);
      }
      // Without grain loads the method ends here; otherwise the load numbers and the invoice's own
      // unit are applied.
      if (!this.IsContemRomaneios)
        return;
      List<RomaneioBO> romaneios = this.repositorio.Romaneios.Lista(this.IdsRomaneios);
      int? idUnidadeDeNegocio = this.IdUnidadeDeNegocio;
      UnidadeDeNegocioBO unidadeDosRomaneios = !idUnidadeDeNegocio.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(this.IdUnidadeDeNegocio.Value);
      this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDosRomaneios);
      this.vinculaDuplicatasANFsDeSaida(romaneios);
      this.vinculaDuplicatasANFsDeEntrada(romaneios);
    }

    /// <summary>
    /// Builds, and returns without saving here, a double-entry posting for an invoice made of sales
    /// notes. Revenue is credited per note item, plus freight. The client is debited with the net
    /// total, along with the commercial discount, returns and each listed discount. The debits and
    /// credits are then adjusted, consolidated and validated.
    /// </summary>
    public LancamentoContabilBO ContabilizaFaturaDeNotasFiscaisDeSaida()
    {
      if (this.NotasFiscaisDeSaida == null || !this.NotasFiscaisDeSaida.Any())
        throw new Exception("Notas fiscais de saída não encontradas!");
      if (this.NotasFiscaisDeSaida.Count > this.Itens.Count)
        throw new Exception("A fatura deve conter apenas notas fiscais de saída!");
      Dictionary<int, NotaFiscalDeSaidaBO> notasPorId = this.NotasFiscaisDeSaida.ToDictionary(n => n.Id);
      LancamentoContabilBO lancamento = new LancamentoContabilBO()
      {
        DataReferencia = new DateTime?(this.DataDeEmissao),
        Historico = this.NomeHistoricoFatura()
      };
      int? idAnoAgricola = this.IdAnoAgricola;
      // Value throws if the invoice has no crop year; Atualiza fills it in.
      lancamento.IdAnoAgricola = idAnoAgricola.Value;
      lancamento.IdEmpresa = this.IdEmpresa;
      lancamento.IdOrigem = this.Id;
      lancamento.NumeroDocumento = string.Format("Fatura {0}", this.Id);
      lancamento.Origem = "Fatura";
      lancamento.Repositorio = this.repositorio;
      // The entry value, gross plus freight, is also the denominator for every discount share
      // below.
      lancamento.Valor = new decimal?(this.ValorTotalBruto + this.ValorDoFrete);
      foreach (FaturaBO.Item item in (IEnumerable<FaturaBO.Item>) this.Itens)
      {
        // Any item whose IdOrigem is not one of the loaded note ids aborts with that item's
        // specification in the message.
        if (!notasPorId.ContainsKey(item.IdOrigem))
          throw new Exception(item.Especificacao + " não encontrada");
        NotaFiscalDeSaidaBO notaFiscal = notasPorId[item.IdOrigem];
        foreach (NotaFiscalDeSaidaBO.Item itemDaNota in (IEnumerable<NotaFiscalDeSaidaBO.Item>) notaFiscal.Itens)
        {
          // Every note item needs a credit coding with a nonzero account and a business unit;
          // otherwise the exception names the note.
          if ((itemDaNota.CodificacaoDoCredito?.IdContaContabil ?? 0) == 0)
            throw new Exception("Conta de receita não informada para a nota " + notaFiscal.NumeroNotaFiscal + ".\nVerifique o campo \"Conta de Crédito\" no(s) item(ns) da nota.\nCaso indisponível, acesse a \"Natureza de Operação\", edite-a e marque \"Deve ser Contabilizada");
          idAnoAgricola = itemDaNota.CodificacaoDoCredito?.IdUnidadeDeNegocio;
          if (!idAnoAgricola.HasValue)
            throw new Exception("Unidade de negócio não informada para a nota " + notaFiscal.NumeroNotaFiscal + ". ");
          // The invoice item's net value is split across the note's items by their share of the
          // note's net value. For example, an item net of 900 and a note net of 1,000 with items
          // of 600 and 400 give credits of 540 and 360.
          decimal proporcao = itemDaNota.ValorLiquido / notaFiscal.ValorLiquido;
          LancamentoContabilBO.Partida partidaDaReceita = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = itemDaNota.CodificacaoDoCredito.IdContaContabil,
            IdImovelRural = itemDaNota.IdImovelRural,
            IdUnidadeDeNegocios = itemDaNota.CodificacaoDoCredito.IdUnidadeDeNegocio,
            ValorCredito = new decimal?(Math.Round(item.ValorLiquido * proporcao, 2))
          };
          lancamento.AdicionaPartida(partidaDaReceita);
        }
      }
      // Freight is credited to the standard invoice's freight account. It uses the property of the
      // first revenue credit and the standard invoice's freight unit, or the first credit's unit
      // when that is not set.
      if (this.ValorDoFrete != 0M)
      {
        int? idContaReceitaFrete = this.FaturaPadrao.IdContaReceitaFrete;
        if (!idContaReceitaFrete.HasValue)
          throw new Exception("Conta para crédito da receita com frete não informada na fatura-padrão!");
        LancamentoContabilBO.Partida partidaDoFrete = new LancamentoContabilBO.Partida();
        idContaReceitaFrete = this.FaturaPadrao.IdContaReceitaFrete;
        partidaDoFrete.IdContaContabil = idContaReceitaFrete.Value;
        partidaDoFrete.IdImovelRural = lancamento.Partidas.First().IdImovelRural;
        idContaReceitaFrete = this.FaturaPadrao.IdUnidadeDeNegocioFrete;
        partidaDoFrete.IdUnidadeDeNegocios = idContaReceitaFrete ?? lancamento.Partidas.First().IdUnidadeDeNegocios;
        partidaDoFrete.ValorCredito = new decimal?(this.ValorDoFrete);
        lancamento.AdicionaPartida(partidaDoFrete);
      }
      // Reading Cliente loads and caches the client, or throws if it is missing, which is why the
      // following lines can use the cliente field directly.
      int? idContaCliente = this.Cliente.IdContaCliente;
      if (!idContaCliente.HasValue)
        throw new Exception("Cliente sem vínculo com conta contábil!");
      LancamentoContabilBO.Partida partidaDoCliente = new LancamentoContabilBO.Partida();
      idContaCliente = this.cliente.IdContaCliente;
      partidaDoCliente.IdContaContabil = idContaCliente.Value;
      partidaDoCliente.IdClienteFornecedor = new int?(this.IdCliente);
      partidaDoCliente.ValorDebito = new decimal?(this.ValorTotalLiquido);
      lancamento.AdicionaPartida(partidaDoCliente);
      // Revenue credits are all credits except those on the freight account when there is freight;
      // the discount shares are computed over these only.
      List<LancamentoContabilBO.Partida> creditosDeReceita = lancamento.Creditos.Where(p => this.ValorDoFrete == 0M || p.IdContaContabil != this.FaturaPadrao.IdContaReceitaFrete).ToList();
      if (this.ValorDescontoComercial != 0M)
      {
        List<LancamentoContabilBO.Partida> debitos = new List<LancamentoContabilBO.Partida>();
        foreach (LancamentoContabilBO.Partida credito in creditosDeReceita)
        {
          LancamentoContabilBO.Partida debito = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = this.FaturaPadrao.IdContaDescontoComercial,
            IdImovelRural = credito.IdImovelRural,
            IdUnidadeDeNegocios = credito.IdUnidadeDeNegocios
          };
          decimal valorDoDesconto = this.ValorDescontoComercial;
          decimal valorDoCredito = credito.ValorCredito.Value;
          decimal valorDoLancamento = lancamento.Valor.Value;
          // The commercial discount is split by credit over entry value. For example, a discount
          // of 50, a credit of 540 and an entry value of 1,000 give 27.00. The resulting debits
          // and the discount total then go to AjustaDebitos.
          decimal valorDoDebito = Math.Round(valorDoDesconto * (valorDoCredito / valorDoLancamento), 2);
          debito.ValorDebito = new decimal?(valorDoDebito);
          lancamento.AdicionaPartida(debito);
          debitos.Add(debito);
        }
        lancamento.AjustaDebitos(debitos, this.ValorDescontoComercial);
      }
      if (this.ValorDevolucoes != 0M)
      {
        // Returns are debited to the account registered under this parameter key and tied to the
        // client; if no account is registered, the method aborts.
        ContaContabilBO contaParametrizada = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CREDITO_DEVOLUCOES_DE_VENDAS");
        if (contaParametrizada == null)
          throw new Exception("Conta contábil de crédito das devoluções de vendas não parametrizada!");
        lancamento.AdicionaPartida(new LancamentoContabilBO.Partida()
        {
          IdClienteFornecedor = new int?(this.idCliente),
          IdLancamento = lancamento.Id,
          IdContaContabil = contaParametrizada.Id,
          ValorDebito = new decimal?(this.ValorDevolucoes)
        });
      }
      // Each listed discount is spread over the revenue credits the same way, with its own
      // AjustaDebitos call for that discount's total.
      foreach (FaturaBO.Desconto desconto in this.Descontos)
      {
        List<LancamentoContabilBO.Partida> debitos = new List<LancamentoContabilBO.Partida>();
        foreach (LancamentoContabilBO.Partida credito in creditosDeReceita)
        {
          LancamentoContabilBO.Partida debito = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = desconto.IdContaContabil,
            IdImovelRural = credito.IdImovelRural,
            IdUnidadeDeNegocios = credito.IdUnidadeDeNegocios
          };
          decimal valorDoDesconto = desconto.Valor;
          decimal valorDoCredito = credito.ValorCredito.Value;
          decimal valorDoLancamento = lancamento.Valor.Value;
          decimal valorDoDebito = Math.Round(valorDoDesconto * (valorDoCredito / valorDoLancamento), 2);
          debito.ValorDebito = new decimal?(valorDoDebito);
          decimal? valorDebito = debito.ValorDebito;
          // Skips only a share that has a value equal to zero after rounding, so tiny credits add
          // no empty debit.
          if (!(valorDebito.GetValueOrDefault() == 0M & valorDebito.HasValue))
          {
            lancamento.AdicionaPartida(debito);
            debitos.Add(debito);
          }
        }
        lancamento.AjustaDebitos(debitos, desconto.Valor);
      }
      // The whole entry is then adjusted against its value, merged and validated; an exception
      // thrown by Valida propagates to the caller.
      lancamento.AjustaDebitos(lancamento.Valor.Value);
      lancamento.AjustaCreditos(lancamento.Valor.Value);
      lancamento.ConsolidaPartidas();
      lancamento.Valida();
      return lancamento;
    }

    /// <summary>
    /// Uses the invoice Id at call time. Adding the same item twice puts it in the list twice and
    /// subscribes it twice.
    /// </summary>
    public void AdicionaItem(FaturaBO.Item item)
    {
      this.Itens.Add(item);
      item.IdFatura = this.Id;
      item.Repositorio = this.repositorio;
      this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item.FaturaChanged);
    }

    public void AdicionaItens(IEnumerable<FaturaBO.Item> itens)
    {
      foreach (FaturaBO.Item item in itens)
        this.AdicionaItem(item);
    }

    public void AdicionaDesconto(FaturaBO.Desconto desconto)
    {
      this.Descontos.Add(desconto);
      desconto.IdFatura = this.Id;
      desconto.Repositorio = this.repositorio;
      this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(desconto.FaturaChanged);
    }

    public void AdicionaDescontos(IEnumerable<FaturaBO.Desconto> descontos)
    {
      foreach (FaturaBO.Desconto desconto in descontos)
        this.AdicionaDesconto(desconto);
    }

    public void AdicionaDuplicata(FaturaBO.Duplicata duplicata)
    {
      this.Duplicatas.Add(duplicata);
      duplicata.IdFatura = this.Id;
      duplicata.Repositorio = this.repositorio;
      this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(duplicata.FaturaChanged);
    }

    public void AdicionaDuplicatas(IEnumerable<FaturaBO.Duplicata> duplicatas)
    {
      foreach (FaturaBO.Duplicata duplicata in duplicatas)
        this.AdicionaDuplicata(duplicata);
    }

    /// <summary>
    /// All installments receive the parent unit id (IdUnidadeMae) of the given unit, or null when
    /// the unit is null.
    /// </summary>
    private void vinculaDuplicatasAUnidadeDeNegocio(
      UnidadeDeNegocioBO unidadeDeNegocio)
    {
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.IdUnidadeDeNegocio = unidadeDeNegocio?.IdUnidadeMae;
    }

    private void vinculaDuplicatasANFsDeSaida(
      IEnumerable<NotaFiscalDeSaidaBO> notasFiscaisDeSaida)
    {
      if (notasFiscaisDeSaida == null || !notasFiscaisDeSaida.Any())
        return;
      // Distinct non-empty sales-note numbers are joined with FromList, prefixed with "NF ", and
      // cut to 50 characters for NumeroDocumento.
      List<string> numerosDasNotas = notasFiscaisDeSaida.Where(n => !string.IsNullOrEmpty(n.NumeroNotaFiscal)).Select(n => n.NumeroNotaFiscal).Distinct().ToList();
      // When no note carries a number, the installments keep their current NumeroDocumento.
      if (!numerosDasNotas.Any())
        return;
      string numeroDocumento = "NF " + numerosDasNotas.FromList(",");
      numeroDocumento = numeroDocumento.Truncate(50);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NumeroDocumento = numeroDocumento;
    }

    private void vinculaDuplicatasANFsDeSaida(IEnumerable<RomaneioBO> romaneios)
    {
      if (romaneios == null || !romaneios.Any())
        return;
      // The grain-load overload takes each load's origin note number instead.
      List<string> numerosDasNotas = romaneios.Where(r => !string.IsNullOrEmpty(r.NumeroNotaFiscalOrigem)).Select(r => r.NumeroNotaFiscalOrigem).Distinct().ToList();
      if (!numerosDasNotas.Any())
        return;
      string numeroDocumento = "NF " + numerosDasNotas.FromList(",");
      numeroDocumento = numeroDocumento.Truncate(50);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NumeroDocumento = numeroDocumento;
    }

    private void vinculaDuplicatasANFsDeEntrada(
      IEnumerable<ConfirmacaoDeEntregaBO> confirmacoesDeEntrega)
    {
      if (confirmacoesDeEntrega == null || !confirmacoesDeEntrega.Any())
        return;
      List<string> numerosDasNotas = confirmacoesDeEntrega.Where(c => !string.IsNullOrEmpty(c.NumeroNFEntrada)).Select(c => c.NumeroNFEntrada).Distinct().ToList();
      if (!numerosDasNotas.Any())
        return;
      // Entry-note numbers go into NFEntrada, cut to 20 characters; when none has a number, the
      // current value is kept.
      string nfEntrada = numerosDasNotas.FromList(",").Truncate(20);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NFEntrada = nfEntrada;
    }

    private void vinculaDuplicatasANFsDeEntrada(IEnumerable<RomaneioBO> romaneios)
    {
      if (romaneios == null || !romaneios.Any())
        return;
      // For grain loads the entry-note numbers are the loads' destination note numbers.
      List<string> numerosDasNotas = romaneios.Where(r => !string.IsNullOrEmpty(r.NumeroNotaFiscalDestino)).Select(r => r.NumeroNotaFiscalDestino).Distinct().ToList();
      if (!numerosDasNotas.Any())
        return;
      string nfEntrada = numerosDasNotas.FromList(",").Truncate(20);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NFEntrada = nfEntrada;
    }

    /// <summary>
    /// Equality is by Id alone, and GetHashCode returns that same Id so the two stay consistent;
    /// null arguments throw.
    /// </summary>
    public bool Equals(FaturaBO fatura1, FaturaBO fatura2) => fatura1.Id == fatura2.Id;

    public int GetHashCode(FaturaBO fatura) => fatura.Id;

        /// <summary>
        /// Groups note items that have an IdItem by that id, sums the quantities, and takes the
        /// unit abbreviation and stock item name from the first item of each group. Items without
        /// IdItem are ignored, and the joined text is truncated to 150 characters.
        /// </summary>
        private string DescricaoDosProdutosItens() {
            List<NotaFiscalDeSaidaBO.Item> itensDasNotas = this.ItensDasNotasFiscaisDeSaida;
            if (itensDasNotas == null || !itensDasNotas.Any())
                return null;
            ILookup<int?, NotaFiscalDeSaidaBO.Item> lookup = itensDasNotas.Where(i => i.IdItem.HasValue).ToLookup(i => i.IdItem);
            List<string> items = new List<string>();
            foreach (IGrouping<int?, NotaFiscalDeSaidaBO.Item> grouping in (IEnumerable<IGrouping<int?, NotaFiscalDeSaidaBO.Item>>)lookup) {
                decimal quantidade = grouping.Sum(p => p.Quantidade);
                string abreviatura = grouping.First().UnidadeDeMedida.Abreviatura;
                string nome = grouping.First().ItemDeEstoque.Nome;
                // The "#,###.####" format prints a zero quantity as an empty string, and its
                // separators follow the current culture.
                items.Add(string.Format("{0:#,###.####} {1} DE {2}", quantidade, abreviatura, nome).ToUpper());
            }
            return items.FromList(", ").Truncate(150);
        }

		/// <summary>
		/// Groups every note item by its trimmed, upper-cased specification, so "soja " with 100 SC
		/// and "SOJA" with 50 SC become 150 SC DE SOJA. The unit comes from the first item seen for
		/// each key.
		/// </summary>
		private string DescricaoDosProdutosNotasFiscais() {
			List<NotaFiscalDeSaidaBO.Item> itensDasNotas = this.ItensDasNotasFiscaisDeSaida;
			if (itensDasNotas == null || !itensDasNotas.Any())
				return null;
			Dictionary<string, FaturaBO.Produto> produtosPorDiscriminacao = new Dictionary<string, FaturaBO.Produto>();
			foreach (NotaFiscalDeSaidaBO.Item itemDaNota in itensDasNotas)
			{
				FaturaBO.Produto produto;
				string key = itemDaNota.Especificacoes.Trim().ToUpper();
				if (produtosPorDiscriminacao.ContainsKey(key))
				  produto = produtosPorDiscriminacao[key];
				else
				{
				  produto = new FaturaBO.Produto()
				  {
				    Discriminacao = key,
				    Unidade = itemDaNota.UnidadeDeMedida.Abreviatura.ToUpper()
				  };
				  produtosPorDiscriminacao.Add(key, produto);
				}
				produto.Quantidade += itemDaNota.Quantidade;
			}
			List<string> linhas = new List<string>();
			foreach (FaturaBO.Produto produto in produtosPorDiscriminacao.Values)
				linhas.Add(string.Format("{0:#,###.####} {1} DE {2}", produto.Quantidade, produto.Unidade, produto.Discriminacao));
			string descricao = linhas.FromList(", ");
			// Returns null rather than truncating when the text exceeds 150 characters, which
			// makes DescricaoDosProdutos fall back to the item-based text.
			return descricao.Length <= 150 ? descricao : null;
		}

		/// <summary>
		/// The template comes from the system parameter or the built-in default. [NumeroDaFatura]
		/// is formatted "#,##0" and [NomeDoCliente] reads Cliente, which throws if the client is
		/// missing. The result is cut to 150 characters.
		/// </summary>
		private string NomeHistoricoFatura() {
			string historico = this.repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_FATURAS_DE_NOTAS_FISCAIS_DE_SAIDA") ?? "VENDAS A [NomeDoCliente] [Observacoes]";
			string nomeDoHistorico = historico.Replace("[NumeroDaFatura]", this.Id.ToString("#,##0")).Replace("[NomeDoCliente]", this.Cliente.Nome).Replace("[Observacoes]", this.Observacoes ?? string.Empty).Truncate(150);
			return nomeDoHistorico;
		}

		/// <summary>
		/// With no note ids it returns null and caches nothing. A loaded count that differs from
		/// the distinct id count throws; otherwise the list is cached and returned.
		/// </summary>
		private List<NotaFiscalDeSaidaBO> SetNFSaida() {
			if (!this.IdsNotasFiscais.Any())
				return null;
			this.notasFiscaisDeSaida = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
			if (this.notasFiscaisDeSaida.Count != this.IdsNotasFiscais.Count)
				throw new Exception("Uma ou mais notas fiscais de saída não foram encontradas!");
			this.repositorio.Associa(this.notasFiscaisDeSaida);
			return this.notasFiscaisDeSaida;
		}

		/// <summary>
		/// Accumulator used by DescricaoDosProdutosNotasFiscais: one instance per specification
		/// key, whose Quantidade grows as matching note items are read.
		/// </summary>
		private class Produto
		{
			public decimal Quantidade { get; set; }

			public string Unidade { get; set; }

			public string Discriminacao { get; set; }
		}
	}
}
