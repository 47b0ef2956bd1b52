using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ConfirmacaoPackingRepository : RepositoryBase, IConfirmacaoPackingRepository
    {
        public ConfirmacaoPackingBO ConsultaConfirmacao(int idConfirmacao)
        {
            throw new NotImplementedException();
        }

        public void SalvaConfirmacao(ConfirmacaoPackingBO confirmacaoBO)
        {
            throw new NotImplementedException();
        }

        public void SalvaPalletsDaConfirmacao(ConfirmacaoPackingBO confirmacaoBO)
        {
            throw new NotImplementedException();
        }
    }
}
