using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the InsumoDeOrdemDeServico table: a stock item applied by a service
    /// order, with its dose per hectare.
    /// </summary>
    [Table(Name = "InsumoDeOrdemDeServico")]
    public class InsumoDeOrdemDeServicoDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public int IdItemDeEstoque { get; set; }
        [Column] public decimal DosePorHectare { get; set; }
    }
}
