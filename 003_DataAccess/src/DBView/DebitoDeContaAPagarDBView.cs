using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DebitoDeContaAPagarDBView view.
    /// </summary>
    [Table(Name = "DebitoDeContaAPagarDBView")]
    public class DebitoDeContaAPagarDBView
    {
        [Column] public int IdContaAPagar { get; set; }
        [Column] public int IdContaContabil { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
