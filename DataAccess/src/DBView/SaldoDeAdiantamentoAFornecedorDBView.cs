using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the SaldoDeAdiantamentoAFornecedorDBView view: the open balance of a
    /// supplier's advance account, with the supplier's CNPJ.
    /// </summary>
    [Table(Name = "SaldoDeAdiantamentoAFornecedorDBView")]
    public class SaldoDeAdiantamentoAFornecedorDBView
    {
        /// <summary>
        /// One row per advance account of a supplier: its movements' debits (advances)
        /// less credits (settlements).
        /// </summary>
        public const string Definicao =
            "SELECT c.IdTitular AS IdFornecedor, f.Cnpj,"
            + " SUM(CASE WHEN a.Natureza = 'DEBITO' THEN a.Valor ELSE -a.Valor END) AS Valor"
            + " FROM ContaDeAdiantamento c"
            + " JOIN ClienteFornecedor f ON f.Id = c.IdTitular"
            + " JOIN Adiantamento a ON a.IdContaDeAdiantamento = c.Id"
            + " WHERE f.IsFornecedor = 1"
            + " GROUP BY c.Id, c.IdTitular, f.Cnpj";

        [Column] public int IdFornecedor { get; set; }
        [Column] public string Cnpj { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
