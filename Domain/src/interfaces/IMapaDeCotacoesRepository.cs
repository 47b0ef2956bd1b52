/*
 * Declares MapaDeCotacoesBO access: lookup by idMapa, save, and delete by id.
 */
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IMapaDeCotacoesRepository
    {
        MapaDeCotacoesBO ConsultaMapa(int idMapa);
        void ExcluiMapa(int id);
        void SalvaMapa(MapaDeCotacoesBO mapa);
    }
}
