using Infra.Type;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading;
namespace DataTransfer.DTO
{
  [DataContract(Name = "DC077", Namespace = "")]
  public class CustoDeArmazenagemDTO : INotifyPropertyChanged
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int id;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idLocalDeArmazenagem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idItemDeEstoque;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Quinzena quinzena;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int entradas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int saidas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int estoque;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int baseDeCalculo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int quebraTecnica;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal custoRecepcao;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int retencaoRecepcao;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decimal custoArmazenagem;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idQuebraTecnica;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idRetencaoRecepcaoSaida;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? idRetencaoRecepcaoEntrada;
    [NonSerialized]
    private PropertyChangedEventHandler propertyChangedHandler;

    [DataMember(Name = "A")]
    public int Id
    {
      get
      {
        return this.id;
      }
      set
      {
        if (this.id == value)
          return;
        this.id = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
      }
    }

    [DataMember(Name = "B")]
    public int IdLocalDeArmazenagem
    {
      get
      {
        return this.idLocalDeArmazenagem;
      }
      set
      {
        if (this.idLocalDeArmazenagem == value)
          return;
        this.idLocalDeArmazenagem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdLocalDeArmazenagem);
      }
    }

    [DataMember(Name = "C")]
    public int IdItemDeEstoque
    {
      get
      {
        return this.idItemDeEstoque;
      }
      set
      {
        if (this.idItemDeEstoque == value)
          return;
        this.idItemDeEstoque = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque);
      }
    }

    [DataMember(Name = "D")]
    public Quinzena Quinzena
    {
      get
      {
        return this.quinzena;
      }
      set
      {
        if (object.Equals(this.quinzena, value))
          return;
        this.quinzena = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Quinzena);
      }
    }

    [DataMember(Name = "E")]
    public int Entradas
    {
      get
      {
        return this.entradas;
      }
      set
      {
        if (this.entradas == value)
          return;
        this.entradas = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Entradas);
      }
    }

    [DataMember(Name = "F")]
    public int Saidas
    {
      get
      {
        return this.saidas;
      }
      set
      {
        if (this.saidas == value)
          return;
        this.saidas = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Saidas);
      }
    }

    [DataMember(Name = "G")]
    public int Estoque
    {
      get
      {
        return this.estoque;
      }
      set
      {
        if (this.estoque == value)
          return;
        this.estoque = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Estoque);
      }
    }

    [DataMember(Name = "H")]
    public int BaseDeCalculo
    {
      get
      {
        return this.baseDeCalculo;
      }
      set
      {
        if (this.baseDeCalculo == value)
          return;
        this.baseDeCalculo = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.BaseDeCalculo);
      }
    }

    [DataMember(Name = "I")]
    public int QuebraTecnica
    {
      get
      {
        return this.quebraTecnica;
      }
      set
      {
        if (this.quebraTecnica == value)
          return;
        this.quebraTecnica = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.QuebraTecnica);
      }
    }

    [DataMember(Name = "J")]
    public Decimal CustoRecepcao
    {
      get
      {
        return this.custoRecepcao;
      }
      set
      {
        if (Decimal.Equals(this.custoRecepcao, value))
          return;
        this.custoRecepcao = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CustoTotal);
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CustoRecepcao);
      }
    }

    [DataMember(Name = "K")]
    public int RetencaoRecepcao
    {
      get
      {
        return this.retencaoRecepcao;
      }
      set
      {
        if (this.retencaoRecepcao == value)
          return;
        this.retencaoRecepcao = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.RetencaoRecepcao);
      }
    }

    [DataMember(Name = "L")]
    public Decimal CustoArmazenagem
    {
      get
      {
        return this.custoArmazenagem;
      }
      set
      {
        if (Decimal.Equals(this.custoArmazenagem, value))
          return;
        this.custoArmazenagem = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CustoTotal);
        this.OnPropertyChanged(PropertyChangedEventArgsCache.CustoArmazenagem);
      }
    }

    [DataMember(Name = "M")]
    public int? IdQuebraTecnica
    {
      get
      {
        return this.idQuebraTecnica;
      }
      set
      {
        int? current = this.idQuebraTecnica;
        if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        this.idQuebraTecnica = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdQuebraTecnica);
      }
    }

    [DataMember(Name = "N")]
    public int? IdRetencaoRecepcaoSaida
    {
      get
      {
        return this.idRetencaoRecepcaoSaida;
      }
      set
      {
        int? current = this.idRetencaoRecepcaoSaida;
        if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        this.idRetencaoRecepcaoSaida = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdRetencaoRecepcaoSaida);
      }
    }

    [DataMember(Name = "O")]
    public int? IdRetencaoRecepcaoEntrada
    {
      get
      {
        return this.idRetencaoRecepcaoEntrada;
      }
      set
      {
        int? current = this.idRetencaoRecepcaoEntrada;
        if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        this.idRetencaoRecepcaoEntrada = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.IdRetencaoRecepcaoEntrada);
      }
    }

    public Decimal CustoTotal
    {
      get
      {
        return this.CustoRecepcao + this.CustoArmazenagem;
      }
    }

    [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        PropertyChangedEventHandler handler = this.propertyChangedHandler;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = handler;
          PropertyChangedEventHandler combined = (PropertyChangedEventHandler) Delegate.Combine((Delegate) comparand, (Delegate) value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, combined, comparand);
        }
        while (handler != comparand);
      }
      remove
      {
        PropertyChangedEventHandler handler = this.propertyChangedHandler;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = handler;
          PropertyChangedEventHandler removed = (PropertyChangedEventHandler) Delegate.Remove((Delegate) comparand, (Delegate) value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, removed, comparand);
        }
        while (handler != comparand);
      }
    }

    public override int GetHashCode()
    {
      return (this.IdLocalDeArmazenagem.ToString("000") + this.IdItemDeEstoque.ToString("00000") + this.Quinzena.Ano.ToString("0000") + this.Quinzena.Mes.ToString("00") + this.Quinzena.Numero.ToString("0")).GetHashCode();
    }

    [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
    [DebuggerNonUserCode]
    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
      if (propertyChanged == null)
        return;
      propertyChanged(this, eventArgs);
    }
  }
}
