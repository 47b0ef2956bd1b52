/*
 * Declares MDFeBO persistence plus ConsultaNumeroDoUltimoManifesto, which returns an int for one
 * idInsc.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IMDFeRepository
    {
        MDFeBO ConsultaMDFe(int id);
        int ConsultaNumeroDoUltimoManifesto(int idInsc);
        void ExcluiMDFe(int id);
        void SalvaMDFe(MDFeBO mdfe);
    }
}
