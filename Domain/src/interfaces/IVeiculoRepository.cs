/*
 * Declares access to VeiculoBO: lookup and save of one vehicle, and delete by a sequence of ids.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IVeiculoRepository
    {
        VeiculoBO ConsultaVeiculo(int idVeiculo);
        void ExcluiVeiculos(IEnumerable<int> idsVeiculos);
        void SalvaVeiculo(VeiculoBO veiculo);
    }
}
