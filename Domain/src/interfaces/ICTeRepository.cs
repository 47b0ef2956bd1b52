/*
 * Declares the storage contract for CTeBO, plus ConsultaNumeroDoUltimoCTe, which returns an int
 * for an idInscricaoEstadual, and DesvinculaCTesDeMDFe keyed by an MDFe id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface ICTeRepository
    {
        CTeBO ConsultaCTe(int id);
        int ConsultaNumeroDoUltimoCTe(int idInscricaoEstadual);
        void DesvinculaCTesDeMDFe(int idMdfe);
        void ExcluiCTe(int id);
        void SalvaCTe(CTeBO cte);
    }
}
