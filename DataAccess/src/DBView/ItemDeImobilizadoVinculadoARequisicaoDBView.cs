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
        /// <summary>
        /// Each fixed asset once per requisition, however many of its items name it.
        /// </summary>
        public const string Definicao = @"
            SELECT DISTINCT ir.IdRequisicaoDeCompra AS IdRequisicao, ir.IdItemDeImobilizado, i.CodigoDeFrota, i.Descricao
            FROM ItemDeRequisicaoDeCompra ir
            JOIN ItemDeImobilizado i ON i.Id = ir.IdItemDeImobilizado";

        [Column] public int IdRequisicao { get; set; }
        [Column] public int IdItemDeImobilizado { get; set; }
        [Column] public string CodigoDeFrota { get; set; }
        [Column] public string Descricao { get; set; }
    }
}
