using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the OrdemDeServicoFrotas table: a fleet service order and its number.
    /// </summary>
    [Table(Name = "OrdemDeServicoFrotas")]
    public class OrdemDeServicoFrotasDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int Numero { get; set; }
    }
}
