using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DebitoDeContaAPagarDBView view.
    /// </summary>
    [Table(Name = "DebitoDeContaAPagarDBView")]
    public class DebitoDeContaAPagarDBView
    {
        /// <summary>
        /// The debit lines of the accounting entries of the payables (entries of origin
        /// "ContasAPagar", IdOrigem the payable): what each payable was booked to.
        /// </summary>
        public const string Definicao =
            "SELECT l.IdOrigem AS IdContaAPagar, p.IdContaContabil, p.Valor"
            + " FROM LancamentoContabil l JOIN PartidaContabil p ON p.IdLancamento = l.Id"
            + " WHERE l.Origem = 'ContasAPagar' AND p.Natureza = 'DEBITO'";

        [Column] public int IdContaAPagar { get; set; }
        [Column] public int IdContaContabil { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
