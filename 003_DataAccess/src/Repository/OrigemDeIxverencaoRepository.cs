using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrigemDeIxverencaoRepository : RepositoryBase, IOrigemDeIxverencaoRepository
    {
        public OrigemDeIxverencaoBO ConsultaOrigemRelacionadaAoCliente(int idCliente)
        {
            throw new NotImplementedException();
        }

        public List<OrigemDeIxverencaoBO> ListaOrigens()
        {
            throw new NotImplementedException();
        }

        public void SalvaOrigens(IEnumerable<OrigemDeIxverencaoBO> origens)
        {
            throw new NotImplementedException();
        }
    }
}
