/*
 * Per-season cost comparison for one crop. Safras lists the seasons with their area and
 * production. Grupos is a tree of account lines whose Valores hold amounts per line.
 * ItensSemHierarquia flattens a line's children one level down.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
  public class CustosPorSafraDTO
  {
    public const string OrdemAlfabetica = "Alfabética";
    public const string OrdemDeValor = "Valor";
    public const string ProducaoEstimada = "Produção estimada";
    public const string ProducaoEfetiva = "Produção efetiva";
    public const string CriterioDeApuracaoApenasCustos = "Apenas custos";
    public const string CriterioDeApuracaoCustosEDespesas = "Custos e despesas";
    public const string ComHierarquia = "Com hierarquia";
    public const string SemHierarquia = "Sem hierarquia";

    public string NomeDaCultura { get; set; }

    public Decimal Area { get; set; }

    public Decimal Producao { get; set; }

    public string UnidadeDeArea { get; set; }

    public string UnidadeDeProduto { get; set; }

    public string CentrosDeCustos { get; set; }

    public List<CustosPorSafraDTO.SafraDTO> Safras { get; set; }

    public List<CustosPorSafraDTO.ItemDTO> Grupos { get; set; }

    public class SafraDTO
    {
      public int Sequencia { get; set; }

      public int IdAnoAgricola { get; set; }

      public string AnoFormatado { get; set; }

      public string NomeDaSafra { get; set; }

      public Decimal Area { get; set; }

      public Decimal ProducaoTotalEstimada { get; set; }

      public Decimal ProducaoTotalEfetiva { get; set; }

      /// <summary>
      /// This returns 0 when Area is zero instead of dividing. Math.Round(decimal, 0) rounds
      /// midpoints to even: 25/10=2.5 gives 2, and 35/10=3.5 gives 4.
      /// </summary>
      public int ProdutividadeEstimada
      {
        get
        {
          if (this.Area == Decimal.Zero)
            return 0;
          return (int) Math.Round(this.ProducaoTotalEstimada / this.Area, 0);
        }
      }

      /// <summary>
      /// This uses the same zero-area guard and to-even rounding as ProdutividadeEstimada, applied
      /// to the effective production.
      /// </summary>
      public int ProdutividadeEfetiva
      {
        get
        {
          if (this.Area == Decimal.Zero)
            return 0;
          return (int) Math.Round(this.ProducaoTotalEfetiva / this.Area, 0);
        }
      }

      /// <summary>
      /// The key joins the two strings with " - ", for example "X - Y". A null part becomes empty,
      /// giving " - Y".
      /// </summary>
      public string Chave
      {
        get
        {
          return this.AnoFormatado + " - " + this.NomeDaSafra;
        }
      }
    }

    public class ItemDTO
    {
      public int IdConta { get; set; }

      public int Grau { get; set; }

      public int CodigoReduzido { get; set; }

      public string Natureza { get; set; }

      public string GrupoDeOrcamentoAgricola { get; set; }

      public string NomeConta { get; set; }

      public Decimal[] Valores { get; set; }

      public Decimal Media { get; set; }

      public List<CustosPorSafraDTO.ItemDTO> Itens { get; set; }

      /// <summary>
      /// This builds a new list on each read holding the grandchildren only. For children A (with
      /// A1, A2) and B (no children), it returns [A1, A2]. The direct children themselves are never
      /// included.
      /// </summary>
      public List<CustosPorSafraDTO.ItemDTO> ItensSemHierarquia
      {
        get
        {
          if (this.Itens == null)
            return new List<CustosPorSafraDTO.ItemDTO>();
          List<CustosPorSafraDTO.ItemDTO> itemDtoList = new List<CustosPorSafraDTO.ItemDTO>();
          foreach (CustosPorSafraDTO.ItemDTO itemDto in this.Itens)
          {
            // Children whose Itens is null or empty contribute nothing, so a line whose children
            // are all leaves yields an empty list.
            if (itemDto.Itens != null && itemDto.Itens.Any())
              itemDtoList.AddRange(itemDto.Itens);
          }
          return itemDtoList;
        }
      }
    }
  }
}
