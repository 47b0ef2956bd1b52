/*
 * Declares a read-only contract that returns MovimentoContabilDTO rows for one combination of
 * idContaContabil, idEmpresa and idAnoAgricola.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IMovimentoContabilReader
    {
        List<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idContaContabil, int idEmpresa, int idAnoAgricola);
    }
}
