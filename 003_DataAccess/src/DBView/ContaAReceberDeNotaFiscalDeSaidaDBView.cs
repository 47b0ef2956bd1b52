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
