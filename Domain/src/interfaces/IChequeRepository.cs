/*
 * Declares storage for ChequeBO; Lista takes an account id, a first cheque number and a count, and
 * ListaNumeros returns ints per account.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IChequeRepository
    {
        ChequeBO Consulta(int idCheque);
        List<ChequeBO> Lista(int idContaCorrente, int numeroDoPrimeiroChequeDisponivel, int count);
        List<int> ListaNumeros(int idContaCorrente);
        void Salva(IEnumerable<ChequeBO> cheques);
        void Salva(ChequeBO cheque);
    }
}
