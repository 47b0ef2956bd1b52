/*
 * Declares a lookup of EmpenhoBO and of a SumarioDeComprasPorEmpenhoDTO, each by integer id.
 */
using DataTransfer.DTO;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IEmpenhoRepository
    {
        EmpenhoBO ConsultaEmpenho(int idEmpenho);
        SumarioDeComprasPorEmpenhoDTO ConsultaSumarioDeCompras(int id);
    }
}
