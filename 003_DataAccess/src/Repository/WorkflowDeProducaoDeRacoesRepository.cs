using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class WorkflowDeProducaoDeRacoesRepository : RepositoryBase, IWorkflowDeProducaoDeRacoesRepository
    {
        public WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(int idWorkflow)
        {
            throw new NotImplementedException();
        }

        public WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(DateTime dataDeProducao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiWorkflow(int idWorkflow)
        {
            throw new NotImplementedException();
        }

        public void SalvaWorkflow(WorkflowDeProducaoDeRacoesBO workflow)
        {
            throw new NotImplementedException();
        }
    }
}
