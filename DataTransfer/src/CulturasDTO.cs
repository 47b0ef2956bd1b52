/*
 * Holds a list of crop items for binding. Each item carries a name, three flags, three optional
 * account ids with a classification and a name string for each, a decimal conversion factor and an
 * integer specific weight. The outer list and every item derive from DTOBase and raise
 * notifications through it. Each setter uses an equality test that matches its field's type: plain
 * == for int and bool, ordinal string comparison, a null-aware test for int?, and Decimal.Equals
 * for the factor.
 */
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
    /// <summary>
    /// Backing list for Itens. The debugger hides it, so the property is what shows when inspecting
    /// the object.
    /// </summary>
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
        // object.Equals on a List compares references, because List<T> does not override Equals.
        // Adding or removing entries in the same list raises nothing. Only assigning a different
        // list instance, or null, notifies.
        if (object.Equals(this.itens, value))
          return;
        this.itens = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
      }
    }
    /// <summary>
    /// One crop entry. Each property follows the same pattern: test for equality, store the value,
    /// then notify with the matching cached event args.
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
          // Every setter in this class returns early when the value is unchanged. Only a real
          // change reaches OnPropertyChanged, so re-assigning a loaded value causes no redundant refresh.
          if (this.idCultura == value)
            return;
          this.idCultura = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCultura);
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
          // The comparison is ordinal and case-sensitive. Changing "Soja" to "soja" notifies. null
          // and "" count as different, so replacing null with an empty string also notifies.
          if (string.Equals(this.nome, value, StringComparison.Ordinal))
            return;
          this.nome = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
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
          if (this.isComercial == value)
            return;
          this.isComercial = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IsComercial);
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
          if (this.isCobertura == value)
            return;
          this.isCobertura = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IsCobertura);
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
          if (this.isAtiva == value)
            return;
          this.isAtiva = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IsAtiva);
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
          int? current = this.idContaCulturasEmFormacao;
          // The expression yields 1 when the values match: both null, or both set to the same
          // number. For example, null to 5 stores and notifies, 5 to 5 returns early, and 5 to
          // null stores and notifies. The same null-aware test guards the other two account ids.
          if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          this.idContaCulturasEmFormacao = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaCulturasEmFormacao);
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
          int? current = this.idContaCmv;
          // The null-aware test works as in IdContaCulturasEmFormacao: both null or both the same
          // number counts as unchanged.
          if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          this.idContaCmv = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaCmv);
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
          int? current = this.idContaDeReceita;
          // The null-aware test works as in IdContaCulturasEmFormacao, so clearing to null is a
          // real change and notifies.
          if ((current.HasValue == value.HasValue ? (current.HasValue ? (current.GetValueOrDefault() == value.GetValueOrDefault() ? 1 : 0) : 1) : 0) != 0)
            return;
          this.idContaDeReceita = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaDeReceita);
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
          if (string.Equals(this.classificacaoDaContaDeCulturasEmFormacao, value, StringComparison.Ordinal))
            return;
          this.classificacaoDaContaDeCulturasEmFormacao = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeCulturasEmFormacao);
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
          if (string.Equals(this.classificacaoDaContaDeCmv, value, StringComparison.Ordinal))
            return;
          this.classificacaoDaContaDeCmv = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeCmv);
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
          if (string.Equals(this.classificacaoDaContaDeReceita, value, StringComparison.Ordinal))
            return;
          this.classificacaoDaContaDeReceita = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaDeReceita);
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
          if (string.Equals(this.nomeDaContaDeCulturasEmFormacao, value, StringComparison.Ordinal))
            return;
          this.nomeDaContaDeCulturasEmFormacao = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeCulturasEmFormacao);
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
          if (string.Equals(this.nomeDaContaDeCmv, value, StringComparison.Ordinal))
            return;
          this.nomeDaContaDeCmv = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeCmv);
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
          if (string.Equals(this.nomeDaContaDeReceita, value, StringComparison.Ordinal))
            return;
          this.nomeDaContaDeReceita = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDeReceita);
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
          // Decimal.Equals compares numeric value, not scale. Assigning 1.00m when 1.0m is stored
          // returns early, so the stored value keeps its old scale and no notification is raised.
          if (Decimal.Equals(this.fatorDeConversaoBushelSaca, value))
            return;
          this.fatorDeConversaoBushelSaca = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.FatorDeConversaoBushelSaca);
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
          // A plain integer comparison. Any different value, including zero or a negative number,
          // is stored and notifies.
          if (this.pesoEspecifico == value)
            return;
          this.pesoEspecifico = value;
          this.OnPropertyChanged(PropertyChangedEventArgsCache.PesoEspecifico);
        }
      }
    }
  }
}
