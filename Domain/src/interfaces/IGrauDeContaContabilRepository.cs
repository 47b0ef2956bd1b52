/*
 * Works with GrauDeContaContabilDTO transfer objects rather than a BO: list all, delete by id, and
 * ConsultaMaiorGrau, which returns a single int.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IGrauDeContaContabilRepository
    {
        int ConsultaMaiorGrau();
        void ExcluiGrau(int idGrau);
        List<GrauDeContaContabilDTO> ListaGraus();
    }
}
