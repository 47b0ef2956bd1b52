using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the DespesaAReembolsarDBView view.
    /// </summary>
    [Table(Name = "DespesaAReembolsarDBView")]
    public class DespesaAReembolsarDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public System.Nullable<int> IdFornecedor { get; set; }
        [Column] public string NomeDoFornecedor { get; set; }
        [Column] public System.Nullable<int> IdFatura { get; set; }
        [Column] public System.Nullable<int> IdNotaDeDebito { get; set; }
        [Column] public string Origem { get; set; }
        [Column] public System.Nullable<int> IdOrigem { get; set; }
        [Column] public string Tipo { get; set; }
        [Column] public System.DateTime DataDoDocumento { get; set; }
        [Column] public string NumeroDoDocumento { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public decimal ValorDebito { get; set; }
        [Column] public decimal ValorCredito { get; set; }
    }
}
