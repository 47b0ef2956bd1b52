/*
 * Declares lookup of FaseDeCulturaBO by id and a parameterless CriaPool.
 */
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IFaseDasCulturaRepository
    {
        FaseDeCulturaBO ConsultaFase(int idFaseDaCultura);
        void CriaPool();
    }
}
