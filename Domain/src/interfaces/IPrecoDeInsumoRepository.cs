/*
 * Declares batch access to PrecoDeInsumoBO: the list filters by three ints (account, agricultural
 * year, harvest), and delete and save take BO sequences rather than ids.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IPrecoDeInsumoRepository
    {
        void ExcluiPrecos(IEnumerable<PrecoDeInsumoBO> precosConsultados);
        List<PrecoDeInsumoBO> ListaPrecos(int idContaContabil, int idAnoAgricola, int safra);
        void SalvaPrecos(IEnumerable<PrecoDeInsumoBO> precosSalvos);
    }
}
