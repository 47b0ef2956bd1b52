/*
 * Declares access to TransferenciaDeEstoqueBO: Consulta and Exclui by int id, and Salva.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ITransferenciaDeEstoqueRepository
    {
        TransferenciaDeEstoqueBO Consulta(int id);
        void Exclui(int idTransferencia);
        void Salva(TransferenciaDeEstoqueBO bo);
    }
}
