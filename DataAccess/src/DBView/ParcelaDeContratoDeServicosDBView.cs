using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ParcelaDeContratoDeServicosDBView view: an instalment of a contract
    /// item with its status, the number of the invoice that billed it and its payer's name.
    /// </summary>
    [Table(Name = "ParcelaDeContratoDeServicosDBView")]
    public class ParcelaDeContratoDeServicosDBView
    {
        [Column] public int Id { get; set; }
        [Column] public byte[] TimeStamp { get; set; }
        [Column] public int IdItem { get; set; }
        [Column] public System.DateTime DataDeVencimento { get; set; }
        [Column] public string Situacao { get; set; }
        [Column] public string NumeroDaNotaFiscal { get; set; }
        [Column] public decimal Valor { get; set; }
        [Column] public int IdSacado { get; set; }
        [Column] public string NomeDoSacado { get; set; }
    }
}
