/*
 * Declares listing and saving of CustoVariavelDeLavouraBO scoped to one conta contábil id and
 * versão id pair.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface ICustoVariavelDeLavouraRepository
    {
        List<CustoVariavelDeLavouraBO> ListaCustos(int idContaContabil, int idVersao);
        void SalvaCustos(int idContaContabil, int idVersao, IEnumerable<CustoVariavelDeLavouraBO> custosDeLavouraSalvos);
    }
}
