/*
 * Declares a CfopBO lookup by an integer argument and ListaCfopsUtilizaveisEmNFSe.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ICfopRepository
    {
        CfopBO Consulta(int cfopEntrada);
        List<CfopBO> ListaCfopsUtilizaveisEmNFSe();
    }
}
