using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ItemDeImobilizadoVinculadoARequisicaoDBView view: a fixed asset that
    /// an item of a purchase requisition is for, with its fleet code and description.
    /// </summary>
    [Table(Name = "ItemDeImobilizadoVinculadoARequisicaoDBView")]
    public class ItemDeImobilizadoVinculadoARequisicaoDBView
    {
        [Column] public int IdRequisicao { get; set; }
        [Column] public int IdItemDeImobilizado { get; set; }
        [Column] public string CodigoDeFrota { get; set; }
        [Column] public string Descricao { get; set; }
    }
}
