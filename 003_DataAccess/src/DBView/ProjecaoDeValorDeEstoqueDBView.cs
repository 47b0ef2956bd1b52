using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ProjecaoDeValorDeEstoqueDBView view.
    /// </summary>
    [Table(Name = "ProjecaoDeValorDeEstoqueDBView")]
    public class ProjecaoDeValorDeEstoqueDBView
    {
        [Column] public int IdCenario { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public System.Nullable<int> IdUnidadeDeNegocio { get; set; }
        [Column] public int IdLocal { get; set; }
        [Column] public string NomeDoItem { get; set; }
        [Column] public string NomeDoLocal { get; set; }
        [Column] public decimal QuantidadeAtual { get; set; }
        [Column] public decimal PrecoBruto { get; set; }
        [Column] public decimal ReceitaBruta { get; set; }
        [Column] public decimal PercentagemDeDesconto { get; set; }
        [Column] public decimal DescontosDaReceitaBruta { get; set; }
        [Column] public decimal Custo { get; set; }
    }
}
