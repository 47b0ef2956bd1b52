using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the SituacaoDeConferenciaDeFolhaDePagamentoDBView view: whether one
    /// payroll entry behind a payable has been checked.
    /// </summary>
    [Table(Name = "SituacaoDeConferenciaDeFolhaDePagamentoDBView")]
    public class SituacaoDeConferenciaDeFolhaDePagamentoDBView
    {
        [Column] public int IdContaAPagar { get; set; }
        [Column] public bool IsConferida { get; set; }
    }
}
