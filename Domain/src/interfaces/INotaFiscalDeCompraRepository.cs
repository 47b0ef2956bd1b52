/*
 * Declares NotaFiscalDeCompraBO persistence. ConsultaNota also receives an IRepositorio, and
 * CarregaUnidadesDeMedidaDaOrdemDeCompra works on a nota passed in and returns nothing.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface INotaFiscalDeCompraRepository
    {
        void CarregaUnidadesDeMedidaDaOrdemDeCompra(NotaFiscalDeCompraBO nota);
        NotaFiscalDeCompraBO ConsultaNota(int idNota, IRepositorio repositorio);
        void ExcluiNota(int idNota);
        /// <summary>
        /// Returns NotaFiscalDeCompraBO objects for one int id.
        /// </summary>
        List<NotaFiscalDeCompraBO> ListaCuponsFiscaisAcobertados(int id);
        List<NotaFiscalDeCompraBO> ListaNotas(IEnumerable<int> ids);
        void SalvaNota(NotaFiscalDeCompraBO nota);
    }
}
