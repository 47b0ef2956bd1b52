/*
 * Declares InutilizacaoDeNFesBO persistence: lookup and delete by int id, and save of a single
 * object.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IInutilizacaoDeNFesRepository
    {
        InutilizacaoDeNFesBO ConsultaInutilizacao(int idInutilizacao);
        void ExcluiInutilizacao(int idInutilizacao);
        void SalvaInutilizacao(InutilizacaoDeNFesBO inutilizacao);
    }
}
