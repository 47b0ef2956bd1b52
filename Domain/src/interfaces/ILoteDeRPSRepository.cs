/*
 * Declares only two operations on LoteDeRPSBO: lookup by id and save.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface ILoteDeRPSRepository
    {
        LoteDeRPSBO ConsultaLote(int idLote);
        void SalvaLote(LoteDeRPSBO lote);
    }
}
