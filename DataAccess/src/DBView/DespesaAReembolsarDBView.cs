using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DespesaAReembolsarDBView view.
    /// </summary>
    [Table(Name = "DespesaAReembolsarDBView")]
    public class DespesaAReembolsarDBView
    {
        /// <summary>
        /// A client's entries of expenses to reimburse: the items of its debit notes
        /// (Despesa, a debit, with the invoice that billed the note), the advances it gave for
        /// expenses (Adiantamento, a credit on the account of the parameter
        /// CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES_PGTO_DESPESAS) and the receipts of the
        /// receivables of the invoices that billed its debit notes (Recebimento, a credit).
        /// </summary>
        public const string Definicao =
            "SELECT i.Id, n.IdEmpresa, n.IdCliente, i.IdFornecedor, i.NomeDoFornecedor,"
            + " (SELECT MIN(f.IdFatura) FROM ItemDeFatura f WHERE f.TipoDeOrigem = 'NOTA DE DÉBITO' AND f.IdOrigem = n.Id) AS IdFatura,"
            + " n.Id AS IdNotaDeDebito, i.Origem, i.IdOrigem, 'Despesa' AS Tipo, i.DataDoDocumento, i.NumeroDoDocumento, i.Descricao,"
            + " i.Valor AS ValorDebito, CAST(0 AS DECIMAL(28,8)) AS ValorCredito"
            + " FROM ItemDeNotaDeDebito i JOIN NotaDeDebito n ON n.Id = i.IdNota"
            + " UNION ALL"
            + " SELECT p.Id, l.IdEmpresa, p.IdClienteFornecedor, NULL, NULL, NULL, NULL, l.Origem, l.IdOrigem, 'Adiantamento',"
            + " l.DataReferencia, l.NumeroDocumento, COALESCE(p.Historico, l.Historico), 0, p.Valor"
            + " FROM PartidaContabil p JOIN LancamentoContabil l ON l.Id = p.IdLancamento"
            + " JOIN ContaContabil c ON c.Id = p.IdContaContabil"
            + " JOIN ParametroDeSistema ps ON ps.Nome = 'CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES_PGTO_DESPESAS' AND TRIM(ps.Valor) = CAST(c.CodigoReduzido AS CHAR)"
            + " WHERE p.Natureza = 'CREDITO' AND p.IdClienteFornecedor IS NOT NULL AND p.IsPrevisao = 0 AND l.IsPrevisao = 0"
            + " UNION ALL"
            + " SELECT rt.Id, cr.IdEmpresa, cr.IdCliente, NULL, NULL, cr.IdFatura, NULL, 'Conta a Receber', cr.Id, 'Recebimento',"
            + " rt.DataRecebimento, cr.NumeroDocumento, CONCAT('RECEBIMENTO DA FATURA ', cr.IdFatura), 0, rt.ValorPrincipal"
            + " FROM RecebimentoDeTitulo rt JOIN ContaAReceber cr ON cr.Id = rt.IdContaAReceber"
            + " WHERE cr.IdFatura IN (SELECT f.IdFatura FROM ItemDeFatura f WHERE f.TipoDeOrigem = 'NOTA DE DÉBITO')";

        [Column] public int Id { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public System.Nullable<int> IdFornecedor { get; set; }
        [Column] public string NomeDoFornecedor { get; set; }
        [Column] public System.Nullable<int> IdFatura { get; set; }
        [Column] public System.Nullable<int> IdNotaDeDebito { get; set; }
        [Column] public string Origem { get; set; }
        [Column] public System.Nullable<int> IdOrigem { get; set; }
        [Column] public string Tipo { get; set; }
        [Column] public System.DateTime DataDoDocumento { get; set; }
        [Column] public string NumeroDoDocumento { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public decimal ValorDebito { get; set; }
        [Column] public decimal ValorCredito { get; set; }
    }
}
