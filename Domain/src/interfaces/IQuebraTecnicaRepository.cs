/*
 * Has a single operation, which saves one QuebraTecnicaBO.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IQuebraTecnicaRepository
    {
        void SalvaQuebraTecnica(QuebraTecnicaBO quebraTecnica);
    }
}
