/*
 * Declares access to RomaneioDeEntradaBO: lookup by int id and save.
 */
using Domain.Graos;

namespace Domain.interfaces
{
    public interface IRomaneioDeEntradaRepository
    {
        RomaneioDeEntradaBO ConsultaRomaneio(int idRomaneio);
        void SalvaRomaneio(RomaneioDeEntradaBO rom);
    }
}
