using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ChequeRepository : RepositoryBase, IChequeRepository
    {
        public ChequeBO Consulta(int idCheque)
        {
            throw new NotImplementedException();
        }

        public List<ChequeBO> Lista(int idContaCorrente, int numeroDoPrimeiroChequeDisponivel, int count)
        {
            throw new NotImplementedException();
        }

        public List<int> ListaNumeros(int idContaCorrente)
        {
            throw new NotImplementedException();
        }

        public void Salva(ChequeBO cheque)
        {
            Salva(new[] { cheque });
        }

        public void Salva(IEnumerable<ChequeBO> cheques)
        {
            throw new NotImplementedException();
        }
    }
}
