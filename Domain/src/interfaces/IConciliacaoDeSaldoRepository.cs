/*
 * Declares Exclui by id and Salva for ConciliacaoDeSaldoBO; there is no lookup.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IConciliacaoDeSaldoRepository
    {
        void ExcluiConciliacao(int idConciliacao);
        void SalvaConciliacao(ConciliacaoDeSaldoBO conciliacao);
    }
}
