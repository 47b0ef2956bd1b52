using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace DataTransfer.DTO
{
  /// <summary>
  /// Holds the crop list for display and binding. Change notification goes through the base class
  /// method OnPropertyChanged, keyed by the static PropertyChangedEventArgsCache members, and fires only when the assigned value differs
  /// from the stored one.
  /// </summary>
  public class CulturasDTO : DTOBase
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<CulturasDTO.Item> itens;
    public List<DataTransfer.DTO.CulturasDTO.Item> Itens
    {
      get
      {
        return this.itens;
      }
      set
      {
        DataTransfer.DTO.CulturasDTO culturasDto1 = this;
        List<DataTransfer.DTO.CulturasDTO.Item> culturasDtoItemList = value;
        // Compares by reference, so assigning the same list instance never notifies. Items added
        // to or removed from the existing list raise no notification for Itens.
        if (object.Equals(culturasDto1.itens, culturasDtoItemList))
          return;
        culturasDto1.itens = culturasDtoItemList;
        culturasDto1.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
      }
    }
    /// <summary>
    /// One crop with its three linked accounts: crops in formation, CMV and revenue. Each account
    /// carries an optional id, a classification code and a name.
    /// </summary>
    public class Item : DTOBase
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int idCultura;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string nome;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool isComercial;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool isCobertura;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool isAtiva;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? idContaCulturasEmFormacao;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? idContaCmv;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? idContaDeReceita;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string classificacaoDaContaDeCulturasEmFormacao;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string classificacaoDaContaDeCmv;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string classificacaoDaContaDeReceita;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string nomeDaContaDeCulturasEmFormacao;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string nomeDaContaDeCmv;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string nomeDaContaDeReceita;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Decimal fatorDeConversaoBushelSaca;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int pesoEspecifico;
      public int IdCultura
      {
        get
        {
          return this.idCultura;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          int num = value;
          // Every setter in this class returns early when the value is unchanged. Only a real
          // change reaches OnPropertyChanged, so re-assigning a loaded value causes no redundant refresh.
          if (itemInformac.idCultura == num)
            return;
          itemInformac.idCultura = num;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IdCultura);
        }
      }
      public string Nome
      {
        get
        {
          return this.nome;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          // The comparison is ordinal, so a change that only alters letter case still counts as a
          // change. Null equals null, and null differs from any string, including an empty one.
          if (string.Equals(itemInformac.nome, str, StringComparison.Ordinal))
            return;
          itemInformac.nome = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
        }
      }
      public bool IsComercial
      {
        get
        {
          return this.isComercial;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          bool flag = value;
          if (itemInformac.isComercial == flag)
            return;
          itemInformac.isComercial = flag;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IsComercial);
        }
      }
      public bool IsCobertura
      {
        get
        {
          return this.isCobertura;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          bool flag = value;
          if (itemInformac.isCobertura == flag)
            return;
          itemInformac.isCobertura = flag;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IsCobertura);
        }
      }
      public bool IsAtiva
      {
        get
        {
          return this.isAtiva;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          bool flag = value;
          if (itemInformac.isAtiva == flag)
            return;
          itemInformac.isAtiva = flag;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IsAtiva);
        }
      }
      public int? IdContaCulturasEmFormacao
      {
        get
        {
          return this.idContaCulturasEmFormacao;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          int? nullable = value;
          int? current = itemInformac.idContaCulturasEmFormacao;
          // Two nullable ids are equal when both are null, or when both have a value and the
          // values match. So null to 0 notifies, and null to null does not.
          if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          itemInformac.idContaCulturasEmFormacao = nullable;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaCulturasEmFormacao);
        }
      }
      public int? IdContaCmv
      {
        get
        {
          return this.idContaCmv;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          int? nullable = value;
          int? current = itemInformac.idContaCmv;
          if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          itemInformac.idContaCmv = nullable;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaCmv);
        }
      }
      public int? IdContaDeReceita
      {
        get
        {
          return this.idContaDeReceita;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          int? nullable = value;
          int? current = itemInformac.idContaDeReceita;
          if ((current.HasValue == nullable.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == nullable.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          itemInformac.idContaDeReceita = nullable;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaDeReceita);
        }
      }
      public string ClassificacaoDaContaDeCulturasEmFormacao
      {
        get
        {
          return this.classificacaoDaContaDeCulturasEmFormacao;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.classificacaoDaContaDeCulturasEmFormacao, str, StringComparison.Ordinal))
            return;
          itemInformac.classificacaoDaContaDeCulturasEmFormacao = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeCulturasEmFormacao);
        }
      }
      public string ClassificacaoDaContaDeCmv
      {
        get
        {
          return this.classificacaoDaContaDeCmv;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.classificacaoDaContaDeCmv, str, StringComparison.Ordinal))
            return;
          itemInformac.classificacaoDaContaDeCmv = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeCmv);
        }
      }
      public string ClassificacaoDaContaDeReceita
      {
        get
        {
          return this.classificacaoDaContaDeReceita;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.classificacaoDaContaDeReceita, str, StringComparison.Ordinal))
            return;
          itemInformac.classificacaoDaContaDeReceita = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeReceita);
        }
      }
      public string NomeDaContaDeCulturasEmFormacao
      {
        get
        {
          return this.nomeDaContaDeCulturasEmFormacao;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.nomeDaContaDeCulturasEmFormacao, str, StringComparison.Ordinal))
            return;
          itemInformac.nomeDaContaDeCulturasEmFormacao = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeCulturasEmFormacao);
        }
      }
      public string NomeDaContaDeCmv
      {
        get
        {
          return this.nomeDaContaDeCmv;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.nomeDaContaDeCmv, str, StringComparison.Ordinal))
            return;
          itemInformac.nomeDaContaDeCmv = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeCmv);
        }
      }
      public string NomeDaContaDeReceita
      {
        get
        {
          return this.nomeDaContaDeReceita;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          string str = value;
          if (string.Equals(itemInformac.nomeDaContaDeReceita, str, StringComparison.Ordinal))
            return;
          itemInformac.nomeDaContaDeReceita = str;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeReceita);
        }
      }
      public Decimal FatorDeConversaoBushelSaca
      {
        get
        {
          return this.fatorDeConversaoBushelSaca;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          Decimal num = value;
          // The comparison goes by numeric value, so 1.0m and 1.00m count as equal. Changing only
          // the scale never notifies.
          if (Decimal.Equals(itemInformac.fatorDeConversaoBushelSaca, num))
            return;
          itemInformac.fatorDeConversaoBushelSaca = num;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.FatorDeConversaoBushelSaca);
        }
      }
      public int PesoEspecifico
      {
        get
        {
          return this.pesoEspecifico;
        }
        set
        {
          DataTransfer.DTO.CulturasDTO.Item itemInformac = this;
          int num = value;
          if (itemInformac.pesoEspecifico == num)
            return;
          itemInformac.pesoEspecifico = num;
          itemInformac.OnPropertyChanged(PropertyChangedEventArgsCache.PesoEspecifico);
        }
      }
    }
  }
}
