using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContaCorrenteRepository : RepositoryBase, IContaCorrenteRepository
    {
        public ContaCorrenteBO ConsultaConta(int idContaCorrente)
        {
            throw new NotImplementedException();
        }

        public ContaCorrenteBO ConsultaContaSemUsarCache(int idConta)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idConta)
        {
            throw new NotImplementedException();
        }

        public List<ContaCorrenteBO> ListaContas()
        {
            throw new NotImplementedException();
        }

        public List<int> ListaIdsBrirenixContasCorrentesPermitidas()
        {
            throw new NotImplementedException();
        }

        public void Salva(ContaCorrenteBO conta)
        {
            throw new NotImplementedException();
        }
    }
}
