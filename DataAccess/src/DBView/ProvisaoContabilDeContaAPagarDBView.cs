using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ProvisaoContabilDeContaAPagarDBView view.
    /// </summary>
    [Table(Name = "ProvisaoContabilDeContaAPagarDBView")]
    public class ProvisaoContabilDeContaAPagarDBView
    {
        /// <summary>
        /// The lines crediting the supplier in the entries that booked the payables: the
        /// entry of the document the payable came from (same Origem and IdOrigem), or the payable's
        /// own entry (origin "ContasAPagar").
        /// </summary>
        public const string Definicao =
            "SELECT c.Id AS IdContaAPagar, p.IdContaContabil, p.Valor"
            + " FROM ContaAPagar c"
            + " JOIN LancamentoContabil l ON (l.Origem = c.Origem AND l.IdOrigem = c.IdOrigem) OR (l.Origem = 'ContasAPagar' AND l.IdOrigem = c.Id)"
            + " JOIN PartidaContabil p ON p.IdLancamento = l.Id"
            + " WHERE p.Natureza = 'CREDITO' AND p.IdClienteFornecedor = c.IdFornecedor";

        [Column] public int IdContaAPagar { get; set; }
        [Column] public int IdContaContabil { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
