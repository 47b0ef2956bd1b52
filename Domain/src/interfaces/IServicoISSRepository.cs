/*
 * Read-only: fetches one ServicoISSBO by int id.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IServicoISSRepository
    {
        ServicoISSBO Consulta(int idServicoISS);
    }
}
