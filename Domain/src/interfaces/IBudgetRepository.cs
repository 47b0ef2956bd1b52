/*
 * Declares Exclui by integer id and Salva for BudgetBO objects.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IBudgetRepository
    {
        void ExcluiBudget(int idBudget);
        void SalvaBudget(BudgetBO budget);
    }
}
