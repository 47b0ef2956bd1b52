/*
 * Declares access to RecebimentoDeTituloBO: lists by one title id or by a sequence of receivable
 * ids, batch save, and a query for the last receipt's int id.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IRecebimentoDeTituloRepository
    {
        int ConsultaIdDoUltimoRecebimento();
        List<RecebimentoDeTituloBO> ListaRecebimentosDoTitulo(int id);
        List<RecebimentoDeTituloBO> ListaRecebimentosDosTitulos(IEnumerable<int> idsContasAReceber);
        void SalvaRecebimentos(IEnumerable<RecebimentoDeTituloBO> recebimentos);
    }
}
