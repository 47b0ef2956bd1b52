/*
 * Declares access to PesagemBO: save, and two lookups, by weighing id or by scale id plus ticket
 * number.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IPesagemRepository
    {
        PesagemBO ConsultaPesagem(int idPesagem);
        PesagemBO ConsultaPesagem(int idBalanca, int numeroDoTicket);
        void SalvaPesagem(PesagemBO pesagemBO);
    }
}
