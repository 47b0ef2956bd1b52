/*
 * Declares the storage contract for EntregaDeCompraBO, selected by nota fiscal, ordem de compra or
 * a set of ordem item ids, with per-item delivered totals returned as
 * TotalEntreguePorItemDeOrdemDeCompraDTO. Exclui is scoped to a nota or a conhecimento de
 * transporte.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IEntregaDeCompraRepository
    {
        void ExcluiEntregasDaNota(int idNota);
        void ExcluiEntregasDoConhecimentoDeTransporte(int idConhecimento);
        List<EntregaDeCompraBO> ListaEntregasDeItensDeOrdensDeCompras(IEnumerable<int> idsItensDeOrdense);
        List<EntregaDeCompraBO> ListaEntregasDeNotaFiscalDeCompra(int id);
        List<EntregaDeCompraBO> ListaEntregasDeOrdemDeCompra(int id);
        List<TotalEntreguePorItemDeOrdemDeCompraDTO> ListaTotaisEntreguesPorItemDeOrdem(IEnumerable<int> idsItensDeOrdem);
        void Salva(EntregaDeCompraBO entrega);
    }
}
