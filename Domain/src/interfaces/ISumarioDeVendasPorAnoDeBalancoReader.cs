/*
 * Read-only: returns SumarioDeVendasPorAnoDeBalancoDTO rows filtered by company, agricultural year
 * and crop ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ISumarioDeVendasPorAnoDeBalancoReader
    {
        List<SumarioDeVendasPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}
