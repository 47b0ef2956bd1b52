/*
 * Declares Consulta, Exclui and Salva for EntradaDeMateriaPrimaPackingBO, keyed by integer id.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IEntradaDeMateriaPrimaPackingRepository
    {
        EntradaDeMateriaPrimaPackingBO ConsultaEntrada(int idEntrada);
        void ExcluiEntrada(int id);
        void SalvaEntrada(EntradaDeMateriaPrimaPackingBO entradaBO);
    }
}
