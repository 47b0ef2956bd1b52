/*
 * Maps each row of the ContratoDeServicosDBView view onto this class through LINQ to SQL Table and
 * Column attributes, with each property bound to the view column of the same name.
 */
using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ContratoDeServicosDBView view: a service contract with the names of
    /// its customer, business unit, representative and company, and the amounts billed and
    /// received on it.
    /// </summary>
    [Table(Name = "ContratoDeServicosDBView")]
    public class ContratoDeServicosDBView
    {
        [Column] public int Id { get; set; }
        /// <summary>
        /// Read as a plain column: the attribute sets no IsVersion, so LINQ to SQL does not use
        /// these bytes for concurrency checks.
        /// </summary>
        [Column] public byte[] TimeStamp { get; set; }
        [Column] public System.DateTime DataContratacao { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdUnidadeDeNegocio { get; set; }
        [Column] public int IdCliente { get; set; }
        /// <summary>
        /// Nullable, so a contract may come without a representative.
        /// </summary>
        [Column] public System.Nullable<int> IdRepresentante { get; set; }
        [Column] public string NumeroContrato { get; set; }
        [Column] public System.DateTime DataInicio { get; set; }
        [Column] public System.DateTime DataTermino { get; set; }
        [Column] public bool Ativo { get; set; }
        [Column] public string NomeDoProjeto { get; set; }
        [Column] public string SituacaoDoProjeto { get; set; }
        [Column] public string NomeDoIndiceDeReajuste { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDoUltimoReajuste { get; set; }
        [Column] public string FormaDeCobranca { get; set; }
        [Column] public string Observacao { get; set; }
        [Column] public string NomeDoCliente { get; set; }
        [Column] public string NomeDaUnidadeDeNegocio { get; set; }
        [Column] public string NomeDoRepresentante { get; set; }
        [Column] public string NomeDaEmpresa { get; set; }
        /// <summary>
        /// Both amounts are non-nullable decimals, so LINQ to SQL throws when the view gives NULL
        /// for either of them.
        /// </summary>
        [Column] public decimal ValorFaturado { get; set; }
        [Column] public decimal ValorRecebido { get; set; }
    }
}
