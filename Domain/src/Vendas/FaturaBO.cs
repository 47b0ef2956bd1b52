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
    private ClienteFornecedorBO cliente;
    private FaturaPadraoBO faturaPadrao;
    private List<NotaFiscalDeSaidaBO> notasFiscaisDeSaida;
    private List<ConfirmacaoDeEntregaBO> confirmacoesDeEntrega;
    private List<NotaDeDebitoBO> notasDeDebito;
    private LancamentoContabilBO lancamentoContabil;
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
    public List<FaturaBO.Item> Itens { get; } = new List<FaturaBO.Item>();

    public int IdCliente
    {
      get { return idCliente; }
      // Changing the client id clears the cached client, so the next read of Cliente loads the new
      // one.
      set { if (idCliente == value) return; idCliente = value; FoiAlterado(JsonLabels.Cliente); FoiAlterado(JsonLabels.IdCliente); this.cliente = null; }
    }

    public int? IdFaturaPadrao
    {
      get { return this.idFaturaPadrao; }
      // Changing the standard invoice id clears the cached FaturaPadrao for the same reason.
      set { if (this.idFaturaPadrao == value) return; this.idFaturaPadrao = value; FoiAlterado(JsonLabels.FaturaPadrao); FoiAlterado(JsonLabels.IdFaturaPadrao); this.faturaPadrao = null; }
    }

    public DateTime DataDeEmissao { get => __DataDeEmissao; set { if (__DataDeEmissao == value) return; __DataDeEmissao = value; FoiAlterado(JsonLabels.DataDeEmissao); } }
    public decimal ValorTotalBruto { get => __ValorTotalBruto; set { if (__ValorTotalBruto == value) return; __ValorTotalBruto = value; FoiAlterado(JsonLabels.ValorTotalBruto); } }
    public decimal ValorLiquidoDosItens { get => __ValorLiquidoDosItens; set { if (__ValorLiquidoDosItens == value) return; __ValorLiquidoDosItens = value; FoiAlterado(JsonLabels.ValorLiquidoDosItens); } }
    public decimal ValorTotalLiquido { get => __ValorTotalLiquido; set { if (__ValorTotalLiquido == value) return; __ValorTotalLiquido = value; FoiAlterado(JsonLabels.ValorTotalLiquido); } }
    public decimal ValorDescontoComercial { get => __ValorDescontoComercial; set { if (__ValorDescontoComercial == value) return; __ValorDescontoComercial = value; FoiAlterado(JsonLabels.ValorDescontoComercial); } }
    public decimal ValorDescontoCalculado { get => __ValorDescontoCalculado; set { if (__ValorDescontoCalculado == value) return; __ValorDescontoCalculado = value; FoiAlterado(JsonLabels.ValorDescontoCalculado); } }
    public List<FaturaBO.Desconto> Descontos { get; } = new List<FaturaBO.Desconto>();
    public List<FaturaBO.Duplicata> Duplicatas { get; } = new List<FaturaBO.Duplicata>();
    public decimal BaseDeCalculoDosDescontos { get => __BaseDeCalculoDosDescontos; set { if (__BaseDeCalculoDosDescontos == value) return; __BaseDeCalculoDosDescontos = value; FoiAlterado(JsonLabels.BaseDeCalculoDosDescontos); } }

    /// <summary>
    /// This setter also raises DescricaoDosProdutos, because that property returns Observacoes
    /// whenever it is not blank.
    /// </summary>
    public string Observacoes { get => __Observacoes; set { if (__Observacoes == value) return; __Observacoes = value; FoiAlterado(JsonLabels.DescricaoDosProdutos); FoiAlterado(JsonLabels.Observacoes); } }

    public string TipoDeFatura { get => __TipoDeFatura; set { if (__TipoDeFatura == value) return; __TipoDeFatura = value; FoiAlterado(JsonLabels.TipoDeFatura); } }
    public decimal ValorDoFrete { get => __ValorDoFrete; set { if (__ValorDoFrete == value) return; __ValorDoFrete = value; FoiAlterado(JsonLabels.ValorDoFrete); } }
    public decimal ValorDevolucoes { get => __ValorDevolucoes; set { if (__ValorDevolucoes == value) return; __ValorDevolucoes = value; FoiAlterado(JsonLabels.ValorDevolucoes); } }

    public List<int> IdsNotasFiscais
    {
      // Item ids are made distinct, so several items from one tax note give a single id.
      // SetNFSaida compares this count with the number of notes it loads.
      get { return Itens.Where((FaturaBO.Item i) => i.TipoDeOrigem == "NF DE SAÍDA").Select((FaturaBO.Item i) => i.IdOrigem).Distinct().ToList(); }
    }

    public List<int> IdsRomaneios
    {
      get { return Itens.Where((FaturaBO.Item i) => i.TipoDeOrigem == "CARGA DE GRÃOS").Select((FaturaBO.Item i) => i.IdOrigem).Distinct().ToList(); }
    }

    public bool ContemNotasDeDebito()
    {
      if (Itens == null)
        return false;
      foreach (FaturaBO.Item iten in Itens)
      {
        if (iten.TipoDeOrigem == "NOTA DE DÉBITO")
          return true;
      }
      return false;
    }

    public bool ContemRecibosDeServicos()
    {
      if (Itens == null)
        return false;
      foreach (FaturaBO.Item iten in Itens)
      {
        if (iten.TipoDeOrigem == "RECIBO DE SERVIÇOS")
          return true;
      }
      return false;
    }

    public bool IsContemNotasFiscais => IdsNotasFiscais.Any<int>();

    public bool IsContemRomaneios => IdsRomaneios.Any<int>();

    public List<int> IdsNotasDeDebito()
    {
      // Unlike IdsNotasFiscais, this list is not made distinct.
      return Itens != null ? Itens.Where<FaturaBO.Item>(i => i.TipoDeOrigem == "NOTA DE DÉBITO").Select<FaturaBO.Item, int>(i => i.IdOrigem).ToList<int>() : new List<int>();
    }

        public string DescricaoDosProdutos {
            get {
                if (!string.IsNullOrWhiteSpace(Observacoes)) return Observacoes;
                // Precedence is Observacoes first, then the grouped note description, then the
                // per-item description. The grouped form returns null when it is longer than 150
                // characters, and then the second form is used.
                return DescricaoDosProdutosNotasFiscais() ?? DescricaoDosProdutosItens();
            }
        }

    public decimal ValorTotalDasDuplicatas
    {
      get
      {
        try
        {
          // If an exception is thrown while summing, the total is reported as 0 instead of
          // failing.
          return this.Duplicatas.Select<FaturaBO.Duplicata, decimal>(d => d.ValorPrincipal).Sum();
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
        // Instalments that have no receivable yet (id 0 or less) are left out.
        return this.Duplicatas.Where<FaturaBO.Duplicata>(d => d.IdContaAReceber > 0).Select<FaturaBO.Duplicata, int>(d => d.IdContaAReceber).ToList<int>();
      }
    }

    public List<NotaDeDebitoBO> NotasDeDebito
    {
      get
      {
        // Once loaded, the list is cached and never reloaded, even if Itens changes later. An
        // empty result is not cached.
        if (notasDeDebito != null)
          return notasDeDebito;
        if (!ContemNotasDeDebito())
          return new List<NotaDeDebitoBO>();
        List<int> list = Itens.Where<FaturaBO.Item>(i => i.TipoDeOrigem == "NOTA DE DÉBITO").Select<FaturaBO.Item, int>(i => i.IdOrigem).ToList<int>();
        this.notasDeDebito = this.repositorio.NotasDeDebito.ListaNotas(list);
        return notasDeDebito;
      }
    }

    /// <summary>
    /// A null result is not cached either, so the lookup runs again while the invoice has no tax
    /// note items.
    /// </summary>
    public List<NotaFiscalDeSaidaBO> NotasFiscaisDeSaida => notasFiscaisDeSaida ?? SetNFSaida();

    public List<NotaFiscalDeSaidaBO.Item> ItensDasNotasFiscaisDeSaida
    {
      get
      {
        if (NotasFiscaisDeSaida == null || !NotasFiscaisDeSaida.Any<NotaFiscalDeSaidaBO>())
          return null;
        List<NotaFiscalDeSaidaBO.Item> itemList = new List<NotaFiscalDeSaidaBO.Item>();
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
        this.cliente = this.repositorio.ClientesFornecedores.Consulta(this.idCliente);
        // An id that does not resolve throws here. Unlike LancamentoContabil, it never returns
        // null.
        if (this.cliente == null)
          throw new Exception(string.Format("Cliente {0} não encontrado!", this.idCliente));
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
        // When no standard invoice is set, the result is null. Frete and commercial discount
        // accounting read members of it, so they need one to be set.
        if (!this.idFaturaPadrao.HasValue)
          return null;
        this.faturaPadrao = this.repositorio.FaturasPadrao.Consulta(this.idFaturaPadrao.Value);
        if (this.faturaPadrao == null)
          throw new Exception(string.Format("Fatura padrão {0} não encontrada!", this.idFaturaPadrao.Value));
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
        this.lancamentoContabil = this.repositorio.LancamentosContabeis.Consulta("Fatura", this.Id);
        // A null entry means the invoice has not been posted yet. It is not cached, so the lookup
        // runs again on the next read.
        if (this.lancamentoContabil == null)
          return null;
        this.lancamentoContabil.Repositorio = this.lancamentoContabil.Repositorio ?? this.repositorio;
        return lancamentoContabil;
      }
    }

    /// <summary>
    /// Copies the DTO into this invoice. Existing children are reused by key so that their change
    /// tracking is kept. Instalments are rebuilt only when the DTO carries no
    /// AlteracaoDeDuplicatas. Afterwards, order surcharges and discounts are spread over the
    /// instalments and contract prices are checked.
    /// </summary>
    public void Atualiza(FaturaDTO faturaDTO, UsuarioDTO usuario)
    {
      IAnoAgricolaRepository anosAgricolas = this.repositorio.AnosAgricolas;
      int? idAnoAgricola = faturaDTO.IdAnoAgricola;
      // Falls back to the crop year that matches the issue date when the DTO's year is missing or
      // not found. A null id is looked up as 0.
      AnoAgricolaBO anoAgricola = anosAgricolas.ConsultaAno(idAnoAgricola.GetValueOrDefault()) ?? this.repositorio.AnosAgricolas.ConsultaOuCriaAno(faturaDTO.DataDeEmissao);
      // A crop year just created has Id 0. It is saved and committed first so the invoice can
      // point at a real id.
      if (anoAgricola.Id == 0)
      {
        this.repositorio.AnosAgricolas.SalvaAno(anoAgricola);
        this.repositorio.SubmitChanges();
        this.repositorio.AnosAgricolas.LimpaCache();
      }
      anoAgricola.Repositorio = anoAgricola.Repositorio ?? this.repositorio;
      this.BaseDeCalculoDosDescontos = faturaDTO.BaseDeCalculoDosDescontos;
      this.DataDeEmissao = faturaDTO.DataDeEmissao;
      this.Id = faturaDTO.Id;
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
      // ToDictionary throws if two existing items share an Id. New, unsaved items all have Id 0,
      // so two of them would collide.
      Dictionary<int, FaturaBO.Item> dictionary1 = this.Itens.ToDictionary<FaturaBO.Item, int>(i => i.Id);
      this.Itens.Clear();
      foreach (FaturaDTO.Item iten in faturaDTO.Itens)
      {
        // Reusing the old object keeps its change tracking. DTO items with an unknown id become
        // new objects, and old items the DTO no longer lists are dropped.
        FaturaBO.Item obj = dictionary1.ContainsKey(iten.Id) ? dictionary1[iten.Id] : new FaturaBO.Item();
        obj.Especificacao = iten.Especificacao;
        obj.Id = iten.Id;
        obj.IdContrato = iten.IdContrato;
        obj.IdFatura = iten.IdFatura;
        obj.IdOrigem = iten.IdOrigem;
        obj.PrecoUnitario = iten.PrecoUnitario;
        obj.Quantidade = iten.Quantidade;
        obj.TipoDeOrigem = iten.TipoDeOrigem;
        obj.UnidadeDeMedida = iten.UnidadeDeMedida;
        obj.ValorAcrescimosEDescontos = iten.ValorAcrescimosEDescontos;
        obj.ValorDaBaseDeCalculoDasRetencoes = iten.ValorDaBaseDeCalculoDasRetencoes;
        obj.ValorBruto = iten.ValorBruto;
        obj.ValorLiquido = iten.ValorLiquido;
        AdicionaItem(obj);
      }
      Dictionary<int, FaturaBO.Desconto> dictionary2 = this.Descontos.ToDictionary<FaturaBO.Desconto, int>(d => d.Id);
      this.Descontos.Clear();
      foreach (FaturaDTO.Desconto desconto in faturaDTO.Descontos)
      {
        FaturaBO.Desconto obj = dictionary2.ContainsKey(desconto.Id) ? dictionary2[desconto.Id] : new FaturaBO.Desconto();
        obj.Id = desconto.Id;
        obj.IdContaContabil = desconto.IdContaContabil;
        obj.IdFatura = desconto.IdFatura;
        obj.NomeDoDesconto = desconto.NomeDoDesconto;
        obj.Percentagem = desconto.Percentagem;
        obj.Valor = desconto.Valor;
        AdicionaDesconto(obj);
      }
      if (faturaDTO.AlteracaoDeDuplicatas == null)
      {
        // Instalments are keyed by receivable id, not by their own Id. Two unsaved instalments
        // (receivable 0) would make ToDictionary throw.
        Dictionary<int, FaturaBO.Duplicata> dictionary3 = this.Duplicatas.ToDictionary<FaturaBO.Duplicata, int>(d => d.IdContaAReceber);
        this.Duplicatas.Clear();
        foreach (FaturaDTO.Duplicata duplicata in faturaDTO.Duplicatas)
        {
          FaturaBO.Duplicata obj = dictionary3.ContainsKey(duplicata.IdContaAReceber) ? dictionary3[duplicata.IdContaAReceber] : new FaturaBO.Duplicata();
          // Only the date part of the due date is kept.
          obj.DataVencimento = duplicata.DataVencimento.Date;
          obj.IdContaAReceber = duplicata.IdContaAReceber;
          obj.IdFatura = duplicata.IdFatura;
          obj.IdPrevisao = duplicata.IdPrevisao;
          obj.IdUnidadeDeNegocio = duplicata.IdUnidadeDeNegocio;
          obj.NFEntrada = duplicata.NFEntrada;
          obj.NumeroDocumento = duplicata.NumeroDocumento;
          obj.NumeroParcela = duplicata.NumeroParcela;
          obj.ValorPrincipal = duplicata.Valor;
          obj.ValorRecebido = duplicata.ValorRecebido;
          obj.Observacoes = this.DescricaoDosProdutos;
          // The handler is added without removing any earlier one. A reused instalment can end up
          // subscribed more than once.
          this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(obj.FaturaChanged);
          this.Duplicatas.Add(obj);
        }
        if (this.IsContemNotasFiscais)
        {
          List<NotaFiscalDeSaidaBO> list = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
          List<NotaFiscalDeSaidaBO> notasFiscaisDeSaida = list;
          // Inbound tax notes cannot be invoiced through this path.
          if ((notasFiscaisDeSaida != null ? (notasFiscaisDeSaida.Any<NotaFiscalDeSaidaBO>(n => n.TipoDeNotaFiscal == TipoDeNotaFiscalVO.Entrada.Id) ? 1 : 0) : 0) != 0)
            throw new Exception("Operação não permitida para notas fiscais de entrada!");
          int? nullable4 = this.IdUnidadeDeNegocio;
          int? nullable5;
          if (nullable4.HasValue)
            nullable5 = nullable4;
          else if (list != null && list.Any<NotaFiscalDeSaidaBO>())
          {
            // When the invoice has no business unit, it takes the one from the first item of the
            // first note's credit coding. That note must have at least one item, or First throws.
            nullable4 = list.First<NotaFiscalDeSaidaBO>().Itens.First<NotaFiscalDeSaidaBO.Item>().CodificacaoDoCredito?.IdUnidadeDeNegocio;
            nullable5 = nullable4;
          }
          else
            nullable5 = new int?();
          nullable4 = nullable5;
          UnidadeDeNegocioBO unidadeDeNegocio = !nullable4.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(nullable4.Value);
          // Instalments get the parent unit (IdUnidadeMae) of the resolved unit, not the unit
          // itself.
          this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
          this.vinculaDuplicatasANFsDeSaida(list);
          List<ConfirmacaoDeEntregaBO> entregasConfirmacoes = this.IdsNotasFiscais.Any<int>() ? this.repositorio.ConfirmacoesDeEntrega.ListaConfirmacoesDasNotas(this.IdsNotasFiscais) : null;
          this.vinculaDuplicatasANFsDeEntrada(entregasConfirmacoes);
        }
        if (this.IsContemRomaneios)
        {
          List<RomaneioBO> romaneios = this.repositorio.Romaneios.Lista(this.IdsRomaneios);
          int? idUnidadeDeNegocio = this.IdUnidadeDeNegocio;
          UnidadeDeNegocioBO unidadeDeNegocio = !idUnidadeDeNegocio.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(this.IdUnidadeDeNegocio.Value);
          this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
          this.vinculaDuplicatasANFsDeSaida(romaneios);
          this.vinculaDuplicatasANFsDeEntrada(romaneios);
        }
      }
      // Runs even when instalments came from AlteracaoDeDuplicatas. It only applies when at least
      // one note comes from an order.
      if (this.IsContemNotasFiscais && this.Duplicatas.Any<FaturaBO.Duplicata>() && this.NotasFiscaisDeSaida.Any<NotaFiscalDeSaidaBO>(n => n.IdPedido.HasValue))
      {
        List<NotaFiscalDeSaidaBO> notaFiscalDeSaidaBoList1 = this.NotasFiscaisDeSaida.Where<NotaFiscalDeSaidaBO>(n => n.IdPedido.HasValue).ToList<NotaFiscalDeSaidaBO>();
        decimal num1 = notaFiscalDeSaidaBoList1.Sum<NotaFiscalDeSaidaBO>(n => n.Pedido.ValorTotal);
        decimal num2 = notaFiscalDeSaidaBoList1.Sum<NotaFiscalDeSaidaBO>(n => n.ValorLiquido);
        // A positive difference (order total greater than the notes' net value) is a surcharge
        // still to collect. A negative one is a discount. Example: order 10,000.00 and notes
        // 9,800.00 give a surcharge of 200.00.
        decimal num3 = num1 - num2;
        decimal val2_1 = num3 > 0M ? num3 : 0M;
        decimal val2_2 = num3 < 0M ? -num3 : 0M;
        List<RecebimentoDeTituloBO> list = this.IdsContasAReceber.Any<int>() ? this.repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(this.IdsContasAReceber) : new List<RecebimentoDeTituloBO>();
        decimal num4 = list.Any<RecebimentoDeTituloBO>() ? list.Sum<RecebimentoDeTituloBO>(r => r.ValorDeOutrosAcrescimos) : 0M;
        decimal num5 = list.Any<RecebimentoDeTituloBO>() ? list.Sum<RecebimentoDeTituloBO>(r => r.ValorDosDescontos) : 0M;
        // Surcharges and discounts already taken on receipts are subtracted, so only the remainder
        // is spread. Example: 200.00 minus 50.00 received leaves 150.00.
        decimal num6 = val2_1 - num4;
        decimal num7 = val2_2 - num5;
        if (val2_1 > 0M || val2_2 > 0M)
        {
          foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
          {
            // Each instalment's share is its principal over the total principal. A total of zero
            // divides by zero and throws.
            decimal num8 = duplicata.ValorPrincipal / this.ValorTotalDasDuplicatas;
            duplicata.ValorDosAcrescimosAReceber = Math.Round(num6 * num8, 2);
            duplicata.ValorDosDescontosAAplicar = Math.Round(num7 * num8, 2);
          }
          // Rounding leftovers go to the last instalment. Example: 100.00 over three equal
          // instalments gives 33.33 each, and the last one gets 0.01 more.
          decimal num9 = num6 - this.Duplicatas.Sum<FaturaBO.Duplicata>(d => d.ValorDosAcrescimosAReceber);
          decimal num10 = num7 - this.Duplicatas.Sum<FaturaBO.Duplicata>(d => d.ValorDosDescontosAAplicar);
          this.Duplicatas.Last<FaturaBO.Duplicata>().ValorDosAcrescimosAReceber += num9;
          this.Duplicatas.Last<FaturaBO.Duplicata>().ValorDosDescontosAAplicar += num10;
        }
      }
      // Contract price checks apply only to invoices of type "Vendas".
      if (!(this.TipoDeFatura == "Vendas"))
        return;
      // When this permission exists for the user's profile, a price different from the contract
      // price is accepted.
      PermissaoPorFuncionalidadeBO permissao = this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 879);
      foreach (FaturaBO.Item iten in this.Itens.Where<FaturaBO.Item>(i => i.IdContrato.HasValue))
      {
        if (iten.ContratoDeVenda.Tipo != Constants.Constants.TipoDeContratoDeVendaDeGraos.PrecoFixo)
        {
        }
        else if (Math.Round(iten.PrecoPorKg, 4) != Math.Round(iten.ContratoDeVenda.PrecoPorKg, 4) && permissao == null)
          throw new Exception("O preço unitário informado difere do preço que consta no contrato!");
      }
    }

    /// <summary>
    /// Rebuilds the instalments from a proposed change, reusing existing ones that match by
    /// receivable id. It then links business unit and document numbers the same way Atualiza does.
    /// </summary>
    public void AtualizaDuplicatas(AlteracaoDeDuplicatasDTO alteracao)
    {
      Dictionary<int, FaturaBO.Duplicata> dictionary = this.Duplicatas.ToDictionary<FaturaBO.Duplicata, int>(d => d.IdContaAReceber);
      this.Duplicatas.Clear();
      foreach (AlteracaoDeDuplicatasDTO.DuplicataDTO duplicataDto in alteracao.DuplicatasPropostas)
      {
        FaturaBO.Duplicata obj = dictionary.ContainsKey(duplicataDto.Id) ? dictionary[duplicataDto.Id] : new FaturaBO.Duplicata();
        obj.DataVencimento = duplicataDto.DataVencimento.Date;
        obj.IdContaAReceber = duplicataDto.Id;
        obj.IdFatura = this.Id;
        obj.NumeroParcela = duplicataDto.NumeroParcela;
        obj.ValorPrincipal = duplicataDto.Valor;
        obj.Observacoes = this.DescricaoDosProdutos;
        this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(obj.FaturaChanged);
        this.Duplicatas.Add(obj);
      }
      if (this.IsContemNotasFiscais)
      {
        List<NotaFiscalDeSaidaBO> notaFiscalDeSaidaBoList = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
        List<NotaFiscalDeSaidaBO> notaFiscalDeSaidaBoList1 = notaFiscalDeSaidaBoList;
        if ((notaFiscalDeSaidaBoList1 != null ? (notaFiscalDeSaidaBoList1.Any<NotaFiscalDeSaidaBO>(n => n.TipoDeNotaFiscal == TipoDeNotaFiscalVO.Entrada.Id) ? 1 : 0) : 0) != 0)
          throw new Exception("Operação não permitida para notas fiscais de entrada!");
        int? nullable1 = this.IdUnidadeDeNegocio;
        int? nullable2;
        if (nullable1.HasValue)
          nullable2 = nullable1;
        else if (notaFiscalDeSaidaBoList != null && notaFiscalDeSaidaBoList.Any<NotaFiscalDeSaidaBO>())
        {
          nullable1 = notaFiscalDeSaidaBoList.First<NotaFiscalDeSaidaBO>().Itens.First<NotaFiscalDeSaidaBO.Item>().CodificacaoDoCredito?.IdUnidadeDeNegocio;
          nullable2 = nullable1;
        }
        else
          nullable2 = new int?();
        nullable1 = nullable2;
        UnidadeDeNegocioBO unidadeDeNegocio = !nullable1.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(nullable1.Value);
        this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio);
        this.vinculaDuplicatasANFsDeSaida(notaFiscalDeSaidaBoList);
        List<ConfirmacaoDeEntregaBO> entregasConfirmacoes = this.IdsNotasFiscais.Any<int>() ? this.repositorio.ConfirmacoesDeEntrega.ListaConfirmacoesDasNotas(this.IdsNotasFiscais) : null;
        this.vinculaDuplicatasANFsDeEntrada(entregasConfirmacoes);
      }
      if (!this.IsContemRomaneios)
        return;
      List<RomaneioBO> romaneios = this.repositorio.Romaneios.Lista(this.IdsRomaneios);
      int? idUnidadeDeNegocio1 = this.IdUnidadeDeNegocio;
      UnidadeDeNegocioBO unidadeDeNegocio1 = !idUnidadeDeNegocio1.HasValue ? null : this.repositorio.UnidadesDeNegocio.ConsultaUnidade(this.IdUnidadeDeNegocio.Value);
      this.vinculaDuplicatasAUnidadeDeNegocio(unidadeDeNegocio1);
      this.vinculaDuplicatasANFsDeSaida(romaneios);
      this.vinculaDuplicatasANFsDeEntrada(romaneios);
    }

    /// <summary>
    /// Builds the accounting entry: revenue credits per note item, a freight credit, a debit to the
    /// client, then commercial discount, return and per-discount debits. The result is balanced to
    /// the total value and then validated.
    /// </summary>
    public LancamentoContabilBO ContabilizaFaturaDeNotasFiscaisDeSaida()
    {
      if (this.NotasFiscaisDeSaida == null || !this.NotasFiscaisDeSaida.Any<NotaFiscalDeSaidaBO>())
        throw new Exception("Notas fiscais de saída não encontradas!");
      // More notes than invoice items means some item is not a tax note. Every item is looked up
      // by IdOrigem below.
      if (this.NotasFiscaisDeSaida.Count > this.Itens.Count)
        throw new Exception("A fatura deve conter apenas notas fiscais de saída!");
      Dictionary<int, NotaFiscalDeSaidaBO> dictionary = this.NotasFiscaisDeSaida.ToDictionary<NotaFiscalDeSaidaBO, int>(n => n.Id);
      LancamentoContabilBO lancamentoContabilBo = new LancamentoContabilBO()
      {
        DataReferencia = new DateTime?(this.DataDeEmissao),
        Historico = this.NomeHistoricoFatura()
      };
      int? idAnoAgricola = this.IdAnoAgricola;
      // Throws if the invoice has no crop year.
      lancamentoContabilBo.IdAnoAgricola = idAnoAgricola.Value;
      lancamentoContabilBo.IdEmpresa = this.IdEmpresa;
      lancamentoContabilBo.IdOrigem = this.Id;
      lancamentoContabilBo.NumeroDocumento = string.Format("Fatura {0}", this.Id);
      lancamentoContabilBo.Origem = "Fatura";
      lancamentoContabilBo.Repositorio = this.repositorio;
      // The entry total is gross plus freight. Each discount is spread in proportion to a credit's
      // share of this total.
      lancamentoContabilBo.Valor = new decimal?(this.ValorTotalBruto + this.ValorDoFrete);
      LancamentoContabilBO lancamento = lancamentoContabilBo;
      foreach (FaturaBO.Item iten in (IEnumerable<FaturaBO.Item>) this.Itens)
      {
        if (!dictionary.ContainsKey(iten.IdOrigem))
          throw new Exception(iten.Especificacao + " não encontrada");
        NotaFiscalDeSaidaBO notaFiscalDeSaidaBo = dictionary[iten.IdOrigem];
        foreach (NotaFiscalDeSaidaBO.Item iten1 in (IEnumerable<NotaFiscalDeSaidaBO.Item>) notaFiscalDeSaidaBo.Itens)
        {
          if ((iten1.CodificacaoDoCredito?.IdContaContabil ?? 0) == 0)
            throw new Exception("Conta de receita não informada para a nota " + notaFiscalDeSaidaBo.NumeroNotaFiscal + ".\nVerifique o campo \"Conta de Crédito\" no(s) item(ns) da nota.\nCaso indisponível, acesse a \"Natureza de Operação\", edite-a e marque \"Deve ser Contabilizada");
          idAnoAgricola = iten1.CodificacaoDoCredito?.IdUnidadeDeNegocio;
          if (!idAnoAgricola.HasValue)
            throw new Exception("Unidade de negócio não informada para a nota " + notaFiscalDeSaidaBo.NumeroNotaFiscal + ". ");
          // Each note item gets the share of the invoice item's net value that its net value has
          // within the note. Example: an item worth 300 in a 1,000 note, with an invoice value of
          // 900, is credited 270.00.
          decimal num1 = iten1.ValorLiquido / notaFiscalDeSaidaBo.ValorLiquido;
          LancamentoContabilBO.Partida partida1 = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = iten1.CodificacaoDoCredito.IdContaContabil,
            IdImovelRural = iten1.IdImovelRural,
            IdUnidadeDeNegocios = iten1.CodificacaoDoCredito.IdUnidadeDeNegocio,
            ValorCredito = new decimal?(Math.Round(iten.ValorLiquido * num1, 2))
          };
          lancamento.AdicionaPartida(partida1);
        }
      }
      if (this.ValorDoFrete != 0M)
      {
        int? idContaReceitaFrete = this.FaturaPadrao.IdContaReceitaFrete;
        if (!idContaReceitaFrete.HasValue)
          throw new Exception("Conta para crédito da receita com frete não informada na fatura-padrão!");
        LancamentoContabilBO.Partida partida2 = new LancamentoContabilBO.Partida();
        idContaReceitaFrete = this.FaturaPadrao.IdContaReceitaFrete;
        partida2.IdContaContabil = idContaReceitaFrete.Value;
        // Freight has no property or unit of its own, so it takes them from the first credit,
        // unless the standard invoice sets a freight unit.
        partida2.IdImovelRural = lancamento.Partidas.First<LancamentoContabilBO.Partida>().IdImovelRural;
        idContaReceitaFrete = this.FaturaPadrao.IdUnidadeDeNegocioFrete;
        partida2.IdUnidadeDeNegocios = idContaReceitaFrete ?? lancamento.Partidas.First<LancamentoContabilBO.Partida>().IdUnidadeDeNegocios;
        partida2.ValorCredito = new decimal?(this.ValorDoFrete);
        LancamentoContabilBO.Partida partida3 = partida2;
        lancamento.AdicionaPartida(partida3);
      }
      int? nullable1 = this.Cliente.IdContaCliente;
      if (!nullable1.HasValue)
        throw new Exception("Cliente sem vínculo com conta contábil!");
      LancamentoContabilBO.Partida partida4 = new LancamentoContabilBO.Partida();
      nullable1 = this.cliente.IdContaCliente;
      partida4.IdContaContabil = nullable1.Value;
      partida4.IdClienteFornecedor = new int?(this.IdCliente);
      partida4.ValorDebito = new decimal?(this.ValorTotalLiquido);
      LancamentoContabilBO.Partida partida5 = partida4;
      lancamento.AdicionaPartida(partida5);
      // Discounts are spread only over revenue credits. The freight credit is left out when there
      // is freight.
      List<LancamentoContabilBO.Partida> list = lancamento.Creditos.Where<LancamentoContabilBO.Partida>(p => this.ValorDoFrete == 0M || p.IdContaContabil != this.FaturaPadrao.IdContaReceitaFrete).ToList<LancamentoContabilBO.Partida>();
      decimal? nullable2;
      if (this.ValorDescontoComercial != 0M)
      {
        List<LancamentoContabilBO.Partida> creditos = new List<LancamentoContabilBO.Partida>();
        foreach (LancamentoContabilBO.Partida partida6 in list)
        {
          LancamentoContabilBO.Partida partida7 = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = this.FaturaPadrao.IdContaDescontoComercial,
            IdImovelRural = partida6.IdImovelRural,
            IdUnidadeDeNegocios = partida6.IdUnidadeDeNegocios
          };
          LancamentoContabilBO.Partida partida8 = partida7;
          decimal num1 = this.ValorDescontoComercial;
          nullable2 = partida6.ValorCredito;
          decimal num2 = nullable2.Value;
          nullable2 = lancamento.Valor;
          decimal num3 = nullable2.Value;
          // Example: a discount of 50.00, a credit of 300.00 and a total of 1,000.00 give 15.00.
          decimal num4 = Math.Round(num1 * (num2 / num3), 2);
          partida8.ValorDebito = new decimal?(num4);
          LancamentoContabilBO.Partida item = partida7;
          lancamento.AdicionaPartida(item);
          creditos.Add(item);
        }
        // Rounding differences are adjusted inside these debits so that they add up to the full
        // commercial discount.
        lancamento.AjustaDebitos(creditos, this.ValorDescontoComercial);
      }
      if (this.ValorDevolucoes != 0M)
      {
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
      foreach (FaturaBO.Desconto desconto in this.Descontos)
      {
        List<LancamentoContabilBO.Partida> debitos = new List<LancamentoContabilBO.Partida>();
        foreach (LancamentoContabilBO.Partida partida6 in list)
        {
          LancamentoContabilBO.Partida partida7 = new LancamentoContabilBO.Partida()
          {
            IdContaContabil = desconto.IdContaContabil,
            IdImovelRural = partida6.IdImovelRural,
            IdUnidadeDeNegocios = partida6.IdUnidadeDeNegocios
          };
          LancamentoContabilBO.Partida partida8 = partida7;
          decimal num1 = desconto.Valor;
          nullable2 = partida6.ValorCredito;
          decimal num2 = nullable2.Value;
          nullable2 = lancamento.Valor;
          decimal num3 = nullable2.Value;
          decimal num4 = Math.Round(num1 * (num2 / num3), 2);
          partida8.ValorDebito = new decimal?(num4);
          decimal? nullable3 = partida7.ValorDebito;
          decimal num5 = 0M;
          // Zero-value debits are not added.
          if (!(nullable3.GetValueOrDefault() == num5 & nullable3.HasValue))
          {
            LancamentoContabilBO.Partida partida9 = partida7;
            lancamento.AdicionaPartida(partida9);
            debitos.Add(partida9);
          }
        }
        lancamento.AjustaDebitos(debitos, desconto.Valor);
      }
      // Final balancing against the entry total, after all debits and credits exist. Consolidation
      // and validation must follow.
      lancamento.AjustaDebitos(lancamento.Valor.Value);
      lancamento.AjustaCreditos(lancamento.Valor.Value);
      lancamento.ConsolidaPartidas();
      lancamento.Valida();
      return lancamento;
    }

    public void AdicionaItem(FaturaBO.Item item)
    {
      this.Itens.Add(item);
      item.IdFatura = this.Id;
      item.Repositorio = this.repositorio;
      // Each child subscribes to this invoice's changes, so a later Id or Repositorio change on
      // the invoice reaches it.
      this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item.FaturaChanged);
    }

    public void AdicionaItens(IEnumerable<FaturaBO.Item> itens)
    {
      foreach (FaturaBO.Item obj in itens)
        this.AdicionaItem(obj);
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

    private void vinculaDuplicatasAUnidadeDeNegocio(
      UnidadeDeNegocioBO unidadeDeNegocio)
    {
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.IdUnidadeDeNegocio = unidadeDeNegocio?.IdUnidadeMae;
    }

    private void vinculaDuplicatasANFsDeSaida(
      IEnumerable<NotaFiscalDeSaidaBO> notasFiscaisDeSaida)
    {
      if (notasFiscaisDeSaida == null || !notasFiscaisDeSaida.Any<NotaFiscalDeSaidaBO>())
        return;
      List<string> list = notasFiscaisDeSaida.Where<NotaFiscalDeSaidaBO>(n => !string.IsNullOrEmpty(n.NumeroNotaFiscal)).Select<NotaFiscalDeSaidaBO, string>(n => n.NumeroNotaFiscal).Distinct<string>().ToList<string>();
      if (!list.Any<string>())
        return;
      string str = "NF " + list.FromList(",");
      // The document number is truncated to 50 characters.
      str = str.Truncate(50);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NumeroDocumento = str;
    }

    private void vinculaDuplicatasANFsDeSaida(IEnumerable<RomaneioBO> romaneios)
    {
      if (romaneios == null || !romaneios.Any<RomaneioBO>())
        return;
      List<string> list = romaneios.Where<RomaneioBO>(r => !string.IsNullOrEmpty(r.NumeroNotaFiscalOrigem)).Select<RomaneioBO, string>(r => r.NumeroNotaFiscalOrigem).Distinct<string>().ToList<string>();
      if (!list.Any<string>())
        return;
      string str = "NF " + list.FromList(",");
      str = str.Truncate(50);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NumeroDocumento = str;
    }

    private void vinculaDuplicatasANFsDeEntrada(
      IEnumerable<ConfirmacaoDeEntregaBO> confirmacoesDeEntrega)
    {
      if (confirmacoesDeEntrega == null || !confirmacoesDeEntrega.Any<ConfirmacaoDeEntregaBO>())
        return;
      List<string> list = confirmacoesDeEntrega.Where<ConfirmacaoDeEntregaBO>(c => !string.IsNullOrEmpty(c.NumeroNFEntrada)).Select<ConfirmacaoDeEntregaBO, string>(c => c.NumeroNFEntrada).Distinct<string>().ToList<string>();
      if (!list.Any<string>())
        return;
      // Inbound note numbers are truncated to 20 characters.
      string str = list.FromList(",").Truncate(20);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NFEntrada = str;
    }

    private void vinculaDuplicatasANFsDeEntrada(IEnumerable<RomaneioBO> romaneios)
    {
      if (romaneios == null || !romaneios.Any<RomaneioBO>())
        return;
      List<string> list = romaneios.Where<RomaneioBO>(r => !string.IsNullOrEmpty(r.NumeroNotaFiscalDestino)).Select<RomaneioBO, string>(r => r.NumeroNotaFiscalDestino).Distinct<string>().ToList<string>();
      if (!list.Any<string>())
        return;
      string str = list.FromList(",").Truncate(20);
      foreach (FaturaBO.Duplicata duplicata in this.Duplicatas)
        duplicata.NFEntrada = str;
    }

    /// <summary>
    /// Invoices are equal when their ids are equal, so all unsaved invoices (Id 0) count as equal.
    /// </summary>
    public bool Equals(FaturaBO fatura1, FaturaBO fatura2) => fatura1.Id == fatura2.Id;

    public int GetHashCode(FaturaBO fatura) => fatura.Id;

        private string DescricaoDosProdutosItens() {
            List<NotaFiscalDeSaidaBO.Item> nFSsaidaItems = this.ItensDasNotasFiscaisDeSaida;
            if (nFSsaidaItems == null || !nFSsaidaItems.Any<NotaFiscalDeSaidaBO.Item>())
                return null;
            // Items with no stock item id are left out.
            ILookup<int?, NotaFiscalDeSaidaBO.Item> lookup = nFSsaidaItems.Where<NotaFiscalDeSaidaBO.Item>(i => i.IdItem.HasValue).ToLookup<NotaFiscalDeSaidaBO.Item, int?>(i => i.IdItem);
            List<string> items = new List<string>();
            foreach (IGrouping<int?, NotaFiscalDeSaidaBO.Item> grouping in (IEnumerable<IGrouping<int?, NotaFiscalDeSaidaBO.Item>>)lookup) {
                decimal num = grouping.Sum<NotaFiscalDeSaidaBO.Item>(p => p.Quantidade);
                string abreviatura = grouping.First<NotaFiscalDeSaidaBO.Item>().UnidadeDeMedida.Abreviatura;
                string nome = grouping.First<NotaFiscalDeSaidaBO.Item>().ItemDeEstoque.Nome;
                items.Add(string.Format("{0:#,###.####} {1} DE {2}", num, abreviatura, nome).ToUpper());
            }
            // Truncated to 150 characters. DescricaoDosProdutosNotasFiscais gives up instead of
            // truncating.
            return items.FromList(", ").Truncate(150);
        }

		private string DescricaoDosProdutosNotasFiscais() {
			List<NotaFiscalDeSaidaBO.Item> source = this.ItensDasNotasFiscaisDeSaida;
			if (source == null || !source.Any<NotaFiscalDeSaidaBO.Item>())
				return null;
			Dictionary<string, FaturaBO.Produto> dictionary = new Dictionary<string, FaturaBO.Produto>();
			foreach (NotaFiscalDeSaidaBO.Item obj in source)
			{
				FaturaBO.Produto produto;
				// Items are grouped by trimmed, upper-cased specification, so differences in case
				// or outer spaces merge into one line.
				string key = obj.Especificacoes.Trim().ToUpper();
				if (dictionary.ContainsKey(key))
				  produto = dictionary[key];
				else
				{
				  produto = new FaturaBO.Produto()
				  {
				    Discriminacao = key,
				    Unidade = obj.UnidadeDeMedida.Abreviatura.ToUpper()
				  };
				  dictionary.Add(key, produto);
				}
				produto.Quantidade += obj.Quantidade;
			}
			List<string> list = new List<string>();
			foreach (FaturaBO.Produto valueProduto in dictionary.Values)
				list.Add(string.Format("{0:#,###.####} {1} DE {2}", valueProduto.Quantidade, valueProduto.Unidade, valueProduto.Discriminacao));
			string s = list.FromList(", ");
			// Returns null when too long, so DescricaoDosProdutos falls back to the per-item form.
			return s.Length <= 150 ? s : null;
		}

		private string NomeHistoricoFatura() {
			string str = this.repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_FATURAS_DE_NOTAS_FISCAIS_DE_SAIDA") ?? "VENDAS A [NomeDoCliente] [Observacoes]";
			// Placeholders in the system parameter are replaced. Reading the client name loads the
			// client, which throws if it is missing.
			string m = str.Replace("[NumeroDaFatura]", this.Id.ToString("#,##0")).Replace("[NomeDoCliente]", this.Cliente.Nome).Replace("[Observacoes]", this.Observacoes ?? string.Empty).Truncate(150);
			return m;
		}

		private List<NotaFiscalDeSaidaBO> SetNFSaida() {
			if (!this.IdsNotasFiscais.Any<int>())
				return null;
			this.notasFiscaisDeSaida = this.repositorio.NotasFiscaisDeSaida.Lista(this.IdsNotasFiscais);
			// Throws when any note id does not resolve to a note.
			if (this.notasFiscaisDeSaida.Count != this.IdsNotasFiscais.Count)
				throw new Exception("Uma ou mais notas fiscais de saída não foram encontradas!");
			this.repositorio.Associa(this.notasFiscaisDeSaida);
			return this.notasFiscaisDeSaida;
		}

		private class Produto
		{
			public decimal Quantidade { get; set; }

			public string Unidade { get; set; }

			public string Discriminacao { get; set; }
		}
	}
}
