using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the FornecedorDeMapaDeCotacoes table: a supplier invited to a quotation
    /// map, in its column order.
    /// </summary>
    [Table(Name = "FornecedorDeMapaDeCotacoes")]
    public class FornecedorDeMapaDeCotacoesDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdMapa { get; set; }
        [Column] public int IdFornecedor { get; set; }
        [Column] public string NomeDoContato { get; set; }
        [Column] public int Sequencia { get; set; }
    }
}
