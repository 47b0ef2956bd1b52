using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the Cotacao table: one line to be quoted on a quotation map.
    /// </summary>
    [Table(Name = "Cotacao")]
    public class CotacaoDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdMapa { get; set; }
        [Column] public string Discriminacao { get; set; }
        [Column] public System.Nullable<int> IdItemDeEstoque { get; set; }
        [Column] public System.Nullable<int> IdItemDeRequisicao { get; set; }
        [Column] public int IdUnidadeDeMedida { get; set; }
        [Column] public decimal Quantidade { get; set; }
    }
}
