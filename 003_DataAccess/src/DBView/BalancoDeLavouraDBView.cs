using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the BalancoDeLavouraDBView view.
    /// </summary>
    [Table(Name = "BalancoDeLavouraDBView")]
    public class BalancoDeLavouraDBView
    {
        [Column] public int IdFazenda { get; set; }
        [Column] public string NomeDaFazenda { get; set; }
        [Column] public int IdUnidadeDeNegocio { get; set; }
        [Column] public string AnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        [Column] public string CodigoDoTalhao { get; set; }
        [Column] public string NomeDaCultura { get; set; }
        [Column] public string NomeDaVariedade { get; set; }
        [Column] public decimal AreaDaLavoura { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDePlantioInicial { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDePlantioFinal { get; set; }
        [Column] public System.Nullable<int> ProducaoDaLavoura { get; set; }
        [Column] public System.Nullable<int> ProducaoDaFazenda { get; set; }
        [Column] public System.Nullable<decimal> CustosFixos { get; set; }
        [Column] public System.Nullable<decimal> CustosVariaveis { get; set; }
        [Column] public System.Nullable<decimal> ReceitaBrutaDaUnidadeDeNegocio { get; set; }
        [Column] public System.Nullable<decimal> DeducoesBrirenixReceitasDaUnidadeDeNegocio { get; set; }
    }
}
