/*
 * Declares a two-method storage contract for BalancaBO: Consulta by integer id and Salva.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IBalancaRepository
    {
        BalancaBO ConsultaBalanca(int id);
        void SalvaBalanca(BalancaBO bo);
    }
}
