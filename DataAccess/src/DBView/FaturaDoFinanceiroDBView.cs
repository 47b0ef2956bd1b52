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
        /// <summary>
        /// Each bill whose items name a grain sale contract, with the earliest date of those contracts.
        /// </summary>
        public const string Definicao = @"SELECT i.IdFatura, MIN(c.DataDoContrato) AS DataDoContrato
            FROM ItemDeFatura i
            JOIN ContratoDeVendaDeGraos c ON c.Id = i.IdContrato
            GROUP BY i.IdFatura";

        [Column] public int IdFatura { get; set; }
        [Column] public System.DateTime DataDoContrato { get; set; }
    }
}
