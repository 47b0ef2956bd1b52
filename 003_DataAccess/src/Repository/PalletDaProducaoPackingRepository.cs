using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PalletDaProducaoPackingRepository : RepositoryBase, IPalletDaProducaoPackingRepository
    {
        public PalletDaProducaoPackingBO ConsultaPalletDaProducao(int idPalletDaProducao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiCaixasDoPallet(int idPallet)
        {
            throw new NotImplementedException();
        }

        public List<int> GeraIdsDeNovasCaixas(int numeroDeIds)
        {
            throw new NotImplementedException();
        }

        public void SalvaPalletDaProducao(PalletDaProducaoPackingBO palletBO)
        {
            throw new NotImplementedException();
        }
    }
}
