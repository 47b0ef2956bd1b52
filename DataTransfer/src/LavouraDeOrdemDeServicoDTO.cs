/*
 * Plain settable record that pairs an order id with a field id, company, plot code and name,
 * variety name and area; it has no serialization attributes.
 */
namespace DataTransfer.DTO {
   public class LavouraDeOrdemDeServicoDTO {
      public int IdOrdemDeServico { get; set; }
      public int IdLavoura { get; set; }
      public int IdEmpresa { get; set; }
      public string CodigoDoTalhao { get; set; }
      public string NomeDoTalhao { get; set; }
      public string NomeDaVariedade { get; set; }
      public decimal Area { get; set; }
   }
}
