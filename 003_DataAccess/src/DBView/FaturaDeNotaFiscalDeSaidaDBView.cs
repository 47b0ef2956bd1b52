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
