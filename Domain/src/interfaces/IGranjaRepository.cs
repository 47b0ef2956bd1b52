/*
 * Declares GranjaBO lookup by id and CriaPool, plus ListaCentrosDeCustos, which returns
 * ContabilidadeGerencial CentroDeCustoBO objects for one int id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IGranjaRepository
    {
        GranjaBO ConsultaGranja(int idGranja);
        void CriaPool();
        List<CentroDeCustoBO> ListaCentrosDeCustos(int id);
    }
}
