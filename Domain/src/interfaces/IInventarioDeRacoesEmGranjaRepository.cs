/*
 * Declares a contract for InventarioDeRacoesEmGranjaBO. Consulta's parameter is named idOrigem,
 * while Exclui's is named idInventario.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IInventarioDeRacoesEmGranjaRepository
    {
        InventarioDeRacoesEmGranjaBO Consulta(int idOrigem);
        void Exclui(int idInventario);
        void Salva(InventarioDeRacoesEmGranjaBO inventariosDeRacoesEmGranjaBO);
    }
}
