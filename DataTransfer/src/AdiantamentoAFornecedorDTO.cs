/*
 * Holds one advance payment made to a supplier, with its quantity, price, value, accounting
 * classification, linked purchase order and audit data. The `[AddINotifyPropertyChangedInterface]`
 * attribute makes the properties raise change notifications. `Copia` copies every property from
 * one instance onto another, and `Clona` builds a new instance through it. The two nested objects
 * are cloned rather than shared.
 */
using System;
using PropertyChanged;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  /// <summary>
  /// PropertyChanged.Fody adds `INotifyPropertyChanged` at build time, so each auto-property setter
  /// raises `PropertyChanged` without handwritten code.
  /// </summary>
  [AddINotifyPropertyChangedInterface]
  public class AdiantamentoAFornecedorDTO
  {
    /// <summary>
    /// This is the backing field for `Data`. It is written only through the `Data` setter, so every
    /// stored value has gone through `ToUtc`.
    /// </summary>
    private System.DateTime data;

    public string Natureza { get; set; }
    public decimal PrecoUnitario { get; set; }
    public decimal Quantidade { get; set; }
    public string Tipo { get; set; }
    public decimal Valor { get; set; }
    public System.Nullable<int> IdContaCorrente { get; set; }

    public ClassificacaoContabilDTO ClassificacaoContabil { get; set; }

    public int IdContaDeAdiantamento { get; set; }

    public System.Nullable<int> IdItemDeEstoque { get; set; }

    public System.Nullable<int> IdLocalArmazenagem { get; set; }

    /// <summary>
    /// Summary of the purchase order an advance belongs to. Its `Copia` copies four scalar or
    /// string fields, so a clone shares nothing mutable with its source.
    /// </summary>
    public class OrdemDeCompraDTO
    {
      public int Id { get; set; }
      
      public string NumeroDoPedido { get; set; }

      public decimal ValorTotal { get; set; }

      public decimal ValorTotalDosAdiantamentos { get; set; }

      public static void Copia(OrdemDeCompraDTO origem, OrdemDeCompraDTO destino)
      {
        destino.Id = origem.Id;
        destino.NumeroDoPedido = origem.NumeroDoPedido;
        destino.ValorTotal = origem.ValorTotal;
        destino.ValorTotalDosAdiantamentos = origem.ValorTotalDosAdiantamentos;
      }

      public OrdemDeCompraDTO Clona()
      {
        var clone = new OrdemDeCompraDTO();
        Copia(this, clone);
        return clone;
      }
    }

    /// <summary>
    /// Both arguments must be non-null. A null `ClassificacaoContabil` or `OrdemDeCompra` stays
    /// null because of `?.`; otherwise `destino` gets its own clone. `TimeStamp` is assigned
    /// directly, so both instances point to the same array. Any new property must be added here, or
    /// `Clona` will silently drop it.
    /// </summary>
    public static void Copia (AdiantamentoAFornecedorDTO origem, AdiantamentoAFornecedorDTO destino)
    {
      destino.ClassificacaoContabil = origem.ClassificacaoContabil?.Clona();
      // This assignment goes through the `Data` setter, so `ToUtc` runs again on the destination.
      destino.Data = origem.Data;
      destino.DataEHora = origem.DataEHora;
      destino.Historico = origem.Historico;
      destino.Id = origem.Id;
      destino.IdAnoAgricola = origem.IdAnoAgricola;
      destino.IdContaCorrente = origem.IdContaCorrente;
      destino.IdContaDeAdiantamento = origem.IdContaDeAdiantamento;
      destino.IdEmpresa = origem.IdEmpresa;
      destino.IdImovelRural = origem.IdImovelRural;
      destino.IdItemDeEstoque = origem.IdItemDeEstoque;
      destino.IdLocalArmazenagem = origem.IdLocalArmazenagem;
      destino.IdMovimentacaoFinanceira = origem.IdMovimentacaoFinanceira;
      destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
      destino.IdUsuario = origem.IdUsuario;
      destino.Natureza = origem.Natureza;
      destino.NomeDoImovelRural = origem.NomeDoImovelRural;
      destino.NomeDoUsuario = origem.NomeDoUsuario;
      destino.NumeroDocumento = origem.NumeroDocumento;
      destino.OrdemDeCompra = origem.OrdemDeCompra?.Clona();
      destino.PrecoUnitario = origem.PrecoUnitario;
      destino.Quantidade = origem.Quantidade;
      destino.TimeStamp = origem.TimeStamp;
      destino.Tipo = origem.Tipo;
      destino.Valor = origem.Valor;
    }

    public AdiantamentoAFornecedorDTO Clona()
    {
      var clone = new AdiantamentoAFornecedorDTO();

      Copia(this, clone);

      return clone;
    }

    public System.Nullable<int> IdImovelRural { get; set; }

    public System.Nullable<int> IdMovimentacaoFinanceira { get; set; }

    public System.Nullable<int> IdUnidadeDeNegocio { get; set; }

    public int IdUsuario { get; set; }

    public int IdEmpresa { get; set; }

    public System.DateTime DataEHora { get; set; }

    public string NomeDoUsuario { get; set; }

    public int Id { get; set; }

    public int IdAnoAgricola { get; set; }

    /// <summary>
    /// The setter passes every assigned value through `ToUtc`. `DataEHora` has no such conversion
    /// and keeps whatever it is given.
    /// </summary>
    public System.DateTime Data
    {
      get
      {
        return data;
      }
      set
      {
        data = value.ToUtc();
      }
    }

    public byte[] TimeStamp { get; set; }

    public string Historico { get; set; }

    public string NumeroDocumento { get; set; }

    public string NomeDoImovelRural { get; set; }

    public OrdemDeCompraDTO OrdemDeCompra { get; set; }
  }
}
