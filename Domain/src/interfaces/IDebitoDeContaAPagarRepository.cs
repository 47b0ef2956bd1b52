/*
 * Declares a parameterless CarregaPool and a DTO listing of debits for a set of conta a pagar ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IDebitoDeContaAPagarRepository
    {
        void CarregaPool();
        List<DebitoDeContaAPagarDTO> ListaDebitosDeContasAPagar(IEnumerable<int> idsContasAPagar);
    }
}
