using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading;

namespace DataTransfer.Proxy
{
  [DataContract(Name = "DC056")]
  public class ItemDeNotaFiscalDeFornecedorProxy : INotifyPropertyChanged
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idItem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idNota;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idFornecedor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idEmpresa;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idItemDeEstoque;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idUnidadeDeMedida;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idLocalDeArmazenagem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idUnidadeDeNegocio;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idItemDeImobilizado;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime dataDeEmissao;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime dataDeEntrada;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int numeroNotaFiscal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string destino;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string especificacoes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idOrdemDeCompra;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal quantidade;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal valorUnitario;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal valorBruto;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal valorAcrescimosEDescontos;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal valorRateioFrete;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal valorFinalLiquido;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idContaDebito;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idCentroDeCusto;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string naturezaDaOperacao;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? cfopEntrada;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDaEmpresa;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDoFornecedor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDoItemDeEstoque;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDoGrupoDeEstoque;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string abreviaturaDaUnidadeDeMedida;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDoLocalDeArmazenagem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDaUnidadeDeNegocio;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string codigoDeFrota;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string descricaoDoImobilizado;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDaContaDeDebito;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeDoCentroDeCusto;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string siglaDoEstadoDeOrigem;
    [NonSerialized]
    private PropertyChangedEventHandler propertyChanged;

