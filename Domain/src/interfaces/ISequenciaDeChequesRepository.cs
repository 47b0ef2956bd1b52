/*
 * Has a single operation, which saves one SequenciaDeChequesBO.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ISequenciaDeChequesRepository
    {
        void Salva(SequenciaDeChequesBO sequencia);
    }
}
