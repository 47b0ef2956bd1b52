/*
 * Maps each row of the ItemDeContratoDeServicosDBView view onto this class through LINQ to SQL
 * Table and Column attributes, and IdContrato ties each item to a service contract.
 */
using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ItemDeContratoDeServicosDBView view: a service of a contract with the
    /// names of its service, payer, revenue account and unit of measure.
    /// </summary>
    [Table(Name = "ItemDeContratoDeServicosDBView")]
    public class ItemDeContratoDeServicosDBView
    {
        [Column] public int Id { get; set; }
        /// <summary>
        /// A plain column: with no IsVersion set, LINQ to SQL does not compare it on updates.
        /// </summary>
        [Column] public byte[] TimeStamp { get; set; }
        [Column] public int IdContrato { get; set; }
        [Column] public int IdServico { get; set; }
        [Column] public string NomeDoServico { get; set; }
        [Column] public string DescricaoParaNF { get; set; }
        [Column] public string FormaDeRemuneracao { get; set; }
        [Column] public decimal ValorTotal { get; set; }
        [Column] public int DiaDeVencimento { get; set; }
        /// <summary>
        /// Nullable, unlike DiaDeVencimento, so an item may have no due date for its first invoice.
        /// </summary>
        [Column] public System.Nullable<System.DateTime> VencimentoPrimeiraFatura { get; set; }
        [Column] public decimal Comissao { get; set; }
        [Column] public int IdSacado { get; set; }
        [Column] public string NomeDoSacado { get; set; }
        [Column] public int IdContaDeReceita { get; set; }
        [Column] public string NomeDaContaDeReceita { get; set; }
        /// <summary>
        /// Nullable, so an item may have no unit of measure.
        /// </summary>
        [Column] public System.Nullable<int> IdUnidadeDeMedida { get; set; }
        [Column] public string AbreviaturaDaUnidadeDeMedida { get; set; }
        [Column] public string NomeDoProjeto { get; set; }
        [Column] public string NumeroContrato { get; set; }
    }
}
