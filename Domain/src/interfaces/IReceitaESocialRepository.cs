/*
 * Declares access to ReceitaESocialBO: lookup and save of one object, batch delete by ids, and a
 * parameterless CriaPool.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IReceitaESocialRepository
    {
        ReceitaESocialBO ConsultaReceita(int id);
        void CriaPool();
        void ExcluiReceitas(IEnumerable<int> ids);
        void SalvaReceita(ReceitaESocialBO bo);
    }
}
