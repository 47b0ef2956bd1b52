using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FaixaDePrazoDePagamentoRepository : RepositoryBase, IFaixaDePrazoDePagamentoRepository
    {
        public FaixaDePrazoDePagamentoBO ConsultaFaixa(int idFaixa)
        {
            throw new NotImplementedException();
        }

        public void ExcluiFaixa(int idFaixa)
        {
            throw new NotImplementedException();
        }

        public List<FaixaDePrazoDePagamentoBO> Lista()
        {
            throw new NotImplementedException();
        }

        public void SalvaFaixa(FaixaDePrazoDePagamentoBO faixa)
        {
            throw new NotImplementedException();
        }
    }
}
