/*
 * Models a service invoice with its header fields and four child lists, and derives a revenue
 * accounting entry, a tax accounting entry, a receivable invoice and an access key from them.
 * Setters raise PropertyChanged only when the value really changes. The setters of IdEmpresa,
 * IdCliente, Imposto.IdImposto and Receita.IdContaContabil clear a cached record, and the matching
 * getter reloads it through the shared repository. Children are attached with the Adiciona
 * methods, which copy Id and repository and subscribe NotaChanged so the note's "Id" and
 * "Repositorio" notifications reach them. Atualiza replaces all state from a DTO, and
 * VerificaPreCondicoesDeCancelamento is meant to run before CancelaNota.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using Infra;
using Infra.TypeExtension;
using Domain.Vendas;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using DataTransfer.DTO;

namespace Domain.Servicos
{
  /// <summary>
  /// Service invoice business object. It owns items, taxes, revenues and reimbursements, and builds
  /// the accounting entries, the receivable invoice and the access key.
  /// </summary>
  public class NotaFiscalDeServicosBO : BasicBO
  {
    #region Campos
    private int idEmpresa;
    /// <summary>
    /// Cache behind the Empresa getter. Null means the company has not been loaded yet, or a change
    /// of IdEmpresa has invalidated it.
    /// </summary>
    EmpresaBO empresa;
    private int idCliente;
    /// <summary>
    /// Cache behind the Cliente getter. The IdCliente setter sets it back to null, so the next read
    /// queries the repository again.
    /// </summary>
    ClienteFornecedorBO cliente;
    private int? idCfop;
    private string serie;
    /// <summary>
    /// Feeds the history text of both entries, the invoice item text, the duplicate document number
    /// and the access key, and each of these formats it differently.
    /// </summary>
    private int numeroDaNota;
    private string codigoDeVerificacao;
    private DateTime dataDeEmissao;
    private string nomeDoCliente;
    private string nomeFantasiaDoCliente;
    private string enderecoDoCliente;
    private string cepDoCliente;
    private string municipioDoCliente;
    private string estadoDoCliente;
    private string emailDoCliente;
    private string cnpjCpfDoCliente;
    private string inscricaoEstadualDoCliente;
    private string condicoesDePagamento;
    /// <summary>
    /// Nullable, but GeraFatura reads DataDeVencimento.Value. It must be set before an invoice is
    /// generated, or that call throws InvalidOperationException.
    /// </summary>
    private DateTime? dataDeVencimento;
    /// <summary>
    /// The divisor when ContabilizaImpostos splits each tax over the revenues. It is also the
    /// starting amount from which ContabilizaReceita subtracts the two discounts.
    /// </summary>
    private decimal valorTotalDosServicos;
    private decimal valorDeducoes;
    private decimal valorDescontoIncondicionado;
    private decimal valorDescontoCondicionado;
    private decimal valorDoReembolso;
    private decimal valorTotalDaNota;
    private decimal valorImpostosRetidos;
    /// <summary>
    /// The customer debit in ContabilizaReceita and every amount on the invoice built by GeraFatura
    /// come from this value.
    /// </summary>
    private decimal valorTotalLiquido;
    /// <summary>
    /// A non-null value means the note is cancelled. CancelaNota sets it to today, and the
    /// precondition check refuses a second cancellation.
    /// </summary>
    private DateTime? dataDoCancelamento;
    private string modoDeDescricaoDosServicos;
    /// <summary>
    /// Read together with numeroDaNota by VerificaPreCondicoesDeCancelamento to tell whether a RPS
    /// has been turned into a note.
    /// </summary>
    private int? numeroDoRPS;
    private int? idLoteDeRPS;
    private int? naturezaTributacaoMunicipal;
    private string optanteSimplesNacional;
    private string incentivadorCultural;
    private int? idRegimeTributacaoMunicipal;
    private int? idServicoISS;
    private string numeroDoEnderecoDoCliente;
    private string complementoDoEnderecoDoCliente;
    private string bairroDoCliente;
    private string codigoDoIbgeDoMunicipioDoCliente;
    private bool baseDeCalculoPersonalizada;
    private string inscricaoMunicipalDoCliente;
    private string nomeDoMunicipioDePrestacao;
    private string codigoDoIbgeDoMunicipioDePrestacao;
    /// <summary>
    /// Copied unchanged into both accounting entries and into the invoice.
    /// </summary>
    private int idAnoAgricola;
    private string discriminacaoDosServicos;
    private DateTime? dataDeReferencia;
    private string codigoCnae;
    /// <summary>
    /// Written by GeraChaveDeAcessoPlataformaGif, or copied from the DTO in Atualiza.
    /// </summary>
    private string chaveDeAcesso;
    private string linkNFSe;
    private string descricaoResumida;
    #endregion
    public int? IdCfop
    {
      get { return idCfop; }
      set
      {
        // The early return on an equal value keeps PropertyChanged from firing for no-op
        // assignments. Every setter in this class and its nested classes follows the same pattern,
        // so re-assigning the values already held raises nothing.
        if (idCfop == value) return;
        idCfop = value;
        OnPropertyChanged("IdCfop");
      }
    }

    // Campos persistentes
    public int IdEmpresa
    {
      get { return idEmpresa; }
      set
      {
        if (idEmpresa == value) return;
        idEmpresa = value;
        // Raises Empresa so that bindings reload it. The cache is cleared after both
        // notifications.
        OnPropertyChanged("Empresa");
        OnPropertyChanged("IdEmpresa");
        // The cache is cleared only after both notifications. A handler that reads Empresa while
        // they fire still gets the previously loaded company, not the one for the new id.
        empresa = null;
      }
    }
    public int IdCliente
    {
      get { return idCliente; }
      set
      {
        if (idCliente == value) return;
        idCliente = value;
        OnPropertyChanged("Cliente");
        OnPropertyChanged("IdCliente");
        // Same order as IdEmpresa. A handler reading Cliente during these notifications sees the
        // old cached customer, and the first read after the setter returns loads the new one.
        cliente = null;
      }
    }

    public string Serie
    {
      get { return serie; }
      set
      {
        if (serie == value) return;
        serie = value;
        OnPropertyChanged("Serie");
      }
    }



    public int NumeroDaNota
    {
      get { return numeroDaNota; }
      set
      {
        if (numeroDaNota == value) return;
        numeroDaNota = value;
        OnPropertyChanged("NumeroDaNota");
      }
    }

    public string CodigoDeVerificacao
    {
      get { return codigoDeVerificacao; }
      set
      {
        if (codigoDeVerificacao == value) return;
        codigoDeVerificacao = value;
        OnPropertyChanged("CodigoDeVerificacao");
      }
    }

    /// <summary>
    /// Its date part, without the time, becomes DataReferencia of both accounting entries. The full
    /// value is copied to the invoice.
    /// </summary>
    public DateTime DataDeEmissao
    {
      get { return dataDeEmissao; }
      set
      {
        if (dataDeEmissao == value) return;
        dataDeEmissao = value;
        OnPropertyChanged("DataDeEmissao");
      }
    }

    public string NomeDoCliente
    {
      get { return nomeDoCliente; }
      set
      {
        if (nomeDoCliente == value) return;
        nomeDoCliente = value;
        OnPropertyChanged("NomeDoCliente");
      }
    }

    public string NomeFantasiaDoCliente
    {
      get { return nomeFantasiaDoCliente; }
      set
      {
        if (nomeFantasiaDoCliente == value) return;
        nomeFantasiaDoCliente = value;
        OnPropertyChanged("NomeFantasiaDoCliente");
      }
    }

    public string EnderecoDoCliente
    {
      get { return enderecoDoCliente; }
      set
      {
        if (enderecoDoCliente == value) return;
        enderecoDoCliente = value;
        OnPropertyChanged("EnderecoDoCliente");
      }
    }

    public string CepDoCliente
    {
      get { return cepDoCliente; }
      set
      {
        if (cepDoCliente == value) return;
        cepDoCliente = value;
        OnPropertyChanged("CepDoCliente");
      }
    }

    public string MunicipioDoCliente
    {
      get { return municipioDoCliente; }
      set
      {
        if (municipioDoCliente == value) return;
        municipioDoCliente = value;
        OnPropertyChanged("MunicipioDoCliente");
      }
    }

    public string EstadoDoCliente
    {
      get { return estadoDoCliente; }
      set
      {
        if (estadoDoCliente == value) return;
        estadoDoCliente = value;
        OnPropertyChanged("EstadoDoCliente");
      }
    }

    public string EmailDoCliente
    {
      get { return emailDoCliente; }
      set
      {
        if (emailDoCliente == value) return;
        emailDoCliente = value;
        OnPropertyChanged("EmailDoCliente");
      }
    }

    public string CnpjCpfDoCliente
    {
      get { return cnpjCpfDoCliente; }
      set
      {
        if (cnpjCpfDoCliente == value) return;
        cnpjCpfDoCliente = value;
        OnPropertyChanged("CnpjCpfDoCliente");
      }
    }

    public string InscricaoEstadualDoCliente
    {
      get { return inscricaoEstadualDoCliente; }
      set
      {
        if (inscricaoEstadualDoCliente == value) return;
        inscricaoEstadualDoCliente = value;
        OnPropertyChanged("InscricaoEstadualDoCliente");
      }
    }

    public string CondicoesDePagamento
    {
      get { return condicoesDePagamento; }
      set
      {
        if (condicoesDePagamento == value) return;
        condicoesDePagamento = value;
        OnPropertyChanged("CondicoesDePagamento");
      }
    }

    public DateTime? DataDeVencimento
    {
      get { return dataDeVencimento; }
      set
      {
        if (dataDeVencimento == value) return;
        dataDeVencimento = value;
        OnPropertyChanged("DataDeVencimento");
      }
    }

    public decimal ValorTotalDosServicos
    {
      get { return valorTotalDosServicos; }
      set
      {
        if (valorTotalDosServicos == value) return;
        valorTotalDosServicos = value;
        OnPropertyChanged("ValorTotalDosServicos");
      }
    }

    public decimal ValorDeducoes
    {
      get { return valorDeducoes; }
      set
      {
        if (valorDeducoes == value) return;
        valorDeducoes = value;
        OnPropertyChanged("ValorDeducoes");
      }
    }

    public decimal ValorDescontoIncondicionado
    {
      get { return valorDescontoIncondicionado; }
      set
      {
        if (valorDescontoIncondicionado == value) return;
        valorDescontoIncondicionado = value;
        OnPropertyChanged("ValorDescontoIncondicionado");
      }
    }

    public decimal ValorDescontoCondicionado
    {
      get { return valorDescontoCondicionado; }
      set
      {
        if (valorDescontoCondicionado == value) return;
        valorDescontoCondicionado = value;
        OnPropertyChanged("ValorDescontoCondicionado");
      }
    }

    public decimal ValorDoReembolso
    {
      get { return valorDoReembolso; }
      set
      {
        if (valorDoReembolso == value) return;
        valorDoReembolso = value;
        OnPropertyChanged("ValorDoReembolso");
      }
    }

    public decimal ValorTotalDaNota
    {
      get { return valorTotalDaNota; }
      set
      {
        if (valorTotalDaNota == value) return;
        valorTotalDaNota = value;
        OnPropertyChanged("ValorTotalDaNota");
      }
    }

    public decimal ValorImpostosRetidos
    {
      get { return valorImpostosRetidos; }
      set
      {
        if (valorImpostosRetidos == value) return;
        valorImpostosRetidos = value;
        OnPropertyChanged("ValorImpostosRetidos");
      }
    }

    public decimal ValorTotalLiquido
    {
      get { return valorTotalLiquido; }
      set
      {
        if (valorTotalLiquido == value) return;
        valorTotalLiquido = value;
        OnPropertyChanged("ValorTotalLiquido");
      }
    }

    public DateTime? DataDoCancelamento
    {
      get { return dataDoCancelamento; }
      set
      {
        if (dataDoCancelamento == value) return;
        dataDoCancelamento = value;
        OnPropertyChanged("DataDoCancelamento");
      }
    }

    public string ModoDeDescricaoDosServicos
    {
      get { return modoDeDescricaoDosServicos; }
      set
      {
        if (modoDeDescricaoDosServicos == value) return;
        modoDeDescricaoDosServicos = value;
        OnPropertyChanged("ModoDeDescricaoDosServicos");
      }
    }

    public int? NumeroDoRPS
    {
      get { return numeroDoRPS; }
      set
      {
        if (numeroDoRPS == value) return;
        numeroDoRPS = value;
        OnPropertyChanged("NumeroDoRPS");
      }
    }

    public int? IdLoteDeRPS
    {
      get { return idLoteDeRPS; }
      set
      {
        if (idLoteDeRPS == value) return;
        idLoteDeRPS = value;
        OnPropertyChanged("IdLoteDeRPS");
      }
    }

    public int? NaturezaTributacaoMunicipal
    {
      get { return naturezaTributacaoMunicipal; }
      set
      {
        if (naturezaTributacaoMunicipal == value) return;
        naturezaTributacaoMunicipal = value;
        OnPropertyChanged("NaturezaTributacaoMunicipal");
      }
    }

    public string OptanteSimplesNacional
    {
      get { return optanteSimplesNacional; }
      set
      {
        if (optanteSimplesNacional == value) return;
        optanteSimplesNacional = value;
        OnPropertyChanged("OptanteSimplesNacional");
      }
    }

    public string IncentivadorCultural
    {
      get { return incentivadorCultural; }
      set
      {
        if (incentivadorCultural == value) return;
        incentivadorCultural = value;
        OnPropertyChanged("IncentivadorCultural");
      }
    }

    public int? IdRegimeTributacaoMunicipal
    {
      get { return idRegimeTributacaoMunicipal; }
      set
      {
        if (idRegimeTributacaoMunicipal == value) return;
        idRegimeTributacaoMunicipal = value;
        OnPropertyChanged("IdRegimeTributacaoMunicipal");
      }
    }

    public int? IdServicoISS
    {
      get { return idServicoISS; }
      set
      {
        if (idServicoISS == value) return;
        idServicoISS = value;
        OnPropertyChanged("IdServicoISS");
      }
    }

    public string NumeroDoEnderecoDoCliente
    {
      get { return numeroDoEnderecoDoCliente; }
      set
      {
        if (numeroDoEnderecoDoCliente == value) return;
        numeroDoEnderecoDoCliente = value;
        OnPropertyChanged("NumeroDoEnderecoDoCliente");
      }
    }

    public string ComplementoDoEnderecoDoCliente
    {
      get { return complementoDoEnderecoDoCliente; }
      set
      {
        if (complementoDoEnderecoDoCliente == value) return;
        complementoDoEnderecoDoCliente = value;
        OnPropertyChanged("ComplementoDoEnderecoDoCliente");
      }
    }

    public string BairroDoCliente
    {
      get { return bairroDoCliente; }
      set
      {
        if (bairroDoCliente == value) return;
        bairroDoCliente = value;
        OnPropertyChanged("BairroDoCliente");
      }
    }

    public string CodigoDoIbgeDoMunicipioDoCliente
    {
      get { return codigoDoIbgeDoMunicipioDoCliente; }
      set
      {
        if (codigoDoIbgeDoMunicipioDoCliente == value) return;
        codigoDoIbgeDoMunicipioDoCliente = value;
        OnPropertyChanged("CodigoDoIbgeDoMunicipioDoCliente");
      }
    }

    public bool BaseDeCalculoPersonalizada
    {
      get { return baseDeCalculoPersonalizada; }
      set
      {
        if (baseDeCalculoPersonalizada == value) return;
        baseDeCalculoPersonalizada = value;
        OnPropertyChanged("BaseDeCalculoPersonalizada");
      }
    }

    public string InscricaoMunicipalDoCliente
    {
      get { return inscricaoMunicipalDoCliente; }
      set
      {
        if (inscricaoMunicipalDoCliente == value) return;
        inscricaoMunicipalDoCliente = value;
        OnPropertyChanged("InscricaoMunicipalDoCliente");
      }
    }

    public string NomeDoMunicipioDePrestacao
    {
      get { return nomeDoMunicipioDePrestacao; }
      set
      {
        if (nomeDoMunicipioDePrestacao == value) return;
        nomeDoMunicipioDePrestacao = value;
        OnPropertyChanged("NomeDoMunicipioDePrestacao");
      }
    }

    public string CodigoDoIbgeDoMunicipioDePrestacao
    {
      get { return codigoDoIbgeDoMunicipioDePrestacao; }
      set
      {
        if (codigoDoIbgeDoMunicipioDePrestacao == value) return;
        codigoDoIbgeDoMunicipioDePrestacao = value;
        OnPropertyChanged("CodigoDoIbgeDoMunicipioDePrestacao");
      }
    }

    /// <summary>
    /// Copied into both accounting entries and the invoice. CancelaNota validates the revenue
    /// entry's agricultural year before deleting it.
    /// </summary>
    public int IdAnoAgricola
    {
      get { return idAnoAgricola; }
      set
      {
        if (idAnoAgricola == value) return;
        idAnoAgricola = value;
        OnPropertyChanged("IdAnoAgricola");
      }
    }

    public string DiscriminacaoDosServicos
    {
      get { return discriminacaoDosServicos; }
      set
      {
        if (discriminacaoDosServicos == value) return;
        discriminacaoDosServicos = value;
        OnPropertyChanged("DiscriminacaoDosServicos");
      }
    }

    public DateTime? DataDeReferencia
    {
      get { return dataDeReferencia; }
      set
      {
        if (dataDeReferencia == value) return;
        dataDeReferencia = value;
        OnPropertyChanged("DataDeReferencia");
      }
    }

    public string CodigoCnae
    {
      get { return codigoCnae; }
      set
      {
        if (codigoCnae == value) return;
        codigoCnae = value;
        OnPropertyChanged("CodigoCnae");
      }
    }

    public string ChaveDeAcesso
    {
      get { return chaveDeAcesso; }
      set
      {
        if (chaveDeAcesso == value) return;
        chaveDeAcesso = value;
        OnPropertyChanged("ChaveDeAcesso");
      }
    }

    public string LinkNFSe
    {
      get { return linkNFSe; }
      set
      {
        if (linkNFSe == value) return;
        linkNFSe = value;
        OnPropertyChanged("LinkNFSe");
      }
    }

    public string DescricaoResumida
    {
      get { return descricaoResumida; }
      set
      {
        if (descricaoResumida == value) return;
        descricaoResumida = value;
        OnPropertyChanged("DescricaoResumida");
      }
    }

    // Campos calculados
    public EmpresaBO Empresa
    {
      // Loaded lazily and cached until IdEmpresa changes. It throws if the company is not found.
      // The note's repository is assigned only when the loaded object has none.
      get
      {
        // A cached company is returned without checking that it still matches idEmpresa. The
        // IdEmpresa setter is what keeps the two in step.
        if (empresa != null) return empresa;
        // The lookup uses the private field idEmpresa. A null result is turned into an exception,
        // so callers never receive a null company.
        empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
        if (empresa == null) throw new Exception(String.Format("Empresa {0} não encontrada!", idEmpresa));
        empresa.Repositorio = empresa.Repositorio ?? repositorio;
        return empresa;
      }
    }

    public ClienteFornecedorBO Cliente
    {
      // Loaded lazily and cached until IdCliente changes. It throws when there is no repository or
      // the customer is missing.
      get
      {
        // Same caching rule as Empresa: the cached customer is trusted until the IdCliente setter
        // clears it.
        if (cliente != null) return cliente;
        if (repositorio == null) throw new Exception("Falha no acesso ao repositório de clientes!");
        cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
        if (cliente == null) throw new Exception("Cliente não encontrado!");
        // Keeps a repository the customer already has and fills one in only when it is missing,
        // the same way Empresa does.
        cliente.Repositorio = cliente.Repositorio ?? repositorio;
        return cliente;
      }
    }

    /// <summary>
    /// Null-safe sum of taxes due. It is zero when there are no taxes.
    /// </summary>
    public decimal ValorImpostosDevidos => Impostos?.Sum(i => i.ValorDevido) ?? decimal.Zero;

    #region Filhos relacionados
    /// <summary>
    /// The lists can be changed directly. Only the Adiciona and Remove methods set IdNota, assign
    /// the repository and manage the NotaChanged subscription, so a direct Add or Remove leaves a
    /// child unwired or still subscribed.
    /// </summary>
    public List<Item> Itens { get; } = new List<Item>();
    public List<Imposto> Impostos { get; } = new List<Imposto>();
    public List<Receita> Receitas { get; } = new List<Receita>();
    public List<Reembolso> Reembolsos { get; } = new List<Reembolso>();
    #endregion

    #region Métodos
    /// <summary>
    /// Adds the child, copies the current Id and repository to it, and subscribes it to
    /// PropertyChanged. This keeps later changes of Id or Repositorio propagated. Adding the same
    /// child twice subscribes its handler twice.
    /// </summary>
    public void AdicionaItem(Item item)
    {
      Itens.Add(item);
      // The Id is copied as it is now. If the note's Id changes later, NotaChanged updates the
      // child.
      item.IdNota = Id;
      item.Repositorio = repositorio;
      PropertyChanged += item.NotaChanged;
    }

    /// <summary>
    /// Same wiring as AdicionaItem. The repository matters here because CadastroDoImposto throws
    /// without one, and both accounting methods read it for each tax.
    /// </summary>
    public void AdicionaImposto(Imposto imposto)
    {
      Impostos.Add(imposto);
      imposto.IdNota = Id;
      imposto.Repositorio = repositorio;
      PropertyChanged += imposto.NotaChanged;
    }

    /// <summary>
    /// Same wiring as AdicionaItem. Receita needs the repository to load ContaContabil, which both
    /// accounting methods read for every revenue.
    /// </summary>
    public void AdicionaReceita(Receita receita)
    {
      Receitas.Add(receita);
      receita.IdNota = Id;
      receita.Repositorio = repositorio;
      PropertyChanged += receita.NotaChanged;
    }

    /// <summary>
    /// Same wiring as AdicionaItem. It overwrites any IdNota the reimbursement already carried with
    /// this note's Id.
    /// </summary>
    public void AdicionaReembolso(Reembolso reembolso)
    {
      Reembolsos.Add(reembolso);
      reembolso.IdNota = Id;
      reembolso.Repositorio = repositorio;
      PropertyChanged += reembolso.NotaChanged;
    }

    /// <summary>
    /// Unsubscribes the child so that a removed child no longer follows this note's Id or
    /// repository.
    /// </summary>
    public void RemoveItem(Item item)
    {
      // List.Remove drops only the first matching entry and -= removes one subscription, so a
      // child added twice keeps one entry and one handler after a single call. Removing a child
      // that is not in the list changes nothing. A removed child keeps its last IdNota and
      // Repositorio values.
      Itens.Remove(item);
      PropertyChanged -= item.NotaChanged;
    }

    public void RemoveImposto(Imposto imposto)
    {
      Impostos.Remove(imposto);
      PropertyChanged -= imposto.NotaChanged;
    }

    public void RemoveReceita(Receita receita)
    {
      Receitas.Remove(receita);
      PropertyChanged -= receita.NotaChanged;
    }

    public void RemoveReembolso(Reembolso reembolso)
    {
      Reembolsos.Remove(reembolso);
      PropertyChanged -= reembolso.NotaChanged;
    }

    /// <summary>
    /// The sequence is enumerated as it is, without a copy. Passing Itens itself makes the list
    /// change during enumeration, and the enumerator then throws InvalidOperationException.
    /// </summary>
    public void AdicionaItens(IEnumerable<Item> itens)
    {
      foreach (var item in itens) AdicionaItem(item);
    }

    /// <summary>
    /// Same loop as AdicionaItens, with one AdicionaImposto call per element and the same
    /// restriction on passing the live list.
    /// </summary>
    public void AdicionaImpostos(IEnumerable<Imposto> impostos)
    {
      foreach (var imposto in impostos) AdicionaImposto(imposto);
    }

    public void AdicionaReceitas(IEnumerable<Receita> receitas)
    {
      foreach (var receita in receitas) AdicionaReceita(receita);
    }

    public void AdicionaReembolsos(IEnumerable<Reembolso> reembolsos)
    {
      foreach (var reembolso in reembolsos) AdicionaReembolso(reembolso);
    }

    /// <summary>
    /// The sequence is copied before removing, so callers may pass the live list.
    /// </summary>
    public void RemoveItens(IEnumerable<Item> itens)
    {
      var lista = itens.ToList();
      foreach (var item in lista) RemoveItem(item);
    }

    /// <summary>
    /// Same copy-then-remove as RemoveItens, which lets Atualiza pass Impostos itself.
    /// </summary>
    public void RemoveImpostos(IEnumerable<Imposto> impostos)
    {
      var lista = impostos.ToList();
      foreach (var imposto in lista) RemoveImposto(imposto);
    }

    public void RemoveReceitas(IEnumerable<Receita> receitas)
    {
      var lista = receitas.ToList();
      foreach (var receita in lista) RemoveReceita(receita);
    }

    public void RemoveReembolsos(IEnumerable<Reembolso> reembolsos)
    {
      var lista = reembolsos.ToList();
      foreach (var reembolso in lista) RemoveReembolso(reembolso);
    }

    /// <summary>
    /// Replaces every field and child collection with the DTO contents. Children are rebuilt from
    /// the DTO rather than merged, so existing child instances are unhooked from PropertyChanged
    /// and discarded. Items, revenues and taxes in the DTO must not be null. Reimbursements may be
    /// null.
    /// </summary>
    public void Atualiza(NotaFiscalDeServicosDTO notaDTO)
    {
      // Each assignment goes through its setter, so only fields whose value differs from the DTO
      // raise PropertyChanged. The note's own Id is not read from the DTO, so the children rebuilt
      // below receive the Id the note already has.
      BairroDoCliente = notaDTO.BairroDoCliente;
      BaseDeCalculoPersonalizada = notaDTO.BaseDeCalculoPersonalizada;
      ChaveDeAcesso = notaDTO.ChaveDeAcesso;
      CepDoCliente = notaDTO.CepDoCliente;
      CnpjCpfDoCliente = notaDTO.CnpjCpfDoCliente;
      CodigoCnae = notaDTO.CodigoCnae;
      CodigoDeVerificacao = notaDTO.CodigoDeVerificacao;
      CodigoDoIbgeDoMunicipioDePrestacao = notaDTO.CodigoDoIbgeDoMunicipioDePrestacao;
      CodigoDoIbgeDoMunicipioDoCliente = notaDTO.CodigoDoIbgeDoMunicipioDoCliente;
      ComplementoDoEnderecoDoCliente = notaDTO.ComplementoDoEnderecoDoCliente;
      DataDeEmissao = notaDTO.DataDeEmissao;
      DataDeReferencia = notaDTO.DataDeReferencia;
      DataDeVencimento = notaDTO.DataDeVencimento;
      DataDoCancelamento = notaDTO.DataDoCancelamento;
      DiscriminacaoDosServicos = notaDTO.DiscriminacaoDosServicos;
      EmailDoCliente = notaDTO.EmailDoCliente;
      EnderecoDoCliente = notaDTO.EnderecoDoCliente;
      EstadoDoCliente = notaDTO.EstadoDoCliente;
      IdAnoAgricola = notaDTO.IdAnoAgricola;
      IdCfop = notaDTO.IdCfop;
      IdCliente = notaDTO.IdCliente;
      // Setting IdEmpresa or IdCliente clears the cached Empresa or Cliente, so the next read
      // loads it again.
      IdEmpresa = notaDTO.IdEmpresa;
      IdLoteDeRPS = notaDTO.IdLoteDeRPS;
      IdRegimeTributacaoMunicipal = notaDTO.IdRegimeTributacaoMunicipal;
      IdServicoISS = notaDTO.IdServicoISS;
      IncentivadorCultural = notaDTO.IncentivadorCultural;
      InscricaoEstadualDoCliente = notaDTO.InscricaoEstadualDoCliente;
      InscricaoEstadualDoCliente = notaDTO.InscricaoEstadualDoCliente;
      InscricaoMunicipalDoCliente = notaDTO.InscricaoMunicipalDoCliente;
      LinkNFSe = notaDTO.LinkNFSe;
      ModoDeDescricaoDosServicos = notaDTO.ModoDeDescricaoDosServicos;
      MunicipioDoCliente = notaDTO.MunicipioDoCliente;
      NaturezaTributacaoMunicipal = notaDTO.NaturezaTributacaoMunicipal;
      NomeDoCliente = notaDTO.NomeDoCliente;
      NomeDoMunicipioDePrestacao = notaDTO.NomeDoMunicipioDePrestacao;
      NomeFantasiaDoCliente = notaDTO.NomeFantasiaDoCliente;
      NumeroDaNota = notaDTO.NumeroDaNota;
      NumeroDoEnderecoDoCliente = notaDTO.NumeroDoEnderecoDoCliente;
      NumeroDoRPS = notaDTO.NumeroDoRPS;
      OptanteSimplesNacional = notaDTO.OptanteSimplesNacional;
      Serie = notaDTO.Serie;
      TimeStamp = notaDTO.TimeStamp;
      ValorDeducoes = notaDTO.ValorDeducoes;
      ValorDescontoCondicionado = notaDTO.ValorDescontoCondicionado;
      ValorDescontoIncondicionado = notaDTO.ValorDescontoIncondicionado;
      ValorImpostosRetidos = notaDTO.ValorImpostosRetidos;
      ValorTotalDosServicos = notaDTO.ValorTotalDosServicos;
      ValorTotalLiquido = notaDTO.ValorTotalLiquido;
      DescricaoResumida = notaDTO.DescricaoResumida;
      ValorDoReembolso = notaDTO.ValorDoReembolso;
      ValorTotalDaNota = notaDTO.ValorTotalDaNota;

      // Itens
      RemoveItens(Itens);
      // Each DTO item becomes a new Item whose own Id and TimeStamp come from the DTO. IdNota and
      // the repository are set by AdicionaItem from this note.
      foreach (var itemDTO in notaDTO.Itens)
      {
        var item = new Item
        {
          Descricao = itemDTO.Descricao,
          Id = itemDTO.Id,
          IdContrato = itemDTO.IdContrato,
          IdFaturavel = itemDTO.IdFaturavel,
          IdServico = itemDTO.IdServico,
          Quantidade = itemDTO.Quantidade,
          TimeStamp = itemDTO.TimeStamp,
          UnidadeDeMedida = itemDTO.UnidadeDeMedida,
          Valor = itemDTO.Valor,
          ValorUnitario = itemDTO.ValorUnitario
        };
        AdicionaItem(item);
      }

      // Receitas
      RemoveReceitas(Receitas);
      // Revenues are rebuilt the same way. Only the fields listed here are copied, and
      // ContaContabil is loaded later on its first read.
      foreach (var receitaDTO in notaDTO.Receitas)
      {
        var receita = new Receita
        {
          Id = receitaDTO.Id,
          IdContaContabil = receitaDTO.IdContaContabil,
          IdContrato = receitaDTO.IdContrato,
          IdUnidadeDeNegocio = receitaDTO.IdUnidadeDeNegocio,
          Valor = receitaDTO.Valor
        };
        AdicionaReceita(receita);
      }

      // Impostos
      RemoveImpostos(Impostos);
      // Tax lines keep the amounts and rates from the DTO as they are. Nothing here recomputes
      // ValorDevido or ValorRetido from the rates and bases.
      foreach (var impostoDTO in notaDTO.Impostos)
      {
        var imposto = new Imposto
        {
          Aliquota = impostoDTO.Aliquota,
          AliquotaFormacaoDePreco = impostoDTO.AliquotaFormacaoDePreco,
          BaseDeCalculoDaRetencao = impostoDTO.BaseDeCalculoDaRetencao,
          BaseDeCalculoDoImposto = impostoDTO.BaseDeCalculoDoImposto,
          Id = impostoDTO.Id,
          IdImposto = impostoDTO.IdImposto,
          PercentagemRetencao = impostoDTO.PercentagemRetencao,
          TimeStamp = impostoDTO.TimeStamp,
          TipoDeNota = impostoDTO.TipoDeNota,
          ValorDevido = impostoDTO.ValorDevido,
          ValorRetido = impostoDTO.ValorRetido,
          ValorFormacaoDePreco = impostoDTO.ValorFormacaoDePreco
        };
        AdicionaImposto(imposto);
      }

      // Reembolsos
      RemoveReembolsos(Reembolsos);
      if (notaDTO.Reembolsos != null)
        foreach (var reembolsoDTO in notaDTO.Reembolsos)
        {
          // IdNota is copied from the DTO here, but AdicionaReembolso then replaces it with this
          // note's Id.
          var reembolso = new Reembolso
          {
            Descricao = reembolsoDTO.Descricao,
            Id = reembolsoDTO.Id,
            IdNota = reembolsoDTO.IdNota,
            ValorDoDesconto = reembolsoDTO.ValorDoDesconto,
            ValorDoReembolso = reembolsoDTO.ValorDoReembolso,
            ValorLiquido = reembolsoDTO.ValorLiquido
          };
          AdicionaReembolso(reembolso);
        }
    }

    /// <summary>
    /// Builds the revenue entry. Valor is services minus both discounts plus reimbursement, so 1000
    /// in services, a 50 conditional discount, no unconditional discount and a 20 reimbursement
    /// give 970. The debits are the customer for ValorTotalLiquido and each withheld tax, and there
    /// is one credit per revenue. Reading Cliente and each tax's CadastroDoImposto may query the
    /// repository, and a missing record throws.
    /// </summary>
    public LancamentoContabilBO ContabilizaReceita()
    {
      // Origem "NotaFiscalDeServicosReceita" together with IdOrigem set to the note's Id is the
      // pair CancelaNota uses to find and delete this entry.
      var lancamento = new LancamentoContabilBO
      {
        DataReferencia = DataDeEmissao.Date,
        Historico = $"SERVIÇOS PRESTADOS A {NomeDoCliente} NF {NumeroDaNota}",
        IdAnoAgricola = IdAnoAgricola,
        IdEmpresa = IdEmpresa,
        IdOrigem = Id,
        NumeroDocumento = $"NF {NumeroDaNota}",
        Origem = "NotaFiscalDeServicosReceita",
        Repositorio = repositorio,
        Valor = (ValorTotalDosServicos - ValorDescontoCondicionado - ValorDescontoIncondicionado + ValorDoReembolso)
      };

      // Partida de débito
      var partida = new LancamentoContabilBO.Partida
      {
        IdClienteFornecedor = IdCliente,
        IdContaContabil = Cliente.IdContaCliente ?? default,
        ValorDebito = ValorTotalLiquido
      };
      // When the customer has no IdContaCliente, the debit gets account id 0 instead of failing
      // here.
      lancamento.AdicionaPartida(partida);

      // Partidas de retenções
      foreach (var imposto in Impostos)
      {
        // Only taxes that were actually withheld get a debit partida. If IdContaContabilRetencao
        // is missing, .Value throws.
        if (imposto.ValorRetido == decimal.Zero) continue;
        // When the withholding account requires a business unit, the unit of the first revenue is
        // used, or null if there are no revenues. Otherwise the unit stays null.
        partida = new LancamentoContabilBO.Partida
        {
          IdContaContabil = imposto.CadastroDoImposto.IdContaContabilRetencao.Value,
          IdUnidadeDeNegocios = imposto.CadastroDoImposto.ContaContabilRetencao.ExigeUnidadeDeNegocios
            ? Receitas?.FirstOrDefault()?.IdUnidadeDeNegocio : default,
          ValorDebito = imposto.ValorRetido
        };
        lancamento.AdicionaPartida(partida);
      }
      // Partidas de crédito
      foreach (var receita in Receitas)
      {
        // Se a conta exige unidade de negócios, assumo Id zero para o cliente,
        // pois será substituído depois pelo rateador
        var partidaRetencao = new LancamentoContabilBO.Partida {
          IdContaContabil = receita.IdContaContabil,
          IdUnidadeDeNegocios = receita.ContaContabil.ExigeUnidadeDeNegocios
            ? receita.IdUnidadeDeNegocio : default,
          IdClienteFornecedor = receita.ContaContabil.ExigeUnidadeDeNegocios ? 0 : IdCliente,
          ValorCredito = receita.Valor,
          TipoDeVinculo = receita.IdContrato == null ? null : "Contrato de serviços",
          IdVinculo = receita.IdContrato
        };
        // Each revenue credits its own account for its Valor. When it has IdContrato,
        // TipoDeVinculo and IdVinculo tie the partida to that contract; otherwise both are null.
        lancamento.AdicionaPartida(partidaRetencao);
      }
      // Partidas are consolidated before validation, so that debit and credit lines are checked
      // after they are merged.
      lancamento.ConsolidaPartidas();
      lancamento.Valida();
      // The entry is returned without being saved, so persisting it is up to the caller.
      return lancamento;
    }

    /// <summary>
    /// Builds the tax entry. Each tax with a non-zero ValorDevido gets one debit per revenue on its
    /// debit account and one credit of its full ValorDevido on its credit account. Both accounts
    /// are required for such taxes, and a missing one throws before anything is returned. With no
    /// taxes due, Valor is zero and no partidas are added before consolidation and validation.
    /// </summary>
    public LancamentoContabilBO ContabilizaImpostos()
    {
      // Valor is the sum of all taxes due. AjustaDebitos reconciles the rounded debits against
      // this figure.
      var impostosDevidos = Impostos.Sum(i => i.ValorDevido);
      // Origem "NotaFiscalDeServicosImpostos" with the note's Id is the pair CancelaNota passes to
      // delete this entry.
      var lancamento = new LancamentoContabilBO
      {
        DataReferencia = DataDeEmissao.Date,
        Historico = $"IMPOSTOS SOBRE SERVIÇOS PRESTADOS A {NomeDoCliente} NF {NumeroDaNota}",
        IdAnoAgricola = IdAnoAgricola,
        IdEmpresa = IdEmpresa,
        IdOrigem = Id,
        NumeroDocumento = $"NF {NumeroDaNota}",
        Origem = "NotaFiscalDeServicosImpostos",
        Repositorio = repositorio,
        Valor = impostosDevidos
      };

      foreach (var imposto in Impostos)
      {
        // Taxes with nothing due are skipped, so a missing debit account is only reported for
        // taxes that actually post an amount.
        if (imposto.ValorDevido == decimal.Zero) continue;
        // Partidas de débito
        if (imposto.CadastroDoImposto.IdContaContabilDebito is null)
          throw new Exception($"A conta para débito do imposto {imposto.CadastroDoImposto.Nome}" +
            " não foi definida no cadastro de impostos!");
        foreach (var receita in Receitas)
        {
          // Each tax is split across revenues in proportion to each revenue's share of
          // ValorTotalDosServicos. For example, a tax of 100.00 and a revenue of 300 out of 900 in
          // services gives 33.33. If ValorTotalDosServicos is zero this throws
          // DivideByZeroException.
          var debitoEstimado = decimal.Round(imposto.ValorDevido
            * (receita.Valor / ValorTotalDosServicos), 2);
          // The business unit and the contract link are kept only when the revenue's account
          // requires a cost center or a business unit; otherwise both are null. TipoDeVinculo is
          // also null when the revenue has no contract.
          var partida = new LancamentoContabilBO.Partida
          {
            IdContaContabil = imposto.CadastroDoImposto.IdContaContabilDebito.Value,
            IdUnidadeDeNegocios = receita.ContaContabil.ExigeCentroDeCustos
              || receita.ContaContabil.ExigeUnidadeDeNegocios
              ? receita.IdUnidadeDeNegocio : default,
            TipoDeVinculo =
              !(receita.ContaContabil.ExigeCentroDeCustos
              || receita.ContaContabil.ExigeUnidadeDeNegocios)
              || receita.IdContrato is null ? null : "Contrato de serviços",
            IdVinculo =
              receita.ContaContabil.ExigeCentroDeCustos
              || receita.ContaContabil.ExigeUnidadeDeNegocios
              ? receita.IdContrato : default,
            ValorDebito = debitoEstimado
          };
          // One debit is added per revenue, so a tax spread over three revenues adds three debit
          // partidas to the entry.
          lancamento.AdicionaPartida(partida);
        }
      }
      // Each per-revenue debit is rounded to two places on its own, so together they can miss the
      // total tax. AjustaDebitos is called before any credit is added so that it sees only the
      // debit partidas and brings them back to lancamento.Valor.
      lancamento.AjustaDebitos(lancamento.Partidas, lancamento.Valor.Value);
      foreach (var imposto in Impostos)
      {
        // This filter must match the one in the debit loop, so that debits and credits cover the
        // same set of taxes.
        if (imposto.ValorDevido == decimal.Zero) continue;
        // Partidas de crédito
        if (imposto.CadastroDoImposto.IdContaContabilCredito is null)
          throw new Exception($"A conta para crédito do imposto {imposto.CadastroDoImposto.Nome}" +
            " não foi definida no cadastro de impostos!");
        var partida = new LancamentoContabilBO.Partida
        {
          IdContaContabil = imposto.CadastroDoImposto.IdContaContabilCredito.Value,
          ValorCredito = imposto.ValorDevido
        };
        // Credits follow the order of the taxes, one per tax, each for the full ValorDevido rather
        // than the per-revenue split.
        lancamento.AdicionaPartida(partida);
      }
      lancamento.ConsolidaPartidas();
      lancamento.Valida();
      // Like ContabilizaReceita, the entry is returned unsaved.
      return lancamento;
    }

    /// <summary>
    /// Builds a receivable for the whole net amount, with a single item and a single duplicate.
    /// Receitas.First() throws when the note has no revenues, and DataDeVencimento.Value throws
    /// when the due date is null, so both must be set first. The business unit is taken from the
    /// first revenue only.
    /// </summary>
    public FaturaBO GeraFatura()
    {
      var fatura = new FaturaBO
      {
        DataDeEmissao = DataDeEmissao,
        IdCliente = IdCliente,
        IdEmpresa = IdEmpresa,
        IdAnoAgricola = IdAnoAgricola,
        IdUnidadeDeNegocio = Receitas.First().IdUnidadeDeNegocio,
        TipoDeFatura = "Servicos",
        ValorTotalBruto = ValorTotalLiquido,
        ValorTotalLiquido = ValorTotalLiquido,
      };
      // The number is written with at least three digits and group separators, so note 7 becomes
      // "007" and note 1234 becomes "1,234", depending on the culture. The duplicate below uses a
      // different pattern, so note 7 there is "NF 7".
      var numero = NumeroDaNota.ToString("#,000");
      // One unit priced at ValorTotalLiquido, so the gross amount, the net amount and the unit
      // price all hold the same value.
      var item = new FaturaBO.Item
      {
        Especificacao = $"NOTA FISCAL DE SERVIÇOS {numero} - {NomeDoCliente}",
        IdOrigem = Id,
        PrecoUnitario = ValorTotalLiquido,
        Quantidade = decimal.One,
        TipoDeOrigem = "NOTA FISCAL DE SERVIÇOS",
        ValorBruto = ValorTotalLiquido,
        ValorLiquido = ValorTotalLiquido
      };
      fatura.AdicionaItem(item);
      // NumeroParcela is left as an empty string. The invoice carries only this one duplicate,
      // which falls due on DataDeVencimento for the full net amount.
      var duplicata = new FaturaBO.Duplicata
      {
        DataVencimento = DataDeVencimento.Value,
        NumeroDocumento = $"NF {NumeroDaNota:###,##0}",
        NumeroParcela = string.Empty,
        ValorPrincipal = ValorTotalLiquido
      };
      fatura.AdicionaDuplicata(duplicata);
      return fatura;
    }

    /// <summary>
    /// Call this before CancelaNota. CancelaNota does not repeat these checks.
    /// </summary>
    public void VerificaPreCondicoesDeCancelamento()
    {
      // The in-memory checks run before the repository is queried. In the RPS test, NumeroDoRPS 15
      // with NumeroDaNota 0 throws, while NumeroDoRPS null or 0 with NumeroDaNota 0 goes on to the
      // invoice lookup.
      if (DataDoCancelamento != null)
        throw new Exception("Nota já cancelada!");
      // A RPS with a positive number but NumeroDaNota 0 has not become a note yet, so it cannot be
      // cancelled.
      if (NumeroDoRPS != null && NumeroDoRPS > 0 && NumeroDaNota == 0)
        throw new Exception("RPS ainda não convertido em nota fiscal!");
      // The lookup uses repositorio without a null check, so the note must have a repository by
      // this point.
      var fatura = repositorio.Faturas.ConsultaFaturaDeNotaFiscalDeServicos(Id);
      // A note with no invoice needs no further checks.
      if (fatura is null) return;
      // The repository is set on the invoice before its Duplicatas and Itens are read below.
      fatura.Repositorio = repositorio;
      // Any amount received on any duplicate blocks cancellation.
      if (fatura.Duplicatas.Any(d => d.ValorRecebido > decimal.Zero))
        throw new Exception($"Nota Fiscal já recebida ou parcialmente recebida. " +
          $"É necessário substituí-la na fatura {fatura.Id} antes do cancelamento!");
      // An invoice with several items must have this note removed from it before cancellation.
      if (fatura.Itens.Count > 1)
        throw new Exception("Nota Fiscal contida em uma fatura múltipla. " +
          "É necessário removê-la da fatura antes do cancelamento!");
    }

    /// <summary>
    /// Marks the note cancelled, removes its revenue and tax entries, and sets linked billables
    /// back to "Faturamento autorizado". It neither saves the note nor changes its invoice. The
    /// invoice rules are enforced only by VerificaPreCondicoesDeCancelamento. DateTime.Today gives
    /// the local date with no time part.
    /// </summary>
    public void CancelaNota()
    {
      // The cancellation date is set before the accounting reversal. If a later step throws, the
      // object stays marked as cancelled in memory.
      DataDoCancelamento = DateTime.Today;
      // Estorna contabilização de receita
      var lanctoContabilReceita = repositorio.LancamentosContabeis
        .Consulta("NotaFiscalDeServicosReceita", Id);
      if (lanctoContabilReceita != null)
      {
        lanctoContabilReceita.Repositorio = repositorio;
        // Validates the agricultural year of the revenue entry before deleting it. The tax entry
        // is deleted only when a revenue entry exists.
        lanctoContabilReceita.ValidaAnoAgricola();
        // Exclui receives the same origin and Id pair used for the lookup above, and the tax entry
        // is then removed under its own origin name.
        repositorio.LancamentosContabeis
          .Exclui("NotaFiscalDeServicosReceita", Id);
        repositorio.LancamentosContabeis
          .Exclui("NotaFiscalDeServicosImpostos", Id);
      }
      // Estorna faturáveis
      var faturaveis = repositorio.Faturaveis
        .ListaFaturaveisRelacionadosANotaDeServicos(Id);
      // An empty list skips the repository calls entirely.
      if (faturaveis.Any())
      {
        // The billables are attached to the repository before they are changed and saved.
        repositorio.Associa(faturaveis);
        foreach (var faturavel in faturaveis)
        {
          // Billables not linked to a note item are left untouched, but they are still part of the
          // list that is saved.
          if (faturavel.IdItemDeNotaFiscal is null) continue;
          faturavel.IdItemDeNotaFiscal = null;
          faturavel.Situacao = "Faturamento autorizado";
        }
        // Every billable in the list is saved in one call, including those the loop left
        // unchanged.
        repositorio.Faturaveis.Salva(faturaveis);
      }
    }

    /// <summary>
    /// Builds a new access key and stores it in ChaveDeAcesso through its setter. Each call draws a
    /// fresh random code, so two calls on the same note give different keys. Reading Empresa may
    /// query the repository, and it throws if the company is missing.
    /// </summary>
    public void GeraChaveDeAcessoPlataformaGif()
    {
      // The state id is formatted to at least two digits, so state 5 becomes "05".
      var codigoDoEstado = Empresa.EnderecoDaSede.Municipio.IdEstado.ToString("00");
      // Non-digits are stripped and the result is left-padded to 14, so an 11-digit CPF is stored
      // as "000" followed by the CPF.
      var cnpjDoEmitente = Empresa.CnpjCpf.RemoveNonNumericChars().PadLeft(14, '0');
      // When the series is null it becomes "000". Otherwise it is left-padded to three characters,
      // cut to three and upper-cased, so "a1" becomes "0A1".
      var serie = Serie is null ? new string('0', 3) : Serie.PadLeft(3, '0').Truncate(3).ToUpper();
      // The note number is zero-padded to nine digits, so note 42 becomes "000000042".
      var numeroDaNota = NumeroDaNota.ToString("000000000");
      var bytes = new byte[4];
      // Four bytes make one UInt32, and the generator is disposed as soon as the bytes are filled.
      using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
      // Draws a 9-digit code from a cryptographic RNG. The modulo keeps the value between 0 and
      // 999999997, and the added 1 shifts it to 1..999999998, so "000000000" is never produced.
      // For random bytes giving 3000000000, 3000000000 % 999999998 is 4, so the code becomes
      // "000000005".
      var codigoViaSistema = (1 + BitConverter.ToUInt32(bytes, 0) % 999999998).ToString("000000000");
      // The key joins these parts in order: 2-digit state, 14-digit CNPJ/CPF, the literal "90",
      // 3-character series, 9-digit note number and 9-digit random code. That gives 39 characters
      // when every part keeps its padded width. An id above 99 or a note number above nine digits
      // makes the key longer.
      ChaveDeAcesso = codigoDoEstado + cnpjDoEmitente + "90" + serie + numeroDaNota + codigoViaSistema;
    }
    #endregion
    #region Classe item
    /// <summary>
    /// Service line of the note. Once added with AdicionaItem, its IdNota and repository follow the
    /// parent through NotaChanged. Valor is stored as given; nothing here derives it from
    /// Quantidade and ValorUnitario.
    /// </summary>
    public class Item : BasicBO
    {
      #region Campos
      private int idNota;
      private int? idServico;
      private string descricao;
      private decimal quantidade;
      private string unidadeDeMedida;
      private decimal valorUnitario;
      private decimal valor;
      /// <summary>
      /// Optional link to a contract, copied from the DTO in Atualiza.
      /// </summary>
      private int? idContrato;
      /// <summary>
      /// Optional link to a billable. CancelaNota finds billables through their own
      /// IdItemDeNotaFiscal, not through this field.
      /// </summary>
      private int? idFaturavel;
      #endregion
      #region Campos persistentes
      /// <summary>
      /// Set by the parent when the item is added, and by NotaChanged when the parent's Id changes.
      /// </summary>
      public int IdNota
      {
        get { return idNota; }
        set
        {
          if (idNota == value) return;
          idNota = value;
          OnPropertyChanged("IdNota");
        }
      }

      public int? IdServico
      {
        get { return idServico; }
        set
        {
          if (idServico == value) return;
          idServico = value;
          OnPropertyChanged("IdServico");
        }
      }

      public string Descricao
      {
        get { return descricao; }
        set
        {
          if (descricao == value) return;
          descricao = value;
          OnPropertyChanged("Descricao");
        }
      }

      public decimal Quantidade
      {
        get { return quantidade; }
        set
        {
          if (quantidade == value) return;
          quantidade = value;
          OnPropertyChanged("Quantidade");
        }
      }

      public string UnidadeDeMedida
      {
        get { return unidadeDeMedida; }
        set
        {
          if (unidadeDeMedida == value) return;
          unidadeDeMedida = value;
          OnPropertyChanged("UnidadeDeMedida");
        }
      }

      public decimal ValorUnitario
      {
        get { return valorUnitario; }
        set
        {
          if (valorUnitario == value) return;
          valorUnitario = value;
          OnPropertyChanged("ValorUnitario");
        }
      }

      public decimal Valor
      {
        get { return valor; }
        set
        {
          if (valor == value) return;
          valor = value;
          OnPropertyChanged("Valor");
        }
      }

      public int? IdContrato
      {
        get { return idContrato; }
        set
        {
          if (idContrato == value) return;
          idContrato = value;
          OnPropertyChanged("IdContrato");
        }
      }

      public int? IdFaturavel
      {
        get { return idFaturavel; }
        set
        {
          if (idFaturavel == value) return;
          idFaturavel = value;
          OnPropertyChanged("IdFaturavel");
        }
      }
      #endregion
      #region Eventos
      /// <summary>
      /// Keeps IdNota and the repository in step with the parent note. Only the "Id" and
      /// "Repositorio" notifications are handled.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          // The sender is expected to be the parent note. Any other sender makes the cast null and
          // throws.
          case "Id": IdNota = (sender as NotaFiscalDeServicosBO).Id; break;
          case "Repositorio": repositorio = (sender as NotaFiscalDeServicosBO).Repositorio; break;
        }
      }
      #endregion
    }
    #endregion
    #region Classe imposto
    /// <summary>
    /// Tax line of the note. ContabilizaReceita reads ValorRetido and ContabilizaImpostos reads
    /// ValorDevido, each together with accounts from CadastroDoImposto. A zero amount keeps the tax
    /// out of the matching entry.
    /// </summary>
    public class Imposto : BasicBO
    {
      #region Campos
      private int idImposto;
      /// <summary>
      /// Cache behind CadastroDoImposto, cleared by the IdImposto setter.
      /// </summary>
      ImpostoBO cadastroDoImposto;
      private string tipoDeNota;
      private int idNota;
      private decimal aliquota;
      private decimal percentagemRetencao;
      private decimal baseDeCalculoDoImposto;
      private decimal baseDeCalculoDaRetencao;
      private decimal valorDevido;
      private decimal valorRetido;
      private decimal aliquotaFormacaoDePreco;
      private decimal valorFormacaoDePreco;
      #endregion
      #region Campos persistentes
      public string TipoDeNota
      {
        get { return tipoDeNota; }
        set
        {
          if (tipoDeNota == value) return;
          tipoDeNota = value;
          OnPropertyChanged("TipoDeNota");
        }
      }

      public int IdNota
      {
        get { return idNota; }
        set
        {
          if (idNota == value) return;
          idNota = value;
          OnPropertyChanged("IdNota");
        }
      }

      public int IdImposto
      {
        get { return idImposto; }
        set
        {
          if (idImposto == value) return;
          idImposto = value;
          OnPropertyChanged("CadastroDoImposto");
          OnPropertyChanged("IdImposto");
          // As with IdEmpresa, the cache is cleared after the notifications, so a handler reading
          // CadastroDoImposto during them still gets the old record.
          cadastroDoImposto = null;
        }
      }

      public decimal Aliquota
      {
        get { return aliquota; }
        set
        {
          if (aliquota == value) return;
          aliquota = value;
          OnPropertyChanged("Aliquota");
        }
      }

      public decimal PercentagemRetencao
      {
        get { return percentagemRetencao; }
        set
        {
          if (percentagemRetencao == value) return;
          percentagemRetencao = value;
          OnPropertyChanged("PercentagemRetencao");
        }
      }

      public decimal BaseDeCalculoDoImposto
      {
        get { return baseDeCalculoDoImposto; }
        set
        {
          if (baseDeCalculoDoImposto == value) return;
          baseDeCalculoDoImposto = value;
          OnPropertyChanged("BaseDeCalculoDoImposto");
        }
      }

      public decimal BaseDeCalculoDaRetencao
      {
        get { return baseDeCalculoDaRetencao; }
        set
        {
          if (baseDeCalculoDaRetencao == value) return;
          baseDeCalculoDaRetencao = value;
          OnPropertyChanged("BaseDeCalculoDaRetencao");
        }
      }

      /// <summary>
      /// Summed by ValorImpostosDevidos and by ContabilizaImpostos. A value of zero excludes the
      /// tax from both the debits and the credits of the tax entry.
      /// </summary>
      public decimal ValorDevido
      {
        get { return valorDevido; }
        set
        {
          if (valorDevido == value) return;
          valorDevido = value;
          OnPropertyChanged("ValorDevido");
        }
      }

      /// <summary>
      /// A value of zero excludes the tax from the withholding debits in ContabilizaReceita.
      /// </summary>
      public decimal ValorRetido
      {
        get { return valorRetido; }
        set
        {
          if (valorRetido == value) return;
          valorRetido = value;
          OnPropertyChanged("ValorRetido");
        }
      }

      public decimal AliquotaFormacaoDePreco
      {
        get { return aliquotaFormacaoDePreco; }
        set
        {
          if (aliquotaFormacaoDePreco == value) return;
          aliquotaFormacaoDePreco = value;
          OnPropertyChanged("AliquotaFormacaoDePreco");
        }
      }

      public decimal ValorFormacaoDePreco
      {
        get { return valorFormacaoDePreco; }
        set
        {
          if (valorFormacaoDePreco == value) return;
          valorFormacaoDePreco = value;
          OnPropertyChanged("ValorFormacaoDePreco");
        }
      }
      #endregion
      #region Campos calculados
      /// <summary>
      /// Loaded lazily from IdImposto and cached. It throws when there is no repository or no
      /// record. Changing IdImposto clears the cache.
      /// </summary>
      public ImpostoBO CadastroDoImposto
      {
        get
        {
          if (cadastroDoImposto != null) return cadastroDoImposto;
          if (repositorio == null) throw new Exception("Falha no acesso ao repositório de impostos!");
          // IdImposto is looked up as it stands, including zero, and a missing record throws
          // below.
          cadastroDoImposto = repositorio.Impostos.ConsultaImposto(IdImposto);
          if (cadastroDoImposto == null) throw new Exception("Imposto não encontrado!");
          // The record's repository is always replaced with this line's repository, unlike Empresa
          // and Cliente, which keep one that is already set.
          cadastroDoImposto.Repositorio = repositorio;
          return cadastroDoImposto;
        }
      }
      #endregion
      #region Eventos
      /// <summary>
      /// Keeps IdNota and the repository in step with the parent note.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          // Same handling as Item.NotaChanged. A sender other than the parent note makes the cast
          // null and throws.
          case "Id": IdNota = (sender as NotaFiscalDeServicosBO).Id; break;
          case "Repositorio": repositorio = (sender as NotaFiscalDeServicosBO).Repositorio; break;
        }
      }
      #endregion
    }
    #endregion
    #region Classe receita
    /// <summary>
    /// Revenue split of the note. Each one becomes a credit in ContabilizaReceita. Its share of
    /// ValorTotalDosServicos sets how much of each tax it receives in ContabilizaImpostos.
    /// </summary>
    public class Receita : BasicBO
    {
      #region Campos
      private int idContaContabil;
      /// <summary>
      /// Cache behind ContaContabil, cleared by the IdContaContabil setter.
      /// </summary>
      ContaContabilBO contaContabil;
      private int idNota;
      private int? idUnidadeDeNegocio;
      private int? idContrato;
      private decimal valor;
      #endregion
      #region Campos persistentes
      public int IdNota
      {
        get { return idNota; }
        set
        {
          if (idNota == value) return;
          idNota = value;
          OnPropertyChanged("IdNota");
        }
      }

      public int IdContaContabil
      {
        get { return idContaContabil; }
        set
        {
          if (idContaContabil == value) return;
          idContaContabil = value;
          OnPropertyChanged("ContaContabil");
          OnPropertyChanged("IdContaContabil");
          // Same ordering as IdEmpresa: handlers notified here still see the old cached account.
          contaContabil = null;
        }
      }

      public int? IdUnidadeDeNegocio
      {
        get { return idUnidadeDeNegocio; }
        set
        {
          if (idUnidadeDeNegocio == value) return;
          idUnidadeDeNegocio = value;
          OnPropertyChanged("IdUnidadeDeNegocio");
        }
      }

      public int? IdContrato
      {
        get { return idContrato; }
        set
        {
          if (idContrato == value) return;
          idContrato = value;
          OnPropertyChanged("IdContrato");
        }
      }

      /// <summary>
      /// The credit amount in the revenue entry and the numerator of the tax split, so a revenue of
      /// 300 out of 900 in services takes a third of each tax.
      /// </summary>
      public decimal Valor
      {
        get { return valor; }
        set
        {
          if (valor == value) return;
          valor = value;
          OnPropertyChanged("Valor");
        }
      }
      #endregion
      #region Campos calculados
      /// <summary>
      /// Loaded lazily and cached until IdContaContabil changes. It throws when there is no
      /// repository or no account.
      /// </summary>
      public ContaContabilBO ContaContabil
      {
        get
        {
          if (contaContabil != null) return contaContabil;
          if (repositorio == null) throw new Exception("Falha no acesso ao repositório de contas contábeis!");
          contaContabil = repositorio.ContasContabeis.ConsultaConta(idContaContabil);
          if (contaContabil == null) throw new Exception("Conta contábil não encontrada!");
          return contaContabil;
        }
      }
      #endregion
      #region Eventos
      /// <summary>
      /// Keeps IdNota and the repository in step with the parent note.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          // Same handling as Item.NotaChanged.
          case "Id": IdNota = (sender as NotaFiscalDeServicosBO).Id; break;
          case "Repositorio": repositorio = (sender as NotaFiscalDeServicosBO).Repositorio; break;
        }
      }
      #endregion
    }
    #endregion
    #region Classe reembolso
    /// <summary>
    /// Reimbursement line. Here it is only rebuilt, added and removed. The accounting entries use
    /// the note's own ValorDoReembolso, not these lines.
    /// </summary>
    public class Reembolso : BasicBO
    {
      #region Campos
      private int idNota;
      private string descricao;
      private decimal valorDoReembolso;
      private decimal valorDoDesconto;
      private decimal valorLiquido;
      #endregion
      #region Campos persistentes
      public int IdNota
      {
        get { return idNota; }
        set
        {
          if (idNota == value) return;
          idNota = value;
          OnPropertyChanged("IdNota");
        }
      }

      public string Descricao
      {
        get { return descricao; }
        set
        {
          if (descricao == value) return;
          descricao = value;
          OnPropertyChanged("Descricao");
        }
      }

      public decimal ValorDoReembolso
      {
        get { return valorDoReembolso; }
        set
        {
          if (valorDoReembolso == value) return;
          valorDoReembolso = value;
          OnPropertyChanged("ValorDoReembolso");
        }
      }

      public decimal ValorDoDesconto
      {
        get { return valorDoDesconto; }
        set
        {
          if (valorDoDesconto == value) return;
          valorDoDesconto = value;
          OnPropertyChanged("ValorDoDesconto");
        }
      }

      /// <summary>
      /// Stored as given; nothing here derives it from ValorDoReembolso and ValorDoDesconto.
      /// </summary>
      public decimal ValorLiquido
      {
        get { return valorLiquido; }
        set
        {
          if (valorLiquido == value) return;
          valorLiquido = value;
          OnPropertyChanged("ValorLiquido");
        }
      }
      #endregion
      #region Eventos
      /// <summary>
      /// Keeps IdNota and the repository in step with the parent note.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          // Same handling as Item.NotaChanged.
          case "Id": IdNota = (sender as NotaFiscalDeServicosBO).Id; break;
          case "Repositorio": repositorio = (sender as NotaFiscalDeServicosBO).Repositorio; break;
        }
      }
      #endregion
    }
    #endregion
  }
}
