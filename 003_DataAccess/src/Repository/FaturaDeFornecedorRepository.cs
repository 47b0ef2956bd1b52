using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FaturaDeFornecedorRepository : RepositoryBase, IFaturaDeFornecedorRepository
    {
        public FaturaDeFornecedorBO ConsultaFaturaDaContaAPagar(int idContaAPagar)
        {
            throw new NotImplementedException();
        }

        public decimal ConsultaValorTotalBrirenixIxverencoesDaFatura(Guid uid)
        {
            throw new NotImplementedException();
        }

        public void Salva(FaturaDeFornecedorBO fatura)
        {
            throw new NotImplementedException();
        }
    }
}
