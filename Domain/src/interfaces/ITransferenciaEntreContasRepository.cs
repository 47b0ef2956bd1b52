/*
 * Declares access to TransferenciaEntreContasBO: lookup and delete by transfer id, and save of one
 * transfer.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ITransferenciaEntreContasRepository
    {
        TransferenciaEntreContasBO Consulta(int idTransferencia);
        void ExcluiTransferencia(int idTransferencia);
        void SalvaTransferencia(TransferenciaEntreContasBO emprestimoBO);
    }
}
