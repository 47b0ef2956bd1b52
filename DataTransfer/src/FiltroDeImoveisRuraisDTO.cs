/*
 * Filter of rural properties by municipality, with a flag that switches it on and a list of
 * municipality ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
  public class FiltroDeImoveisRuraisDTO
  {
    public bool IsFiltrarMunicipios { get; set; }
    public List<int> IdsMunicipios { get; set; }

    public static void Copia(FiltroDeImoveisRuraisDTO origem, FiltroDeImoveisRuraisDTO destino)
    {
      destino.IsFiltrarMunicipios = origem.IsFiltrarMunicipios;
      // `ToList` gives the destination its own list, so editing one filter's ids does not affect
      // the other. A null list stays null.
      destino.IdsMunicipios = origem.IdsMunicipios?.ToList();
    }

    public FiltroDeImoveisRuraisDTO Clona ()
    {
      var clone = new FiltroDeImoveisRuraisDTO();

      Copia(this, clone);

      return clone;
    }
  }
}