    [DataMember(EmitDefaultValue = false, Name = "A")]
    public int IdItem
    {
      get => this.idItem;
      set
      {
        if (this.idItem == value)
          return;
        this.idItem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItem);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "B")]
    public int IdNota
    {
      get => this.idNota;
      set
      {
        if (this.idNota == value)
          return;
        this.idNota = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdNota);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "C")]
    public int IdFornecedor
    {
      get => this.idFornecedor;
      set
      {
        if (this.idFornecedor == value)
          return;
        this.idFornecedor = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFornecedor);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "D")]
    public int IdEmpresa
    {
      get => this.idEmpresa;
      set
      {
        if (this.idEmpresa == value)
          return;
        this.idEmpresa = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "E")]
    public int? IdItemDeEstoque
    {
      get => this.idItemDeEstoque;
      set
      {
        if (Nullable.Equals<int>(this.idItemDeEstoque, value))
          return;
        this.idItemDeEstoque = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "F")]
    public int? IdUnidadeDeMedida
    {
      get => this.idUnidadeDeMedida;
      set
      {
        if (Nullable.Equals<int>(this.idUnidadeDeMedida, value))
          return;
        this.idUnidadeDeMedida = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeMedida);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "G")]
    public int? IdLocalDeArmazenagem
    {
      get => this.idLocalDeArmazenagem;
      set
      {
        if (Nullable.Equals<int>(this.idLocalDeArmazenagem, value))
          return;
        this.idLocalDeArmazenagem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdLocalDeArmazenagem);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "H")]
    public int? IdUnidadeDeNegocio
    {
      get => this.idUnidadeDeNegocio;
      set
      {
        if (Nullable.Equals<int>(this.idUnidadeDeNegocio, value))
          return;
        this.idUnidadeDeNegocio = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "I")]
    public int? IdItemDeImobilizado
    {
      get => this.idItemDeImobilizado;
      set
      {
        if (Nullable.Equals<int>(this.idItemDeImobilizado, value))
          return;
        this.idItemDeImobilizado = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeImobilizado);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "J")]
    public DateTime DataDeEmissao
    {
      get => this.dataDeEmissao;
      set
      {
        if (this.dataDeEmissao.Equals(value))
          return;
        this.dataDeEmissao = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeEmissao);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "K")]
    public DateTime DataDeEntrada
    {
      get => this.dataDeEntrada;
      set
      {
        if (this.dataDeEntrada.Equals(value))
          return;
        this.dataDeEntrada = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeEntrada);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "L")]
    public int NumeroNotaFiscal
    {
      get => this.numeroNotaFiscal;
      set
      {
        if (this.numeroNotaFiscal == value)
          return;
        this.numeroNotaFiscal = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscal);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "M")]
    public string Destino
    {
      get => this.destino;
      set
      {
        if (string.Equals(this.destino, value, System.StringComparison.Ordinal))
          return;
        this.destino = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Destino);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "N")]
    public string Especificacoes
    {
      get => this.especificacoes;
      set
      {
        if (string.Equals(this.especificacoes, value, System.StringComparison.Ordinal))
          return;
        this.especificacoes = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Especificacoes);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "O")]
    public int? IdOrdemDeCompra
    {
      get => this.idOrdemDeCompra;
      set
      {
        if (Nullable.Equals<int>(this.idOrdemDeCompra, value))
          return;
        this.idOrdemDeCompra = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdOrdemDeCompra);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "P")]
    public Decimal Quantidade
    {
      get => this.quantidade;
      set
      {
        if (this.quantidade.Equals(value))
          return;
        this.quantidade = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Quantidade);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "Q")]
    public Decimal ValorUnitario
    {
      get => this.valorUnitario;
      set
      {
        if (this.valorUnitario.Equals(value))
          return;
        this.valorUnitario = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorUnitario);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "R")]
    public Decimal ValorBruto
    {
      get => this.valorBruto;
      set
      {
        if (this.valorBruto.Equals(value))
          return;
        this.valorBruto = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorBruto);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "S")]
    public Decimal ValorAcrescimosEDescontos
    {
      get => this.valorAcrescimosEDescontos;
      set
      {
        if (this.valorAcrescimosEDescontos.Equals(value))
          return;
        this.valorAcrescimosEDescontos = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorAcrescimosEDescontos);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "T")]
    public Decimal ValorRateioFrete
    {
      get => this.valorRateioFrete;
      set
      {
        if (this.valorRateioFrete.Equals(value))
          return;
        this.valorRateioFrete = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorRateioFrete);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "U")]
    public Decimal ValorFinalLiquido
    {
      get => this.valorFinalLiquido;
      set
      {
        if (this.valorFinalLiquido.Equals(value))
          return;
        this.valorFinalLiquido = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorFinalLiquido);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "V")]
    public int? IdContaDebito
    {
      get => this.idContaDebito;
      set
      {
        if (Nullable.Equals<int>(this.idContaDebito, value))
          return;
        this.idContaDebito = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaDebito);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "W")]
    public int? IdCentroDeCusto
    {
      get => this.idCentroDeCusto;
      set
      {
        if (Nullable.Equals<int>(this.idCentroDeCusto, value))
          return;
        this.idCentroDeCusto = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCusto);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "X")]
    public string NaturezaDaOperacao
    {
      get => this.naturezaDaOperacao;
      set
      {
        if (string.Equals(this.naturezaDaOperacao, value, System.StringComparison.Ordinal))
          return;
        this.naturezaDaOperacao = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NaturezaDaOperacao);
      }
    }

    [DataMember(EmitDefaultValue = false, Name = "Y")]
    public int? CfopEntrada
    {
      get => this.cfopEntrada;
      set
      {
        if (Nullable.Equals<int>(this.cfopEntrada, value))
          return;
        this.cfopEntrada = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CfopEntrada);
      }
    }

    [IgnoreDataMember]
    public string NomeDaEmpresa
    {
      get => this.nomeDaEmpresa;
      set
      {
        if (string.Equals(this.nomeDaEmpresa, value, System.StringComparison.Ordinal))
          return;
        this.nomeDaEmpresa = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
      }
    }

    [IgnoreDataMember]
    public string NomeDoFornecedor
    {
      get => this.nomeDoFornecedor;
      set
      {
        if (string.Equals(this.nomeDoFornecedor, value, System.StringComparison.Ordinal))
          return;
        this.nomeDoFornecedor = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoFornecedor);
      }
    }

    [IgnoreDataMember]
    public string NomeDoItemDeEstoque
    {
      get => this.nomeDoItemDeEstoque;
      set
      {
        if (string.Equals(this.nomeDoItemDeEstoque, value, System.StringComparison.Ordinal))
          return;
        this.nomeDoItemDeEstoque = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoItemDeEstoque);
      }
    }

    [IgnoreDataMember]
    public string NomeDoGrupoDeEstoque
    {
      get => this.nomeDoGrupoDeEstoque;
      set
      {
        if (string.Equals(this.nomeDoGrupoDeEstoque, value, System.StringComparison.Ordinal))
          return;
        this.nomeDoGrupoDeEstoque = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoGrupoDeEstoque);
      }
    }

    [IgnoreDataMember]
    public string AbreviaturaDaUnidadeDeMedida
    {
      get => this.abreviaturaDaUnidadeDeMedida;
      set
      {
        if (string.Equals(this.abreviaturaDaUnidadeDeMedida, value, System.StringComparison.Ordinal))
          return;
        this.abreviaturaDaUnidadeDeMedida = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.AbreviaturaDaUnidadeDeMedida);
      }
    }

    [IgnoreDataMember]
    public string NomeDoLocalDeArmazenagem
    {
      get => this.nomeDoLocalDeArmazenagem;
      set
      {
        if (string.Equals(this.nomeDoLocalDeArmazenagem, value, System.StringComparison.Ordinal))
          return;
        this.nomeDoLocalDeArmazenagem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoLocalDeArmazenagem);
      }
    }

    [IgnoreDataMember]
    public string NomeDaUnidadeDeNegocio
    {
      get => this.nomeDaUnidadeDeNegocio;
      set
      {
        if (string.Equals(this.nomeDaUnidadeDeNegocio, value, System.StringComparison.Ordinal))
          return;
        this.nomeDaUnidadeDeNegocio = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaUnidadeDeNegocio);
      }
    }

    [IgnoreDataMember]
    public string CodigoDeFrota
    {
      get => this.codigoDeFrota;
      set
      {
        if (string.Equals(this.codigoDeFrota, value, System.StringComparison.Ordinal))
          return;
        this.codigoDeFrota = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDeFrota);
      }
    }

    [IgnoreDataMember]
    public string DescricaoDoImobilizado
    {
      get => this.descricaoDoImobilizado;
      set
      {
        if (string.Equals(this.descricaoDoImobilizado, value, System.StringComparison.Ordinal))
          return;
        this.descricaoDoImobilizado = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoImobilizado);
      }
    }

    [IgnoreDataMember]
    public string NomeDaContaDeDebito
    {
      get => this.nomeDaContaDeDebito;
      set
      {
        if (string.Equals(this.nomeDaContaDeDebito, value, System.StringComparison.Ordinal))
          return;
        this.nomeDaContaDeDebito = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeDebito);
      }
    }

    [IgnoreDataMember]
    public string NomeDoCentroDeCusto
    {
      get => this.nomeDoCentroDeCusto;
      set
      {
        if (string.Equals(this.nomeDoCentroDeCusto, value, System.StringComparison.Ordinal))
          return;
        this.nomeDoCentroDeCusto = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoCentroDeCusto);
      }
    }

    [IgnoreDataMember]
    public string SiglaDoEstadoDeOrigem
    {
      get => this.siglaDoEstadoDeOrigem;
      set
      {
        if (string.Equals(this.siglaDoEstadoDeOrigem, value, System.StringComparison.Ordinal))
          return;
        this.siglaDoEstadoDeOrigem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.SiglaDoEstadoDeOrigem);
      }
    }

    [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = propertyChangedEventHandler;
          PropertyChangedEventHandler changedEventHandler = (PropertyChangedEventHandler) System.Delegate.Combine((System.Delegate) comparand, (System.Delegate) value);
          propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, changedEventHandler, comparand);
        }
        while (propertyChangedEventHandler != comparand);
      }
      remove
      {
        PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = propertyChangedEventHandler;
          PropertyChangedEventHandler changedEventHandler = (PropertyChangedEventHandler) System.Delegate.Remove((System.Delegate) comparand, (System.Delegate) value);
          propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, changedEventHandler, comparand);
        }
        while (propertyChangedEventHandler != comparand);
      }
    }

    [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChangedEventHandler handler = this.propertyChanged;
      if (handler == null)
        return;
      handler(this, eventArgs);
    }
  }
}
