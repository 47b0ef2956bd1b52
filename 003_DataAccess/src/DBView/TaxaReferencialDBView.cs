using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the TaxaReferencialDBView view.
    /// </summary>
    [Table(Name = "TaxaReferencialDBView")]
    public class TaxaReferencialDBView
    {
        [Column] public int IdTaxa { get; set; }
        [Column] public string Nome { get; set; }
        [Column] public bool IsAtiva { get; set; }
        [Column] public System.DateTime UltimaDataDeReferencia { get; set; }
        [Column] public decimal UltimoValor { get; set; }
    }
}
