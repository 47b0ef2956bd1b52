/*
 * Declares the storage contract for ContaDoBudgetBO, with Exclui available for one id or an id
 * set.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IContaDoBudgetRepository
    {
        ContaDoBudgetBO ConsultaConta(int idConta);
        void ExcluiConta(int idConta);
        void ExcluiContas(IEnumerable<int> ids);
        void SalvaConta(ContaDoBudgetBO conta);
    }
}
