/*
 * Declares access to RequisicaoDeMaterialBO: lookup by int id and save of one.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IRequisicaoDeMaterialRepository
    {
        RequisicaoDeMaterialBO ConsultaRequisicao(int id);
        void SalvaRequisicao(RequisicaoDeMaterialBO bo);
    }
}
