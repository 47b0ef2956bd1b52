/*
 * Declares ManutencaoDeAtivoFixoBO persistence: lookup and save of one manutencao, and deletion of
 * many through a collection of ids.
 */
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IManutencaoDeAtivoFixoRepository
    {
        ManutencaoDeAtivoFixoBO ConsultaManutencao(int id);
        void ExcluiManutencoes(IEnumerable<int> ids);
        void SalvaManutencao(ManutencaoDeAtivoFixoBO manutencao);
    }
}
