using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the UltimaOrdemDeCompraPorRequisicaoDBView view.
    /// </summary>
    [Table(Name = "UltimaOrdemDeCompraPorRequisicaoDBView")]
    public class UltimaOrdemDeCompraPorRequisicaoDBView
    {
        [Column] public int IdRequisicaoDeCompra { get; set; }
        [Column] public System.DateTime DataDeElaboracao { get; set; }
    }
}
