/*
 * Declares LocalDePecuariaBO access through Consulta, Salva and Exclui, with lookup and delete
 * keyed by int id.
 */
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface ILocalDePecuariaRepository
    {
        LocalDePecuariaBO Consulta(int idLocal);
        void Exclui(int idLocal);
        void Salva(LocalDePecuariaBO local);
    }
}
