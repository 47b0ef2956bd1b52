using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the CargaPorLavouraDBView view.
    /// </summary>
    [Table(Name = "CargaPorLavouraDBView")]
    public class CargaPorLavouraDBView
    {
        [Column] public System.Nullable<int> IdEmpresa { get; set; }
        [Column] public string NomeDaEmpresa { get; set; }
        [Column] public int IdAnoAgricola { get; set; }
        [Column] public string AnoAgricola { get; set; }
        [Column] public string Safra { get; set; }
        [Column] public int IdCultura { get; set; }
        [Column] public string Fazenda { get; set; }
        [Column] public string Talhao { get; set; }
        [Column] public string Variedade { get; set; }
        [Column] public decimal Area { get; set; }
        [Column] public System.DateTime Data { get; set; }
        [Column] public string TipoDeDocumento { get; set; }
        [Column] public int IdDocumento { get; set; }
        [Column] public System.Nullable<int> NumeroRomaneio { get; set; }
        [Column] public string NotaFiscal { get; set; }
        [Column] public string Destino { get; set; }
        [Column] public string PlacaDoVeiculo { get; set; }
        [Column] public string NomeDoMotorista { get; set; }
        [Column] public System.Nullable<int> PesoLiquido { get; set; }
        [Column] public System.Nullable<int> PesoDescontado { get; set; }
        [Column] public System.Nullable<int> PesoLimpoSeco { get; set; }
    }
}
