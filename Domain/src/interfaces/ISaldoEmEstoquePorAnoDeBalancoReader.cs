/*
 * Read-only: returns SaldoEmEstoquePorAnoDeBalancoDTO rows for a company id and a crop id.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ISaldoEmEstoquePorAnoDeBalancoReader
    {
        List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura);
    }
}
