/*
 * Declares lookup by id and save for ExpedicaoPackingBO.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IExpedicaoPackingRepository
    {
        ExpedicaoPackingBO ConsultaExpedicao(int idExpedicao);
        void SalvaExpedicao(ExpedicaoPackingBO expedicaoBO);
    }
}
