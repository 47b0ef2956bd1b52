using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PesagemRepository : RepositoryBase, IPesagemRepository
    {
        public PesagemBO ConsultaPesagem(int idPesagem)
        {
            throw new NotImplementedException();
        }

        public PesagemBO ConsultaPesagem(int idBalanca, int numeroDoTicket)
        {
            throw new NotImplementedException();
        }

        public void SalvaPesagem(PesagemBO pesagemBO)
        {
            throw new NotImplementedException();
        }
    }
}
