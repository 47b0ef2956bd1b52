/*
 * Declares Consulta, Exclui and Salva for ContabilistaBO, keyed by integer id.
 */
using Domain.IRPF;

namespace Domain.interfaces
{
    public interface IContabilistaRepository
    {
        ContabilistaBO ConsultaContabilista(int idContabilista);
        void ExcluiContabilista(int idContabilista);
        void SalvaContabilista(ContabilistaBO contabilistaBusiness);
    }
}
