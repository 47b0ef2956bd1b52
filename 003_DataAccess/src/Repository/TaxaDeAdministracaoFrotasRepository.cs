using DataAccess.Entity;
using Domain.Compras;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TaxaDeAdministracaoFrotasRepository : RepositoryBase, ITaxaDeAdministracaoFrotasRepository
    {
        public TaxaDeAdministracaoFrotasBO ConsultaTaxa(int idTaxa)
        {
            throw new NotImplementedException();
        }

        public void IncluiTaxas(IEnumerable<TaxaDeAdministracaoFrotasBO> taxas)
        {
            throw new NotImplementedException();
        }

        public List<TaxaDeAdministracaoFrotasBO> ListaTaxas(OrigemDeIxverencaoBO origem)
        {
            throw new NotImplementedException();
        }
    }
}
