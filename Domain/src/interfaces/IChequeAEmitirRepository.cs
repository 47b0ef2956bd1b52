/*
 * Declares Consulta by id, batch Exclui by id set, and Salva for a single ChequeAEmitirBO.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IChequeAEmitirRepository
    {
        ChequeAEmitirBO Consulta(int idChequeAEmitir);
        void Exclui(IEnumerable<int> idsChequesAEmitir);
        void Salva(ChequeAEmitirBO chequeAEmitir);
    }
}
