using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ManutencaoDeAtivoFixoRepository : RepositoryBase, IManutencaoDeAtivoFixoRepository
    {
        public ManutencaoDeAtivoFixoBO ConsultaManutencao(int id)
        {
            throw new NotImplementedException();
        }

        public void ExcluiManutencoes(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaManutencao(ManutencaoDeAtivoFixoBO manutencao)
        {
            throw new NotImplementedException();
        }
    }
}
