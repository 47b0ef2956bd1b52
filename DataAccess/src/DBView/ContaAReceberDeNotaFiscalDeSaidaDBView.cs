using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ContaAReceberDeNotaFiscalDeSaidaDBView view: a receivable linked to
    /// an outgoing invoice, with its total, the amount received and the last receipt date.
    /// </summary>
    [Table(Name = "ContaAReceberDeNotaFiscalDeSaidaDBView")]
    public class ContaAReceberDeNotaFiscalDeSaidaDBView
    {
        /// <summary>
        /// Receivables of origin "NF Saída" with their note. ValorTotal is the whole title as
        /// ContaAReceber.CalculaValores makes Valor: principal, less discounts, plus fine, interest,
        /// other charges and exchange variation, the parts already received taken from the receipts.
        /// </summary>
        public const string Definicao = @"SELECT n.Id AS IdNota, c.Id AS IdContaAReceber, n.IdEmpresa,
                COALESCE(n.IdInscricaoEstadual, 0) AS IdInscricaoEstadual, n.IdCliente, n.DataDeSaida,
                c.ValorPrincipal - c.ValorDosDescontosAAplicar + c.ValorDaMultaAReceber + c.ValorDosJurosAReceber + c.ValorDeOutrosAcrescimosAReceber + c.ValorDaVariacaoCambial
                    + COALESCE((SELECT SUM(r.ValorDaMulta + r.ValorDosJuros + r.ValorDeOutrosAcrescimos - r.ValorDosDescontos) FROM RecebimentoDeTitulo r WHERE r.IdContaAReceber = c.Id), 0) AS ValorTotal,
                COALESCE((SELECT SUM(r.ValorRecebido) FROM RecebimentoDeTitulo r WHERE r.IdContaAReceber = c.Id), 0) AS ValorRecebido,
                (SELECT MAX(r.DataRecebimento) FROM RecebimentoDeTitulo r WHERE r.IdContaAReceber = c.Id) AS DataRecebimento
            FROM ContaAReceber c
            JOIN NotaFiscalDeSaida n ON n.Id = c.IdOrigem
            WHERE c.Origem = 'NF Saída'";

        [Column] public int IdNota { get; set; }
        [Column] public int IdContaAReceber { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdInscricaoEstadual { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public System.DateTime DataDeSaida { get; set; }
        [Column] public decimal ValorTotal { get; set; }
        [Column] public decimal ValorRecebido { get; set; }
        [Column] public System.Nullable<System.DateTime> DataRecebimento { get; set; }
    }
}
