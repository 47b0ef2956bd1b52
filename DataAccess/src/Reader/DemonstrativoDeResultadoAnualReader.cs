/*
 * Builds an annual result statement as a three-level tree: one section line per report group,
 * synthetic account lines under each section and analytic account lines under those.
 * GeraDemonstrativo runs a fixed pipeline over the shared demonstrativo and filtro fields: header,
 * tree skeleton, ledger values, optional stock projections, totals and indicators, removal of zero
 * lines, reshaping by the chosen grade, then sorting. Each step reads what the previous one left
 * in the tree, so the call order matters. Ledger entries are reduced to one debit and credit total
 * per account, after an optional conversion into another currency.
 */
using Constants;
using DataAccess.DBView;
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader {
  public partial class DemonstrativoDeResultadoAnualReader : BasicReader {
    /// <summary>
    /// Computed once per instance: the first read queries the "VERTICAL" system parameter and
    /// stores the comparison in the nullable field, and later reads return the stored value without
    /// querying again.
    /// </summary>
    bool IsVerticalServicos =>
      isVerticalServicos == null
        ? (bool)(isVerticalServicos = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL") == "Serviços")
        : Convert.ToBoolean(isVerticalServicos);

    readonly Domain.interfaces.IRepositorio repositorio = new Context.Repositorio();
    /// <summary>
    /// Every pipeline step writes into this single instance, which GeraDemonstrativo returns once
    /// the steps are done.
    /// </summary>
    readonly DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO demonstrativo = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO { Detalhes = new List<DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO>() };
    /// <summary>
    /// Set at the start of GeraDemonstrativo and read by every step after it, so no step may run
    /// before it is assigned.
    /// </summary>
    DataTransfer.DTO.FiltroDoDemonstrativoDeResultadoAnualDTO filtro;
    bool? isVerticalServicos;

    /// <summary>
    /// Order of the steps: values need the skeleton from carregaHierarquia, and projections must
    /// come before calcula so their lines count in the totals. Removal and grade come after calcula
    /// because they use ValorTotal, and sorting comes last so it sees the final shape.
    /// </summary>
    public DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO GeraDemonstrativo(DataTransfer.DTO.FiltroDoDemonstrativoDeResultadoAnualDTO filtro) {
      this.filtro = filtro;
      carregaCabecalho();
      carregaHierarquia();
      carregaValores();
      if (filtro.IncluirProjecaoDeResultadosAgricolas) projetaValoresDosEstoques();
      calcula();
      removeContasSemMovimentacao();
      aplicaGrauEscolhido();
      // An Ordem value not listed here leaves the lines in the order the hierarchy and projection
      // steps produced.
      switch (filtro.Ordem) {
        case "Classificação":
          ordenaPorClassificacao();
          break;

        case "Valor":
          ordenaPorValor();
          break;

        case "Alfabética":
          ordenaPorNomeDaConta();
          break;
      }
      return demonstrativo;
    }

    void carregaCabecalho() {
      // An IdAnoAgricola of 0 means no year is looked up, so the header's year text stays null.
      AnoAgricolaBO anoAgricola = filtro.IdAnoAgricola == 0 ? null : repositorio.AnosAgricolas.ConsultaAno(filtro.IdAnoAgricola);
      List<EmpresaBO> empresas = repositorio.Empresas.ListaEmpresasPermitidas(filtro.IdsEmpresas);
      List<DataTransfer.DTO.UnidadeDeNegocioDTO> unidades = new UnidadeDeNegocioReader().ListaUnidades(filtro.IdsUnidadesDeNegocio);
      // A name is shown only when exactly one company or unit matched, so both zero and several
      // matches show "Várias".
      demonstrativo.Cabecalho = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.CabecalhoDTO {
        AnoAgricola = anoAgricola?.AnoFormatado,
        Empresas = empresas.Count == 1 ? empresas.First().Nome : "Várias",
        Unidades = unidades.Count == 1 ? unidades.First().Nome : "Várias",
        IncluirLancamentosSemUnidadeDefinida = filtro.IncluirLancamentosSemUnidadeDefinida ? "Sim" : "Não"
      };
      // The label-to-value pairs repeat the header fields so the output can print them as a
      // generic list.
      demonstrativo.Cabecalho.Descricoes = new Dictionary<string, string> {
        {"Ano:", demonstrativo.Cabecalho.AnoAgricola},
        {"Empresas:", demonstrativo.Cabecalho.Empresas},
        {"Unidades de negócio:", demonstrativo.Cabecalho.Unidades},
        {"Lançamentos sem unidade:", demonstrativo.Cabecalho.IncluirLancamentosSemUnidadeDefinida}
      };
    }

    void carregaHierarquia() {
      // Accounts whose group is "NÃO SE APLICA" never enter the statement.
      IOrderedEnumerable<ContaContabilBO> query = repositorio.ContasContabeis.ListaContas().Where(conta => conta.GrupoDoDRE != "NÃO SE APLICA").OrderBy(conta => conta.GrupoDoDreComEbitda);
      List<ContaContabilBO> contas = query.ToList();
      int grauAnalitico = repositorio.GrausDeContasContabeis.ConsultaMaiorGrau();
      // Only two grades are used: the highest grade is the analytic level and the grade just below
      // it is the synthetic level. For example, if the highest grade is 4, synthetic lines are
      // grade 3 accounts and their children are grade 4 accounts.
      int grauSintetico = grauAnalitico - 1;
      List<ContaContabilBO> sinteticas = contas.Where(c => c.GrupoDoDRE != null && c.Grau == grauSintetico).ToList();
      // Analytic accounts are grouped by parent id, so analiticas[id] gives the children of a
      // synthetic account, or an empty sequence when it has none.
      ILookup<int?, ContaContabilBO> analiticas = contas.Where(c => c.GrupoDoDRE != null && c.Grau == grauAnalitico).ToLookup(c => c.IdContaMae);
      // Every report group gets a grade 0 section line even if no account falls in it, because
      // calcula later looks the indicator sections up by name.
      foreach (string grupoDoDRE in Constants.Constants.GruposDoDRE.GruposParaRelatorio) {
        DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO linhaRaiz = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
          Grau = 0,
          NomeDaConta = grupoDoDRE,
          Detalhes = new List<DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO>()
        };
        demonstrativo.Detalhes.Add(linhaRaiz);

        // A synthetic account whose children span several groups gets a separate line object under
        // each matching section, each holding only the children of that group.
        foreach (ContaContabilBO sintetica in sinteticas) {
          DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO linha = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
            IdConta = sintetica.Id,
            IsEbitda = sintetica.IsEbitda,
            Grau = sintetica.Grau,
            Natureza = sintetica.Natureza,
            Classificacao = sintetica.Classificacao,
            NomeDaConta = $"{sintetica.Nome} ({sintetica.CodigoReduzido})",
            GrupoDoDRE = grupoDoDRE,
            Detalhes = new List<DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO>()
          };
          // Children are matched on GrupoDoDreComEbitda, not GrupoDoDRE, so the EBITDA-aware
          // grouping decides which section an analytic account lands in.
          List<ContaContabilBO> analiticasDestaSintetica = analiticas[sintetica.Id].Where(c => c.GrupoDoDreComEbitda == grupoDoDRE).ToList();
          // The synthetic line is attached to the section only after it is known to have at least
          // one child in this group.
          if (!analiticasDestaSintetica.Any()) continue;
          linhaRaiz.Detalhes.Add(linha);
          foreach (ContaContabilBO analitica in analiticasDestaSintetica) {
            // Analytic lines are created without a Detalhes list. Later steps check for null
            // before walking below them.
            DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO linhaAnalitica = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
              IdConta = analitica.Id,
              IsEbitda = analitica.IsEbitda,
              Grau = analitica.Grau,
              Natureza = analitica.Natureza,
              Classificacao = analitica.Classificacao,
              NomeDaConta = $"{analitica.Nome} ({analitica.CodigoReduzido})",
              GrupoDoDRE = grupoDoDRE
            };
            linha.Detalhes.Add(linhaAnalitica);
          }
        }
      }
    }

    /// <summary>
    /// The nested local functions capture partidas and movimentosDic, so they only work within this
    /// method after those variables are set.
    /// </summary>
    void carregaValores() {
      //----Carrega partidas
      List<Partida> partidas = listaPartidasLimitandoPelasDimensoesFiltradas();

      // Any currency id other than 1 triggers the conversion; id 1 keeps the stored values as they
      // are.
      if (filtro.IdMoeda != 1) {
        //----Obtém dados complementares
        ILookup<int, Fatura> faturas = listaFaturas();

        //---Converte os lançamentos em relação a Fatura quando a moeda for diferente de Real
        Converte(faturas);
      }

      //---Cria movimentos a partir das partidas
      Dictionary<int, Movimento> movimentosDic = criaMovimentos(partidas);

      //---Acumula e preenche os valores das contas analíticas
      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe in demonstrativo.Detalhes) {
        // Only analytic lines receive values here. Synthetic and section totals are filled later
        // by calcula.
        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO itemSintetico in detalhe.Detalhes) {
          foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO itemAnalitico in itemSintetico.Detalhes)
            acumula(itemAnalitico);
        }
      }
      List<Partida> listaPartidasLimitandoPelasDimensoesFiltradas() {
        bool naoHaFiltrosDimensionais = !filtro.IdsProjetos.Any() && !filtro.IdsCentrosDeCusto.Any();
        // Without project or cost-centre filters the plain query is used; otherwise the
        // dimensional query also receives the "only other projects / cost centres" flags.
        if (naoHaFiltrosDimensionais)
          return ConsultaPartidasDebitoOuCredito(filtro.IdAnoAgricola, filtro.IdsEmpresas, filtro.IdsUnidadesDeNegocio, filtro.IncluirLancamentosSemUnidadeDefinida, filtro.IdCenario, filtro.DataInicial, filtro.DataFinal, filtro.IncluirLancamentosDeFechamento, filtro.IncluirLancamentosTransitorios);
        else
          return ConsultaPartidasDebitoOuCreditoComFiltroDimensional(filtro.IdAnoAgricola, filtro.IdsEmpresas, filtro.IdsUnidadesDeNegocio, filtro.IncluirLancamentosSemUnidadeDefinida, filtro.IdCenario, filtro.DataInicial, filtro.DataFinal, filtro.IdsProjetos, filtro.IdsCentrosDeCusto, filtro.ApenasDemaisProjetos, filtro.ApenasDemaisCentrosDeCusto, filtro.IncluirLancamentosDeFechamento, filtro.IncluirLancamentosTransitorios);
      }
      // Collects the invoice ids referenced by entries (duplicates included) and indexes the
      // fetched invoices by id.
      ILookup<int, Fatura> listaFaturas() {
        List<int> idsFaturas = partidas
          .Where(r => r.IdFatura.HasValue)
          .Select(r => r.IdFatura.Value)
          .ToList();
        List<Fatura> faturas = ListaFaturasDoFinanceiro(idsFaturas);
        return faturas.ToLookup(c => c.IdFatura);
      }
      void Converte(ILookup<int, Fatura> faturas) {
        foreach (Partida partida in partidas.Where(r => r.IdFatura.HasValue)) {
          // When an invoice id has several matches the first is used; an entry whose invoice was
          // not found keeps its own reference date.
          Fatura fatura = faturas[partida.IdFatura.Value].FirstOrDefault();
          if (fatura == null) continue;
          // The exchange rate is taken on the invoice contract date rather than the entry date.
          partida.DataReferencia = fatura.DataDoContrato;
        }

        // The rate pool covers 30 days before the earliest date up to the latest date, matching
        // the 30-day look-back below. With no entries both ends fall back to today.
        DateTime primeiroDia = partidas.Any() ? partidas.Min(p => p.DataReferencia.Date) : DateTime.Today;
        DateTime ultimoDia = partidas.Any() ? partidas.Max(p => p.DataReferencia.Date) : DateTime.Today;
        // projetaValoresDosEstoques later reads the most recent rate from this pool, so this call
        // must happen before projections are built.
        repositorio.ValoresDeMoedas.CriaPool(filtro.IdMoeda, primeiroDia.AddDays(-30), ultimoDia);
        foreach (Partida partida in partidas) {
          // Dates after today use the most recent rate; other dates use the rate of that day or of
          // up to 30 days before it.
          ValorDeMoedaBO valorDaMoeda = partida.DataReferencia > DateTime.Today
            ? repositorio.ValoresDeMoedas.ConsultaValorMaisRecenteUsandoPool()
            : repositorio.ValoresDeMoedas.ConsultaValorUsandoPool(partida.DataReferencia.Date, 30);
          if (valorDaMoeda == null) throw new Exception($@"Não foi encontrada uma cotação da moeda para o dia {partida.DataReferencia:dd/MM/yyyy} ou para os 30 dias anteriores!");
          if (valorDaMoeda.ValorCompra <= 0m) throw new Exception($@"A cotação da moeda no dia {partida.DataReferencia:dd/MM/yyyy} é inválida!");
          if (partida.Valor != decimal.Zero &&
              valorDaMoeda.ValorCompra != 0m) {
            // decimal.Round(x, 2) uses banker's rounding: for example 1000 / 5.25 = 190.476...
            // becomes 190.48, while a midpoint such as 0.125 becomes 0.12.
            partida.Valor = decimal.Round(partida.Valor / valorDaMoeda.ValorCompra, 2);
          }
        }
      }

      // Entries whose Natureza is neither "DEBITO" nor "CREDITO" still create a group but add
      // nothing to either sum. Grouping by account makes the dictionary keys unique.
      Dictionary<int, Movimento> criaMovimentos(List<Partida> _partidas) {
        var query = _partidas.GroupBy(partida => partida.IdConta)
          .Select(grupo => new Movimento {
            IdConta = grupo.Key,
            ValorDosDebitos = grupo.Sum(p => p.Natureza == "DEBITO" ? p.Valor : 0),
            ValorDosCreditos = grupo.Sum(p => p.Natureza == "CREDITO" ? p.Valor : 0),
          });
        return query.ToDictionary(m => m.IdConta);
      }
      // Accounts with no entries keep their default ValorTotal and are removed later by
      // removeContasSemMovimentacao.
      void acumula(DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe) {
        //----Pula as linhas sem conta contabil 
        if (detalhe.GrupoDoDRE == null) return;
        //----Pula as linhas sem partidas
        if (!movimentosDic.ContainsKey(detalhe.IdConta)) return;

        Movimento movimento = movimentosDic[detalhe.IdConta];

        decimal valorDosDebitos = movimento.ValorDosDebitos;
        decimal valorDosCreditos = movimento.ValorDosCreditos;
        // Every nature other than "DEVEDORA" is treated as credit-natured, giving credits minus
        // debits. For "DEVEDORA" both sides are negated, giving debits minus credits: debits 500
        // and credits 200 give 300 for a debit-natured account and -300 otherwise.
        if (detalhe.Natureza == "DEVEDORA") {
          valorDosDebitos = -valorDosDebitos;
          valorDosCreditos = -valorDosCreditos;
        }
        detalhe.ValorTotal = valorDosCreditos - valorDosDebitos;
      }
    }

    /// <summary>
    /// Per-account sums of one run's entries, used only inside carregaValores.
    /// </summary>
    class Movimento {
      public int IdConta { get; set; }
      public decimal ValorDosCreditos { get; set; }
      public decimal ValorDosDebitos { get; set; }
    }

    /// <summary>
    /// One ledger entry as returned by the entry queries. Valor and DataReferencia are overwritten
    /// in place when a currency conversion runs.
    /// </summary>
    class Partida {
      public DateTime DataReferencia { get; set; }
      public int IdConta { get; set; }
      public int? IdFatura { get; set; }
      public string Origem { get; set; }
      public string GrupoDoDRE { get; set; }
      public string Natureza { get; set; }
      public decimal Valor { get; set; }
    }

    /// <summary>
    /// Only the id and contract date of an invoice are read, to re-date entries before conversion.
    /// </summary>
    class Fatura {
      public int IdFatura { get; set; }
      public DateTime DataDoContrato { get; set; }
    }

    /// <summary>
    /// Adds estimated stock revenue, deduction and, optionally, cost lines to the tree with their
    /// values already set, so acumula is bypassed and calcula picks them up through the section
    /// sums.
    /// </summary>
    void projetaValoresDosEstoques() {
      // Injected leaves take the analytic grade and their wrapper lines the grade below it,
      // matching the grades of real accounts.
      int maiorGrau = repositorio.GrausDeContasContabeis.ConsultaMaiorGrau();

      //-----Obtém as receitas estimadas
      List<int> idsLocais = repositorio.LocaisDeArmazenagem.ListaIdsDosLocaisPermitidos();
      // Projections are kept only when they belong to the scenario, have positive gross revenue,
      // have a business unit among the filtered ones, are in a filtered company and sit in a
      // permitted storage location. The inner join also drops rows whose location id has no
      // storage-location record.
      List<ProjecaoDeValorDeEstoqueDBView> receitas =
        (from receita in Db.GetTable<ProjecaoDeValorDeEstoqueDBView>()
         join localDeArmazenagem in Db.GetTable<LocalDeArmazenagemEntity>()
           on receita.IdLocal equals localDeArmazenagem.Id
         where
           receita.IdCenario == filtro.IdCenario
           && receita.ReceitaBruta > 0
           && filtro.IdsEmpresas.Contains(receita.IdEmpresa)
           && receita.IdUnidadeDeNegocio != null && filtro.IdsUnidadesDeNegocio.Contains(receita.IdUnidadeDeNegocio.Value)
           && idsLocais.Contains(receita.IdLocal)
         orderby receita.NomeDoItem
         select receita
        ).ToList();

      // Reuses the rate pool created in carregaValores under the same currency condition, and
      // applies the latest rate to every projection rather than a dated one.
      if (filtro.IdMoeda != 1) {
        Domain.Financeiro.ValorDeMoedaBO valorDaMoeda = repositorio.ValoresDeMoedas.ConsultaValorMaisRecenteUsandoPool();
        // A zero rate skips the conversion and leaves the amounts in the stored currency.
        if (valorDaMoeda.ValorCompra != 0) {
          foreach (ProjecaoDeValorDeEstoqueDBView receita in receitas) {
            receita.PrecoBruto = decimal.Round(receita.PrecoBruto / valorDaMoeda.ValorCompra, 2);
            receita.ReceitaBruta = decimal.Round(receita.ReceitaBruta / valorDaMoeda.ValorCompra, 2);
            receita.DescontosDaReceitaBruta = decimal.Round(receita.DescontosDaReceitaBruta / valorDaMoeda.ValorCompra, 2);
            receita.Custo = decimal.Round(receita.Custo / valorDaMoeda.ValorCompra, 2);
          }
        }
      }

      //----Injeta as novas contas no detalhamento da receita bruta
      Domain.Financeiro.MoedaBO moeda = repositorio.Moedas.ConsultaMoeda(filtro.IdMoeda);
      // Each projected line is added under a synthetic line of its own at the end of its
      // section's child list, so that it counts in the section's total and the lines keep the
      // item-name order.
      foreach (ProjecaoDeValorDeEstoqueDBView receita in receitas) {
        DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO contaReceitaBrutaEstimada;
        // Revenue lines are credit-natured and carry the gross revenue. The label shows quantity,
        // currency symbol and gross price per sack, with the symbol left empty when the currency
        // is not found.
        adicionaNaSecao(contaReceitaBrutaEstimada = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
          IdConta = 0,
          Grau = maiorGrau,
          Natureza ="CREDORA",
          NomeDaConta = $"*** Estoque de {receita.NomeDoItem} {receita.NomeDoLocal} ({receita.QuantidadeAtual:#,##0} Kg a {moeda?.Simbolo} {receita.PrecoBruto:#,##0.00}/saca)",
          GrupoDoDRE = "RECEITA BRUTA",
          ValorTotal = receita.ReceitaBruta
        });
      }

      //----Injeta as novas contas no detalhamento da dedução
      foreach (ProjecaoDeValorDeEstoqueDBView receita in receitas) {
        DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO contaDescontoEstimado;
        // Deduction lines carry the discount as a positive debit amount, which calcula subtracts
        // through the deductions section.
        adicionaNaSecao(contaDescontoEstimado = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
          IdConta = 0,
          Grau = maiorGrau,
          Natureza = "DEVEDORA",
          NomeDaConta = $"*** Estoque de {receita.NomeDoItem} {receita.NomeDoLocal} ({receita.PercentagemDeDesconto:0.00}%)",
          GrupoDoDRE = "DEDUÇÕES DA RECEITA BRUTA",
          ValorTotal = receita.DescontosDaReceitaBruta
        });
      }

      //----Injeta as novas contas no detalhamento do custo
      if (filtro.CriterioDeApuracao == "Custos dos Produtos Vendidos") {
        // Cost lines are added only when the calculation criterion is "Custos dos Produtos
        // Vendidos"; otherwise the projection affects revenue and deductions only.
        foreach (ProjecaoDeValorDeEstoqueDBView receita in receitas) {
          DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO contaCustoEstimado;
          adicionaNaSecao(contaCustoEstimado = new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
            IdConta = 0,
            Grau = maiorGrau,
            Natureza = "DEVEDORA",
            NomeDaConta = $"*** Estoque de {receita.NomeDoItem} {receita.NomeDoLocal} ({receita.QuantidadeAtual:#,##0} Kg)",
            GrupoDoDRE = "CUSTOS",
            ValorTotal = receita.Custo
          });
        }
      }
    }

    /// <summary>
    /// A section line of grade 0 named after the line's group must exist, or First throws. The
    /// wrapper gets no ValorTotal of its own; calcula gives it the sum of its single child.
    /// </summary>
    void adicionaNaSecao(DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO conta) {
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO secao =
        demonstrativo.Detalhes.First(d => d.NomeDaConta == conta.GrupoDoDRE && d.Grau == 0);
      secao.Detalhes.Add(new DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO {
        IdConta = conta.IdConta,
        Grau = conta.Grau - 1,
        Natureza = conta.Natureza,
        NomeDaConta = conta.NomeDaConta,
        GrupoDoDRE = conta.GrupoDoDRE,
        Detalhes = new List<DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO> { conta }
      });
    }

    /// <summary>
    /// Totals are built bottom-up over two levels, and the derived sections are then overwritten
    /// with formulas, each one using the result computed just before it.
    /// </summary>
    void calcula() {
      //----Calcula os totais a partir dos itens analíticos
      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe in demonstrativo.Detalhes) {
        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO itemSintetico in detalhe.Detalhes) {
          // Analytic values come from acumula or from the projections. A synthetic total is the
          // plain sum of its children, with no further sign change.
          itemSintetico.ValorTotal = itemSintetico.Detalhes.Sum(d => d.ValorTotal);
        }
        detalhe.ValorTotal = detalhe.Detalhes.Sum(d => d.ValorTotal);
      }

      //----Calcula os indicadores
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDaReceitaBruta =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "RECEITA BRUTA");
      // Every section named in these lookups must exist in the report groups, since a missing one
      // yields null and the assignments below would throw.
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeDeducoes =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "DEDUÇÕES DA RECEITA BRUTA");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDaReceitaLiquida =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "RECEITA LÍQUIDA");
      // Worked chain: gross 1000 minus deductions 100 gives net revenue 900.
      detalheDaReceitaLiquida.ValorTotal = detalheDaReceitaBruta.ValorTotal - detalheDeDeducoes.ValorTotal;

      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeCustos =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "CUSTOS");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeCustosProdVendidos =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "CUSTOS DOS PRODUTOS VENDIDOS");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDoLucroBruto =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "LUCRO BRUTO");
      // Continuing: 900 minus costs 300 minus cost of goods sold 200 gives gross profit 400.
      detalheDoLucroBruto.ValorTotal = detalheDaReceitaLiquida.ValorTotal - detalheDeCustos.ValorTotal - detalheDeCustosProdVendidos.ValorTotal;

      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeDespesas =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "DESPESAS");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeEbitda =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "EBITDA");
      // Continuing: 400 minus expenses 150 gives EBITDA 250.
      detalheDeEbitda.ValorTotal = detalheDoLucroBruto.ValorTotal - detalheDeDespesas.ValorTotal;
      
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeEbit =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "JUROS, IR, DEPRECIAÇÕES");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDoResultadoOperacional =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "RESULTADO OPERACIONAL");
      // Continuing: 250 minus interest, tax and depreciation 50 gives operating result 200.
      detalheDoResultadoOperacional.ValorTotal = detalheDeEbitda.ValorTotal - detalheDeEbit.ValorTotal;

      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeReceitasNaoOperacionais =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "RECEITAS NÃO OPERACIONAIS");
      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDeDespesasNaoOperacionais =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "DESPESAS NÃO OPERACIONAIS");

      DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheDoResultado =
        demonstrativo.Detalhes.FirstOrDefault(d => d.NomeDaConta == "RESULTADO");

      // Finishing: 200 plus non-operating revenue 30 minus non-operating expenses 10 gives a
      // result of 220.
      detalheDoResultado.ValorTotal = detalheDoResultadoOperacional.ValorTotal + detalheDeReceitasNaoOperacionais.ValorTotal - detalheDeDespesasNaoOperacionais.ValorTotal;
    }

    /// <summary>
    /// Runs after calcula, because the indicator lookups there need the optional sections that this
    /// step may drop.
    /// </summary>
    void removeContasSemMovimentacao() {
      // Only these sections are dropped when they total zero; every other section line stays even
      // at zero.
      List<string> contasNaoObrigatorias = new List<string> { "CUSTOS", "DESPESAS", "CUSTOS DOS PRODUTOS VENDIDOS" };

      demonstrativo.Detalhes = demonstrativo.Detalhes
        .Where(d => d.ValorTotal != 0 || !contasNaoObrigatorias.Contains(d.NomeDaConta))
        .ToList();

      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe in demonstrativo.Detalhes) {
        // Synthetic lines totalling zero are removed with all their children, even when those
        // children cancel out, such as +100 and -100.
        detalhe.Detalhes = detalhe.Detalhes
          .Where(d => d.ValorTotal != 0)
          .ToList();

        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheSintetico in detalhe.Detalhes) {
          detalheSintetico.Detalhes = detalheSintetico.Detalhes
            .Where(d => d.ValorTotal != 0)
            .ToList();
        }
      }
    }

    /// <summary>
    /// "Sintético" leaves only section lines. "Analítico sem hierarquia" moves analytic lines
    /// directly under their section. Any other value keeps all three levels.
    /// </summary>
    void aplicaGrauEscolhido() {
      switch (filtro.Grau) {
        case "Sintético":
          foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe in demonstrativo.Detalhes)
            detalhe.Detalhes = null;
          break;

        case "Analítico sem hierarquia":
          foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalhe in demonstrativo.Detalhes) {
            // The copy is needed because the same list is cleared and then refilled from the
            // synthetic lines.
            List<DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO> detalhesSinteticos = detalhe.Detalhes.ToList();
            detalhe.Detalhes.Clear();
            foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheSintetico in detalhesSinteticos) {
              detalhe.Detalhes.AddRange(detalheSintetico.Detalhes);
              // The emptied synthetic lines are detached from the tree and lose their children.
              detalheSintetico.Detalhes = null;
            }
          }
          break;
      }
    }

    /// <summary>
    /// Sections keep their report-group order; only the two levels below them are sorted. The null
    /// checks cover lines emptied by aplicaGrauEscolhido and analytic lines that never had
    /// children.
    /// </summary>
    void ordenaPorClassificacao() {
      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheRaiz in demonstrativo.Detalhes) {
        if (detalheRaiz.Detalhes == null) continue;
        // Projected wrapper lines have no Classificacao, and the default comparer places null
        // before any string, so they come first.
        detalheRaiz.Detalhes = detalheRaiz.Detalhes.OrderBy(d => d.Classificacao).ToList();
        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheSintetico in detalheRaiz.Detalhes) {
          if (detalheSintetico.Detalhes == null) continue;
          detalheSintetico.Detalhes = detalheSintetico.Detalhes.OrderBy(d => d.Classificacao).ToList();
        }
      }
    }

    void ordenaPorValor() {
      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheRaiz in demonstrativo.Detalhes) {
        if (detalheRaiz.Detalhes == null) continue;
        // Sorted from highest to lowest value. The sort is stable, so lines with equal values keep
        // their previous relative order.
        detalheRaiz.Detalhes = detalheRaiz.Detalhes.OrderByDescending(d => d.ValorTotal).ToList();
        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheSintetico in detalheRaiz.Detalhes) {
          if (detalheSintetico.Detalhes == null) continue;
          detalheSintetico.Detalhes = detalheSintetico.Detalhes.OrderByDescending(d => d.ValorTotal).ToList();
        }
      }
    }

    void ordenaPorNomeDaConta() {
      foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheRaiz in demonstrativo.Detalhes) {
        if (detalheRaiz.Detalhes == null) continue;
        // NomeDaConta begins with the account name and ends with the code in parentheses, so this
        // orders by name and, where names are equal, by code.
        detalheRaiz.Detalhes = detalheRaiz.Detalhes.OrderBy(d => d.NomeDaConta).ToList();
        foreach (DataTransfer.DTO.DemonstrativoDeResultadoAnualDTO.DetalheDTO detalheSintetico in detalheRaiz.Detalhes) {
          if (detalheSintetico.Detalhes == null) continue;
          detalheSintetico.Detalhes = detalheSintetico.Detalhes.OrderBy(d => d.NomeDaConta).ToList();
        }
      }
    }
  }
}
