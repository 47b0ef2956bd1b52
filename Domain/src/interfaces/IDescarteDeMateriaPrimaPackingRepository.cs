/*
 * Declares lookup by id and save for DescarteDeMateriaPrimaPackingBO.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IDescarteDeMateriaPrimaPackingRepository
    {
        DescarteDeMateriaPrimaPackingBO ConsultaDescarte(int idDescarte);
        void SalvaDescarte(DescarteDeMateriaPrimaPackingBO descarteBO);
    }
}
