using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DfcDBView view.
    /// </summary>
    [Table(Name = "DfcDBView")]
    public class DfcDBView
    {
        [Column] public int IdMovimentacao { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdContaCorrente { get; set; }
        [Column] public System.DateTime DataReferencia { get; set; }
        [Column] public int IdContaDaDfc { get; set; }
        [Column] public int IdGrupoDaDfc { get; set; }
        [Column] public string Natureza { get; set; }
        [Column] public decimal ValorDaMovimentacao { get; set; }
        [Column] public decimal ValorDaPartida { get; set; }
    }
}
