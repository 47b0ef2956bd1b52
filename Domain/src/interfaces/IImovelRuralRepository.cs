/*
 * Declares ImovelRuralBO persistence: lookup and save of one imovel, bulk delete by ids, and a
 * list of the imoveis for one idInscricaoEstadual.
 */
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IImovelRuralRepository
    {
        ImovelRuralBO ConsultaImovel(int idImovel);
        void ExcluiImoveis(IEnumerable<int> idsImoveis);
        List<ImovelRuralBO> ListaImoveisDaInscricao(int idInscricaoEstadual);
        void SalvaImovel(ImovelRuralBO imovel);
    }
}
