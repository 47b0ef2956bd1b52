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
        [Column] public int IdFornecedor { get; set; }
        [Column] public string Cnpj { get; set; }
        [Column] public decimal Valor { get; set; }
    }
}
