/*
 * Report model for one crop's costs. It holds a header (year, crop, area, production, units, cost
 * centres) and Grupos, a tree of account lines where each Item can hold child Itens.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class CustosAgricolasDTO
  {
    /// <summary>
    /// These are const strings, so referencing assemblies compile the values in. Changing one
    /// requires rebuilding the callers. CustosPorSafraDTO declares its own copies, and there
    /// OrdemDeValor is "Valor" instead of "Valor total".
    /// </summary>
    public const string OrdemAlfabetica = "Alfabética";
    public const string OrdemDeValor = "Valor total";
    public const string ProducaoEstimada = "Produção estimada";
    public const string ProducaoEfetiva = "Produção efetiva";
    public const string CriterioDeApuracaoApenasCustos = "Apenas custos";
    public const string CriterioDeApuracaoCustosEDespesas = "Custos e despesas";
    public const string ComHierarquia = "Com hierarquia";
    public const string SemHierarquia = "Sem hierarquia";

    public string AnoFormatado { get; set; }

    public string NomeDaCultura { get; set; }

    public Decimal Area { get; set; }

    public Decimal Producao { get; set; }

    public string UnidadeDeArea { get; set; }

    public string UnidadeDeProduto { get; set; }

    public string CentrosDeCustos { get; set; }

    public List<CustosAgricolasDTO.Item> Grupos { get; set; }

    public class Item
    {
      public int IdConta { get; set; }

      public int Grau { get; set; }

      public int CodigoReduzido { get; set; }

      public string Natureza { get; set; }

      public string GrupoDeOrcamentoAgricola { get; set; }

      public string NomeConta { get; set; }

      public Decimal ValorTotal { get; set; }

      public Decimal ValorPorUnidadeDeArea { get; set; }

      public Decimal ValorPorUnidadeProduzida { get; set; }

      public Decimal PercentagemDoCustoTotal { get; set; }

      /// <summary>
      /// Child lines nest recursively. There is no depth limit, and null means the line has no
      /// children.
      /// </summary>
      public List<CustosAgricolasDTO.Item> Itens { get; set; }
    }
  }
}
