using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CustoFabrilRacoesRepository : RepositoryBase, ICustoFabrilRacoesRepository
    {
        public List<CustoFabrilRacoesBO> ListaCustosFabrisDaGranjaEAno(int idGranja, int ano)
        {
            throw new NotImplementedException();
        }

        public void SalvaCustosFabris(int idGranja, int ano, IEnumerable<CustoFabrilRacoesBO> custos)
        {
            throw new NotImplementedException();
        }
    }
}
