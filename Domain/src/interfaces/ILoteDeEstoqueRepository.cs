/*
 * Declares LoteDeEstoqueBO persistence with a CarregaPool that takes idsProdutos, plus lookup,
 * save and delete by int id.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ILoteDeEstoqueRepository
    {
        void CarregaPool(IEnumerable<int> idsProdutos);
        LoteDeEstoqueBO ConsultaLote(int id);
        void ExcluiLote(int id);
        void SalvaLote(LoteDeEstoqueBO bo);
    }
}
