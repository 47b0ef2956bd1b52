/*
 * Read-only: returns SumarioDeProducaoPorAnoDeBalancoDTO rows filtered by company, agricultural
 * year and crop ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ISumarioDeProducaoPorAnoDeBalancoReader
    {
        List<SumarioDeProducaoPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}
