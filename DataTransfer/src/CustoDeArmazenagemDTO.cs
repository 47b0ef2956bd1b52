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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.id == num)
          return;
        dto.id = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.idLocalDeArmazenagem == num)
          return;
        dto.idLocalDeArmazenagem = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.IdLocalDeArmazenagem);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.idItemDeEstoque == num)
          return;
        dto.idItemDeEstoque = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        Quinzena novaQuinzena = value;
        if (object.Equals(dto.quinzena, novaQuinzena))
          return;
        dto.quinzena = novaQuinzena;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.Quinzena);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.entradas == num)
          return;
        dto.entradas = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.Entradas);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.saidas == num)
          return;
        dto.saidas = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.Saidas);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.estoque == num)
          return;
        dto.estoque = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.Estoque);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.baseDeCalculo == num)
          return;
        dto.baseDeCalculo = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.BaseDeCalculo);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.quebraTecnica == num)
          return;
        dto.quebraTecnica = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.QuebraTecnica);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        Decimal num = value;
        if (Decimal.Equals(dto.custoRecepcao, num))
          return;
        dto.custoRecepcao = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.CustoTotal);
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.CustoRecepcao);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int num = value;
        if (dto.retencaoRecepcao == num)
          return;
        dto.retencaoRecepcao = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.RetencaoRecepcao);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        Decimal num = value;
        if (Decimal.Equals(dto.custoArmazenagem, num))
          return;
        dto.custoArmazenagem = num;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.CustoTotal);
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.CustoArmazenagem);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int? nullable = value;
        int? current = dto.idQuebraTecnica;
        if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        dto.idQuebraTecnica = nullable;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.IdQuebraTecnica);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int? nullable = value;
        int? current = dto.idRetencaoRecepcaoSaida;
        if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        dto.idRetencaoRecepcaoSaida = nullable;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.IdRetencaoRecepcaoSaida);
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
        DataTransfer.DTO.CustoDeArmazenagemDTO dto = this;
        int? nullable = value;
        int? current = dto.idRetencaoRecepcaoEntrada;
        if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
          return;
        dto.idRetencaoRecepcaoEntrada = nullable;
        dto.OnPropertyChanged(PropertyChangedEventArgsCache.IdRetencaoRecepcaoEntrada);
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
          PropertyChangedEventHandler obj = (PropertyChangedEventHandler) Delegate.Combine((Delegate) comparand, (Delegate) value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, obj, comparand);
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
          PropertyChangedEventHandler obj = (PropertyChangedEventHandler) Delegate.Remove((Delegate) comparand, (Delegate) value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, obj, comparand);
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
