/*
 * Declares access to ReciboDeServicosBO in single and batch forms: lookup and delete by one id,
 * list by a sequence of ids, and save of one or many receipts.
 */
using System.Collections.Generic;
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IReciboDeServicosRepository
    {
        ReciboDeServicosBO ConsultaRecibo(int idRecibo);
        void ExcluiRecibo(int idRecibo);
        List<ReciboDeServicosBO> ListaRecibos(IEnumerable<int> idsRecibos);
        void SalvaRecibo(ReciboDeServicosBO recibo);
        void SalvaRecibos(IEnumerable<ReciboDeServicosBO> recibos);
    }
}
