/*
 * Declares one query returning CustoAAtivarDTO items for an empresa, ano agrícola, cultura and
 * period.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ICustoAAtivarReader
    {
        List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura, BasicPeriodoDTO periodo);
    }
}
