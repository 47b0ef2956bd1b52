using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PlanoDiarioDeProducaoDeRacoesRepository : RepositoryBase, IPlanoDiarioDeProducaoDeRacoesRepository
    {
        public PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(int idPlano)
        {
            throw new NotImplementedException();
        }

        public PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(DateTime dataDeProducao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiPlano(int idPlano)
        {
            throw new NotImplementedException();
        }

        public void SalvaPlano(PlanoDiarioDeProducaoDeRacoesBO planoBO)
        {
            throw new NotImplementedException();
        }
    }
}
