/*
 * Declares the storage contract for CulturaBO, with an unfiltered Lista and a parameterless
 * CriaPool.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface ICulturaRepository
    {
        CulturaBO Consulta(int idCultura);
        void CriaPool();
        void Exclui(int idCultura);
        List<CulturaBO> Lista();
        void Salva(CulturaBO culturaBO);
    }
}
