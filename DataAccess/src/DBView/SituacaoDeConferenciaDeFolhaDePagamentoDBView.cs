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
        /// <summary>
        /// The payrolls behind a payable: those whose commitments it settles, and the one it
        /// names as its origin ("Folha Pgto").
        /// </summary>
        public const string Definicao =
            "SELECT cf.IdContaAPagar, f.IsConferida"
            + " FROM CompromissoDeFolhaDePagamento cf JOIN FolhaDePagamento f ON f.Id = cf.IdFolha"
            + " WHERE cf.IdContaAPagar IS NOT NULL"
            + " UNION"
            + " SELECT c.Id, f.IsConferida"
            + " FROM ContaAPagar c JOIN FolhaDePagamento f ON f.Id = c.IdOrigem"
            + " WHERE c.Origem = 'Folha Pgto'";

        [Column] public int IdContaAPagar { get; set; }
        [Column] public bool IsConferida { get; set; }
    }
}
