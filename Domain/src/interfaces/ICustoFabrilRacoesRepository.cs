/*
 * Declares listing and saving of CustoFabrilRacoesBO, where both calls take the same granja id and
 * ano pair.
 */
using System.Collections.Generic;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface ICustoFabrilRacoesRepository
    {
        List<CustoFabrilRacoesBO> ListaCustosFabrisDaGranjaEAno(int idGranja, int ano);
        void SalvaCustosFabris(int idGranja, int ano, IEnumerable<CustoFabrilRacoesBO> custos);
    }
}
