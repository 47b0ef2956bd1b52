/*
 * Request that splits tax amounts for one company and competence month and year, chosen by
 * OpcaoDeRateio.
 */
namespace DataTransfer.DTO
{
    public class RateioDeTributoSobreFolhaRequest
    {
        public int IdEmpresa { get; set; }
        public int AnoDeCompetencia { get; set; }
        public int MesDeCompetencia { get; set; }
        public string OpcaoDeRateio { get; set; }
        public System.Collections.Generic.List<Item> Itens { get; set; }
        /// <summary>
        /// One Valor for the revenue named by IdReceitaESocial.
        /// </summary>
        public class Item
        {
            public int IdReceitaESocial { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
