/*
 * Declares lookup and save for ConfirmacaoPackingBO, with the pallets handled through a separate
 * SalvaPalletsDaConfirmacao call on the same object.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IConfirmacaoPackingRepository
    {
        ConfirmacaoPackingBO ConsultaConfirmacao(int idConfirmacao);
        void SalvaConfirmacao(ConfirmacaoPackingBO confirmacaoBO);
        void SalvaPalletsDaConfirmacao(ConfirmacaoPackingBO confirmacaoBO);
    }
}
