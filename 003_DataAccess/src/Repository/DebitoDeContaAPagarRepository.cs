using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class DebitoDeContaAPagarRepository : RepositoryBase, IDebitoDeContaAPagarRepository
    {
        public void CarregaPool()
        {
            throw new NotImplementedException();
        }

        public List<DebitoDeContaAPagarDTO> ListaDebitosDeContasAPagar(IEnumerable<int> idsContasAPagar)
        {
            throw new NotImplementedException();
        }
    }
}
