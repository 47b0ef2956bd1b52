/*
 * Declares access to VersaoDeRequisicaoDeCompraBO: save, and a query for the last version number
 * of an int id.
 */
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IVersaoDeRequisicaoDeCompraRepository
    {
        int ConsultaNumeroDaUltimaVersao(int id);
        void SalvaVersao(VersaoDeRequisicaoDeCompraBO versao);
    }
}
