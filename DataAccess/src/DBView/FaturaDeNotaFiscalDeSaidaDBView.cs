using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the FaturaDeNotaFiscalDeSaidaDBView view: a bill of an outgoing invoice,
    /// with its net total, the amount received and the last receipt date.
    /// </summary>
    [Table(Name = "FaturaDeNotaFiscalDeSaidaDBView")]
    public class FaturaDeNotaFiscalDeSaidaDBView
    {
        /// <summary>
        /// One row per bill and note it bills (items of origin "NF DE SAÍDA"); the amount received and
        /// the last receipt date come from the receipts of the bill's receivables (its duplicates).
        /// </summary>
        public const string Definicao = @"SELECT f.Id AS IdFatura, n.Id AS IdNota, f.IdEmpresa, f.IdCliente,
                COALESCE(n.IdInscricaoEstadual, 0) AS IdInscricaoEstadual, n.DataDeSaida, f.ValorTotalLiquido,
                COALESCE((SELECT SUM(r.ValorRecebido) FROM DuplicataDeFatura dp JOIN RecebimentoDeTitulo r ON r.IdContaAReceber = dp.IdContaAReceber WHERE dp.IdFatura = f.Id), 0) AS ValorRecebido,
                (SELECT MAX(r.DataRecebimento) FROM DuplicataDeFatura dp JOIN RecebimentoDeTitulo r ON r.IdContaAReceber = dp.IdContaAReceber WHERE dp.IdFatura = f.Id) AS DataRecebimento
            FROM Fatura f
            JOIN NotaFiscalDeSaida n ON n.Id IN (SELECT i.IdOrigem FROM ItemDeFatura i WHERE i.IdFatura = f.Id AND i.TipoDeOrigem = 'NF DE SAÍDA')";

        [Column] public int IdFatura { get; set; }
        [Column] public int IdNota { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public int IdInscricaoEstadual { get; set; }
        [Column] public System.DateTime DataDeSaida { get; set; }
        [Column] public decimal ValorTotalLiquido { get; set; }
        [Column] public decimal ValorRecebido { get; set; }
        [Column] public System.Nullable<System.DateTime> DataRecebimento { get; set; }
    }
}
