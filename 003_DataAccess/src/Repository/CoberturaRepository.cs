using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CoberturaRepository : RepositoryBase, ICoberturaRepository
    {
        public void ExcluiCoberturasDaPesagemVacinacao(int idPesagemVacinacao)
        {
            throw new NotImplementedException();
        }

        public void SalvaCoberturas(IEnumerable<CoberturaBO> coberturas)
        {
            throw new NotImplementedException();
        }
    }
}
