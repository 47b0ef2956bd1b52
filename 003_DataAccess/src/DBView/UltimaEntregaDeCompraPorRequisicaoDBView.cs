using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the UltimaEntregaDeCompraPorRequisicaoDBView view.
    /// </summary>
    [Table(Name = "UltimaEntregaDeCompraPorRequisicaoDBView")]
    public class UltimaEntregaDeCompraPorRequisicaoDBView
    {
        [Column] public int IdRequisicaoDeCompra { get; set; }
        [Column] public System.DateTime DataDeEntrega { get; set; }
    }
}
