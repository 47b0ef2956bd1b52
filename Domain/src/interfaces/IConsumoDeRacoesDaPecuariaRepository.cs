/*
 * Declares the storage contract for ConsumoDeRacoesDaPecuariaBO: Consulta by id, Lista and Exclui
 * by id set, and single Salva.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface IConsumoDeRacoesDaPecuariaRepository
    {
        ConsumoDeRacoesDaPecuariaBO ConsultaConsumo(int idOrigem);
        void ExcluiConsumos(IEnumerable<int> idsConsumos);
        List<ConsumoDeRacoesDaPecuariaBO> ListaConsumos(IEnumerable<int> idsConsumos);
        void SalvaConsumo(ConsumoDeRacoesDaPecuariaBO bo);
    }
}
