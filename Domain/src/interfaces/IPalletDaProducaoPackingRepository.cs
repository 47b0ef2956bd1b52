/*
 * Declares PalletDaProducaoPackingBO persistence: lookup and save, deletion of a pallet's caixas
 * by idPallet, and GeraIdsDeNovasCaixas, which returns a list of ints for a requested count.
 */
using System.Collections.Generic;
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IPalletDaProducaoPackingRepository
    {
        PalletDaProducaoPackingBO ConsultaPalletDaProducao(int idPalletDaProducao);
        void ExcluiCaixasDoPallet(int idPallet);
        List<int> GeraIdsDeNovasCaixas(int numeroDeIds);
        void SalvaPalletDaProducao(PalletDaProducaoPackingBO palletBO);
    }
}
