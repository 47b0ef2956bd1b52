/*
 * Declares a contract for ImpostoBO in which CriaPool and ListaImpostos both take an idEmpresa,
 * alongside a lookup by imposto id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IImpostoRepository
    {
        ImpostoBO ConsultaImposto(int idImposto);
        void CriaPool(int idEmpresa);
        List<ImpostoBO> ListaImpostos(int idEmpresa);
    }
}
