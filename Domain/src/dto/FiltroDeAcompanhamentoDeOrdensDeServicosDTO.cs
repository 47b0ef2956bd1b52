/*
 * A plain filter holder: a chosen agricultural-year Id, a harvest name, and SelectableList option
 * sets for years, harvests, farms, operations and crops, with no logic of its own.
 */
using Domain.selectable;

namespace Domain.dto
{
   public class FiltroDeAcompanhamentoDeOrdensDeServicosDTO
   {
      public int IdAnoAgricola   { get; set; }
      public string Safra        { get; set; }

      public SelectableList AnosAgricolas{ get; set; }
      public SelectableList Safras       { get; set; }
      public SelectableList Fazendas     { get; set; }
      public SelectableList Operacoes    { get; set; }
      public SelectableList Culturas     { get; set; }
   }
}
