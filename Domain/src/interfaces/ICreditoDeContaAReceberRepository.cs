/*
 * Declares a parameterless CarregaPool and a DTO listing of credits for one conta a receber id.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ICreditoDeContaAReceberRepository
    {
        void CarregaPool();
        List<CreditoDeContaAReceberDTO> ListaCreditosDeContaAReceber(int idContaAReceber);
    }
}
