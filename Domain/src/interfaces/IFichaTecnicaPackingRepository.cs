/*
 * Declares FichaTecnicaPackingBO persistence: lookup and save of a single ficha by int id, plus
 * list and delete over a collection of ids.
 */
using System.Collections.Generic;
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IFichaTecnicaPackingRepository
    {
        FichaTecnicaPackingBO ConsultaFicha(int idFichaTecnicaPacking);
        void ExcluiFichas(IEnumerable<int> listaIds);
        List<FichaTecnicaPackingBO> ListaFichas(IEnumerable<int> listaIds);
        void SalvaFicha(FichaTecnicaPackingBO fichaBO);
    }
}
