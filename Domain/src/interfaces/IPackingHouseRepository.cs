/*
 * Declares a read-only contract that returns one PackingHouseBO by integer id.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IPackingHouseRepository
    {
        PackingHouseBO ConsultaPackingHouse(int idPackingHouse);
    }
}
