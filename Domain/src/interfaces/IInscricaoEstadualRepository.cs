/*
 * Declares InscricaoEstadualBO access with two Consulta overloads, one by int id and one by the
 * inscricao string, plus save and delete by id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IInscricaoEstadualRepository
    {
        InscricaoEstadualBO Consulta(int idInscricao);
        InscricaoEstadualBO Consulta(string inscricaoEstadual);
        void Exclui(int id);
        void Salva(InscricaoEstadualBO inscricao);
    }
}
