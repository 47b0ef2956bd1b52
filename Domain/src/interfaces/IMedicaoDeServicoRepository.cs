/*
 * Declares MedicaoDeServicoBO persistence: lookup, save, bulk delete, and
 * ListaMedicoesDeOrdemDeCompra, which lists medicoes for one int id.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IMedicaoDeServicoRepository
    {
        MedicaoDeServicoBO ConsultaMedicao(int idOrigem);
        void ExcluiMedicoes(IEnumerable<int> ids);
        List<MedicaoDeServicoBO> ListaMedicoesDeOrdemDeCompra(int id);
        void SalvaMedicao(MedicaoDeServicoBO med);
    }
}
