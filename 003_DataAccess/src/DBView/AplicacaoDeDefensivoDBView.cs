using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the AplicacaoDeDefensivoDBView view.
    /// </summary>
    [Table(Name = "AplicacaoDeDefensivoDBView")]
    public class AplicacaoDeDefensivoDBView
    {
        [Column] public int IdMovimento { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdOrdemDeServico { get; set; }
        [Column] public System.DateTime DataDaAplicacao { get; set; }
        [Column] public int IdAnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        [Column] public int IdFazenda { get; set; }
        [Column] public string NomeDaFazenda { get; set; }
        [Column] public int IdTalhao { get; set; }
        [Column] public string CodigoDoTalhao { get; set; }
        [Column] public int IdLavoura { get; set; }
        [Column] public int IdCultura { get; set; }
        [Column] public string NomeDaCultura { get; set; }
        [Column] public System.Nullable<int> IdVariedade { get; set; }
        [Column] public string NomeDaVariedade { get; set; }
        [Column] public int IdOperacao { get; set; }
        [Column] public string NomeDaOperacao { get; set; }
        [Column] public int IdGrupoDeEstoque { get; set; }
        [Column] public string NomeDoGrupoDeEstoque { get; set; }
        [Column] public int IdItemDeEstoque { get; set; }
        [Column] public string NomeDoItemDeEstoque { get; set; }
        [Column] public string AbreviaturaDaUnidadeDeMedida { get; set; }
        [Column] public decimal AreaDeAplicacao { get; set; }
        [Column] public decimal QuantidadeAplicada { get; set; }
        [Column] public System.Nullable<int> QuantidadeDeAgua { get; set; }
    }
}
