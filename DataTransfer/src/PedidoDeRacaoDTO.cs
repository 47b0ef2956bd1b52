/*
 * Carries one order for an IdGranja with an emission date and an optional cancellation date, both
 * converted through ToUtc when set. It also holds its ItemDTO lines, and each line tracks
 * stock-item quantities and derives the remaining balance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  public class PedidoDeRacaoDTO : INotifyPropertyChanged
  {
    public class ItemDTO
    {
      public int Id { get; set; }
      public int IdPedidoDeRacao { get; set; }
      public int IdItemDeEstoque { get; set; }
      public int Numero { get; set; }
      public int Quantidade { get; set; }
      public decimal QuantidadePorBatelada { get; set; }
      public decimal QuantidadeAjustada { get; set; }
      public string NomeDoItemDeEstoque { get; set; }
      public decimal QuantidadeProgramada { get; set; }
      public decimal QuantidadeEmbarcada { get; set; }
      public decimal QuantidadeEntregue { get; set; }
      /// <summary>
      /// The balance is computed on every read and never stored: QuantidadeAjustada 100 and
      /// QuantidadeProgramada 40 give 60. Nothing clamps the result, so 30 and 50 give -20.
      /// </summary>
      public decimal SaldoAProduzir { get { return QuantidadeAjustada - QuantidadeProgramada; } }

      public bool IsSummary { get; set; }
    } // ItemDTO

    public int Id { get; set; }

    public byte[] TimeStamp { get; set; }

    private DateTime dataDeEmissao;
    public DateTime DataDeEmissao
    {
      get { return dataDeEmissao; }
      set { dataDeEmissao = value.ToUtc(); }
    }

    private DateTime? dataDeCancelamento;
    public DateTime? DataDeCancelamento
    {
      get { return dataDeCancelamento; }
      set { dataDeCancelamento = value.ToUtc(); }
    }

    public int IdGranja { get; set; }

    public string Observacao { get; set; }

    public string NomeDaGranja { get; set; }

    /// <summary>
    /// There is no initializer, so Itens is null unless it was set, and code iterating the order's
    /// lines sees null.
    /// </summary>
    public List<ItemDTO> Itens { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  } // PedidoDeRacaoDTO
} // DataTransfer.DTO
