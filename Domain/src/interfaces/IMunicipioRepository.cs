/*
 * Declares MunicipioBO persistence with lookups by id, by a codigoIbge string and through a
 * SemUsarCache variant by id, plus list, save and delete.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IMunicipioRepository
    {
        MunicipioBO ConsultaMunicipio(int idMunicipio);
        MunicipioBO ConsultaMunicipioPeloCodigoIbge(string codigoIbge);
        MunicipioBO ConsultaMunicipioSemUsarCache(int id);
        void ExcluiMunicipio(int id);
        List<MunicipioBO> ListaMunicipios();
        void SalvaMunicipio(MunicipioBO bo);
    }
}
