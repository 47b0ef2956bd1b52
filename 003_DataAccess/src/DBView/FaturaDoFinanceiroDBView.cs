using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the FaturaDoFinanceiroDBView view: an invoice of the financial module with
    /// the date of the contract it bills.
    /// </summary>
    [Table(Name = "FaturaDoFinanceiroDBView")]
    public class FaturaDoFinanceiroDBView
    {
        [Column] public int IdFatura { get; set; }
        [Column] public System.DateTime DataDoContrato { get; set; }
    }
}
