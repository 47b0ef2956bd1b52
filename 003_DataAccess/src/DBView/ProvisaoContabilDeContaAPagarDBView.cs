using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ProvisaoContabilDeContaAPagarDBView view.
    /// </summary>
    [Table(Name = "ProvisaoContabilDeContaAPagarDBView")]
    public class ProvisaoContabilDeContaAPagarDBView
    {
        [Column] public int IdContaAPagar { get; set; }
        [Column] public int IdContaContabil { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
